/*
 * Ends the active narrative chapter when a Player-tagged collider enters this trigger and the
 * player's inventory holds at least one itemId item.
 */
using UnityEngine;
using yaga.code.game.utils;

public class QuestExitItemChecker : MonoBehaviour
{
    public string itemId;
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Player")
        {
            return;
        }
        
        if (YagaGame.CurrentGame.Player.Inventory.HasItem(itemId, 1))
        {
            YagaGame.CurrentGame.Narrative.ActiveChapterEnd();
        }
    }
}
