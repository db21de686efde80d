// Stand-in for the Unity engine's AudioSource: the game's sound goes through FMOD; this one only receives a
// video's audio track, and plays nothing.
namespace UnityEngine
{
    public class AudioSource : Behaviour { }
}
