using UnityEngine;
using yaga.code.game.buffs;
using yaga.code.game.prefs;

public class DropGoldOnHit : MonoBehaviour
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
