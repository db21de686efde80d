/*
 * One component stores a MinimapIconType, and the other references such a marker and caches its
 * own Image in Awake.
 */
using UnityEngine;
using yaga.code.game.enums;

public class MinimapIconInstance : MonoBehaviour
{
    public MinimapIconMarker source;
    private UnityEngine.UI.Image image;
    private void Awake()
    {
        image = GetComponent<UnityEngine.UI.Image>();
    }
}

public class MinimapIconMarker : MonoBehaviour
{
    public MinimapIconType MinimapIcon;
}
