using yaga.code.game.gamecore;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using yaga.code.game.behaviours;
using yaga.code.game.game_states;
using yaga.code.game.utils;
using yaga.code.game.sudice;


/// <summary>
/// Has no behaviour; adding it to an object changes nothing.
/// </summary>
public class ScaleGameObject : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
