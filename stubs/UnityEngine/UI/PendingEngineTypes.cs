// Stand-in for the engine types that the UI stand-ins name (Sprite, Texture, Material, Camera), held here only until
// the engine stand-in's own definitions are merged: drop this file then.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Material : Object { }

    public class Camera : Behaviour
    {
        public Vector3 ScreenToWorldPoint(Vector3 position) => throw new System.NotSupportedException("the engine stand-in's Camera is not merged yet");
    }
}
