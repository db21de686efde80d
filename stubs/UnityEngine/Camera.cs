// Stand-in for the Unity engine's Camera: an orthographic camera over the whole screen, looking down z; its
// screen and world conversions are computed plainly from its position and size.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }

        /// <summary>World units per screen pixel.</summary>
        float UnitsPerPixel => m_OrthographicSize / (Screen.height * 0.5f);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Screen.width * 0.5f + d.x / UnitsPerPixel, Screen.height * 0.5f + d.y / UnitsPerPixel, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width * 0.5f) * UnitsPerPixel, p.y + (position.y - Screen.height * 0.5f) * UnitsPerPixel, p.z + position.z);
        }
    }
}
