/*
 * Shows a row of charm choice cards that drop in from above, accepts one selection once they have
 * landed, then raises the cards away and reports the choice through the stored callback.
 * PresentCharmOptions rebuilds the cards and the navigation list, and its tween sequence ends by
 * calling CardsShown, which sets readyForChoice. ChoiceSelected does nothing until that flag is
 * set. It then clears the flag, stores the result and runs its own sequence, which ends in
 * CardsHidden, where the canvas is hidden and the callback receives the result. Meanwhile
 * SetGreyscaleStrength darkens the background while the cards are up and clears it afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.engine.UI.menus
{
    public class CharmSelectionManager : MonoBehaviour
    {
        public float DropAnimationDuration = 2.0f;
        public float SpaceBetweenCards = 20.0f;

        public Canvas ChamsCanvas;
        public GameObject CharmCard;
        public GameObject CharmCardRoot;

        public UINavigationController NavController;

        public CanvasGroup MakeAChoiceIndicator;

        private List<GameObject> Cards;
        private SudiceDialogueCallback callback;
        private SudiceDialogueResults dialogueResult;

        public UnityEngine.UI.Image backgroundImage; // Reference to your background image component
        private float currentBackgroundStrength;
        private float timelapse = 0;

        private bool readyForChoice = false;

        private PlayerController playerController;


        private void Start () {}

        public void PresentCharmOptions(
            SudiceDialogueData charmsData, PlayerController playerController, SudiceDialogueCallback callback)
        {
            this.ChamsCanvas.gameObject.SetActive(true);
            this.playerController = playerController;
            playerController.PushRewiredMap("Dialogue Map");

            NavController.enabled = true;
            Cursor.visible = true;

            NavController.UIElements.Clear();

            // Clears cards left from an earlier presentation so the row holds only this choice
            // set.
            foreach (Transform child in CharmCardRoot.transform)
            {
                Destroy(child.gameObject);
            }

            // The fade starts from zero each time, so the background always darkens from clear.
            currentBackgroundStrength = 0;
            StartCoroutine(SetGreyscaleStrength(1.0f, 1.0f));
            MakeAChoiceIndicator.DOFade(1.0f, 0.3f);

            this.callback = callback;

            Cards = new List<GameObject>();
            float cardWidth = 0.0f;
            float cardOffsetX = 0.0f;
            float cardHeight = 0.0f;

            // Only the gaps between cards, for example 3 choices with SpaceBetweenCards 20 give
            // 40.
            float totalWidth = (charmsData.SudiceChoiceSet.Choices.Count - 1) * SpaceBetweenCards;
            
            Sequence s = DOTween.Sequence();

            foreach (SudiceDialogueChoice choice in charmsData.SudiceChoiceSet.Choices)
            {
                GameObject card = CharmCard.Spawn(CharmCardRoot.transform);
                UINavigationElementCharmCard navCard = card.GetComponent<UINavigationElementCharmCard>();
                navCard.NavController = NavController;
                navCard.SelectionManager = this;
                navCard.SetChoiceData(choice);
                NavController.UIElements.Add(navCard);

                // Sizes are read from the first spawned card and reused for the rest, so every
                // card is assumed to be the same size.
                if (cardWidth == 0)
                {
                    cardWidth = (card.transform as RectTransform).rect.width;
                    // Starts at the left edge of the centred row plus half a card: 3 cards 200
                    // wide give (600 + 40) / -2 + 100 = -220, then -220, 0 and 220 after each 220
                    // step.
                    cardOffsetX = (charmsData.SudiceChoiceSet.Choices.Count * cardWidth + totalWidth) / -2.0f + cardWidth / 2.0f;

                    // Half the card height is the start Y. The tween target is that minus the full
                    // height, so a 300-high card drops from 150 to -150.
                    cardHeight = (card.transform as RectTransform).rect.height / 2.0f;
                }
   
                card.transform.localPosition = new Vector2(cardOffsetX, cardHeight);
                cardOffsetX = cardOffsetX + SpaceBetweenCards + cardWidth;

                var position = card.transform as RectTransform;

                Tween t = position.DOAnchorPosY(cardHeight -(card.transform as RectTransform).rect.height, DropAnimationDuration);
                t.SetEase(Ease.OutBack);
                // The random delay of up to 0.4 seconds staggers the landings. Every tween is
                // inserted at time zero, so CardsShown runs only after the slowest card has
                // landed.
                t.SetDelay(Random.Range(0.0f, 0.4f));
                
                s.Insert(0.0f, t);
                Cards.Add(card);
            }

            s.AppendCallback(CardsShown);
        }

        public bool CanMakeChoice()
        {
            return readyForChoice;
        }

        public void ChoiceSelected(SudiceDialogueChoice choice)
        {
            // Blocks picks during the drop animation and any pick after the first one, because the
            // flag is cleared just below.
            if (readyForChoice == false)
                return;

            readyForChoice = false;

            StartCoroutine(SetGreyscaleStrength(0.0f, 1.0f));

            foreach (UINavigationElementCharmCard card in NavController.UIElements)
            {
                card.ChoiceMade = true;
            }

            MakeAChoiceIndicator.DOFade(0.0f, 0.3f);

            Sequence s = DOTween.Sequence();

            foreach (GameObject card in Cards)
            {
                var position = card.transform as RectTransform;

                // Sends each card back to half its height, the Y it was spawned at.
                Tween t = position.DOAnchorPosY((card.transform as RectTransform).rect.height / 2.0f, DropAnimationDuration);
                t.SetEase(Ease.InOutSine);
                t.SetDelay(Random.Range(0.0f, 0.4f));
                
                s.Insert(0.0f, t);
            }

            s.AppendCallback(CardsHidden);

            // The result is stored now and read by CardsHidden when the rise sequence completes.
            dialogueResult = new SudiceDialogueResults();
            dialogueResult.PlayerSelection = choice;
        }

        private void CardsShown()
        {
            readyForChoice = true;
        }

        private void CardsHidden()
        {
            ChamsCanvas.gameObject.SetActive(false);
            callback.Invoke(dialogueResult, null);
        }

        /// <summary>
        /// Each frame lerps from the already-moved value with a growing t, so the change starts
        /// slowly and speeds up. t reaches 1 after about aTime seconds of YagaTime. Alpha is 0.75
        /// times the strength, so full strength is black at 75% opacity.
        /// </summary>
        private IEnumerator SetGreyscaleStrength(float newStrengthValue, float aTime)
        {
            for (float t = 0f; t < 1f; t += YagaTime.GetElapsedTime() / aTime) 
            { 
                currentBackgroundStrength = Mathf.Lerp(currentBackgroundStrength, newStrengthValue, t);
                backgroundImage.color = new Color(0, 0, 0, currentBackgroundStrength * 0.75f);

                yield return null; 
            } 
        }
    }
}
