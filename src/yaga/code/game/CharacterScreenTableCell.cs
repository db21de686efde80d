using UnityEngine;

namespace yaga.code.game
{
    /// <summary>
    /// A row of a character screen table.
    /// </summary>
    public class CharacterScreenTableCell : MonoBehaviour
    {
    }
}
