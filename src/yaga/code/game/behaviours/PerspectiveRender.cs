using UnityEngine;

namespace yaga.code.game.behaviours
{
    [ExecuteInEditMode]
    public class PerspectiveRender : MonoBehaviour
    {
        private Quaternion savedRotation;
        private bool rotationSwapped;

        /// <summary>
        /// The rotation is swapped just before rendering and restored after, so other code sees the
        /// unmodified transform.
        /// </summary>
        private void OnWillRenderObject()
        {
            savedRotation = transform.rotation;
            rotationSwapped = true;

            Vector3 euler = transform.rotation.eulerAngles;
            // Radians
            float gimbalAngle = -euler.z * Mathf.Deg2Rad + Mathf.PI / 2;
            float sin = Mathf.Sin(gimbalAngle);

            float cos = Mathf.Cos(gimbalAngle);
            // Notice how we squeeze the cosine by width of rotating area/2 (4/2=2),
            // create a perfect ellipse,
            // bacause if we did not, we would get a little warping effect.
            // This is deciding the angle that we are going to rotate at.
            cos *= 2;
            gimbalAngle = Mathf.Atan2(cos, sin) * Mathf.Rad2Deg;

            // The sprite is tilted 60 degrees about x to fake perspective.
            transform.rotation = Quaternion.Euler(60, 0, gimbalAngle);
        }

        private void OnPostRender()
        {
            transform.rotation = savedRotation;
        }

        private void OnRenderObject()
        {
            if (!rotationSwapped) return;
            transform.rotation = savedRotation;
            rotationSwapped = false;
        }

    }
}
