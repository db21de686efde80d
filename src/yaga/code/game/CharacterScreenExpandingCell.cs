using UnityEngine;

namespace yaga.code.game
{
    /// <summary>
    /// A table row whose details open below it; the table closes the others when one is selected.
    /// </summary>
    public class CharacterScreenExpandingCell : CharacterScreenTableCell
    {
        public GameObject Details;

        public void Minimize()
        {
            Details.SetActive(false);
        }
    }
}
