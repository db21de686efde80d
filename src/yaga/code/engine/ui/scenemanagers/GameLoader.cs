/*
 * Starts the game once: with AutoLoad on, Load fires on the first frame after 0.2 seconds pass,
 * and the loaded flag keeps InitGame from running again.
 */
using UnityEngine;
using yaga.code.game.utils;
namespace yaga.code.engine.ui.scenemanagers {
public class GameLoader : MonoBehaviour
{
  public bool AutoLoad = true;
  private float  timer;
  private bool loaded;
  
  void Update()
  {
    if( AutoLoad )
    {
        timer += Time.deltaTime;
        if( timer > 0.2f && !loaded ) Load();
    }
  }
  

  public void Load( )
  {
    // Guards manual and automatic calls alike, so InitGame runs at most once per instance.
    if( loaded )
      return;
    loaded = true;
    YagaGame.InitGame();
  }



}
}
