/*
 * Holds the current dialogue choice set and shows it through the DialogueChoices view.
 * SetChoiceSet must be called before SetThumbnails or MakeChoice. MakeChoice clears the thumbnails
 * and raises OnPlayerSelected with the chosen choice.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.game.behaviours.dialogue;

namespace yaga.code.engine.UI.menus
{
    public class SudiceConversation : MonoBehaviour
    {
        public DialogueChoices SudiceDialogueChoices;

        public event SudiceDialogueCallback OnPlayerSelected;
        
        private SudiceDialogueChoiceSet currentChoiceSet;

        /// <summary>
        /// Builds one entry per choice, using a chapter or mod icon when there is one. Example: if
        /// choice 1 has no icon, the count is still 1 when i is 1, so a null is added and later
        /// thumbnails stay aligned with their choices.
        /// </summary>
        public void SetThumbnails() {
            List<Sprite> thumbnails = new List<Sprite>();
            for (int i = 0; i < currentChoiceSet.Choices.Count; i++) {
                SudiceDialogueChoice sudiceDialogueChoice = currentChoiceSet.Choices[i];

                ChapterSelectData chapterData = sudiceDialogueChoice.Data as ChapterSelectData;
                if (chapterData != null && chapterData.GoToChapter.IconThumbnail != null) {
                    thumbnails.Add(chapterData.GoToChapter.IconThumbnail);
                }
                
                ChapterModsChoiceData chapterModsData = currentChoiceSet.Choices[i].Data as ChapterModsChoiceData;
                if (chapterModsData != null && chapterModsData.SelectedMod.IconThumbnail != null) {
                    thumbnails.Add(chapterModsData.SelectedMod.IconThumbnail);
                }
                
                if (thumbnails.Count == i) {
                    thumbnails.Add(null);
                }
            }

            if (SudiceDialogueChoices) {
                SudiceDialogueChoices.SetThumbnails(thumbnails);
            }
        }
        
        public SudiceDialogueChoiceSet GetChoiceSet() {
            return currentChoiceSet;
        }

        public void SetChoiceSet(SudiceDialogueChoiceSet choiceSet) {
            currentChoiceSet = choiceSet;
        }

        /// <summary>
        /// A results object is built only when OnPlayerSelected has subscribers. The event's second
        /// argument is always null here.
        /// </summary>
        public void MakeChoice(int index) {
            if (SudiceDialogueChoices) {
                SudiceDialogueChoices.SetThumbnails(null);
            }
            
            if (OnPlayerSelected != null) {
                SudiceDialogueResults results = new SudiceDialogueResults() {
                    PlayerSelection = currentChoiceSet.Choices[index],
                };

                OnPlayerSelected(results, null);
            }
        }
    }
}
