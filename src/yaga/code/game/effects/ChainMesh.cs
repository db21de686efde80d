using UnityEngine;

namespace yaga.code.game.effects
{
    /// <summary>
    /// A chain drawn from a hand to a hook: its object lies along the line between the two ends,
    /// as long as the line and as wide as the chain.
    /// </summary>
    public class ChainMesh : MonoBehaviour
    {
        private float width;
        private Vector2 handOffset;

        public Vector3 StartPosition { get; private set; }
        public Vector3 EndPosition { get; private set; }

        public void Init(float width, Vector2 handOffset)
        {
            this.width = width;
            this.handOffset = handOffset;
        }

        public void UpdateStartEndPositions(Vector3 start, Vector3 end)
        {
            StartPosition = start + (Vector3)handOffset;
            EndPosition = end;

            Vector3 line = EndPosition - StartPosition;
            transform.position = (StartPosition + EndPosition) * 0.5f;
            transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(line.y, line.x) * Mathf.Rad2Deg, Vector3.forward);
            transform.localScale = new Vector3(line.magnitude, width, 1f);
        }
    }
}
