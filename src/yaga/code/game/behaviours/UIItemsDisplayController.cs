/*
 * Shows the player's equipped talismans, magic item with its charge count, and tool on the HUD. It
 * scales these groups to zero or back to full size as the player starts and stops interactions or
 * abilities. Each frame, Update drains persistent bus events under one subscriber name. Item
 * changes are routed to a sprite refresh, and interaction and ability events to hiding or showing.
 * The player controller, taken from event arguments, then sets up the prompts, decides which
 * groups are active and dims icons the player cannot use.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.enums;
using yaga.code.game.ui;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class UIItemsDisplayController : MonoBehaviour
    {
        public Image Talisman_1;
        public Image Talisman_2;
        public Image Talisman_3;

        public Image MagicItemSprite;
        public Image SecondaryWeaponSprite;
        public TextMeshProUGUI MagicItemCharges;

        public GameObject SecondaryWeaponGameobject;
        public GameObject MagicItemWeaponGameobject;
        public GameObject TalismansGameobject;
        public GameObject CurrentItemsGameobject;

        public RectTransform TalismansMobileAnchor;

        private PlayerController playerController;

        /// <summary>
        /// Subscriber key passed with every ProcessPersistentEvents call from this component.
        /// </summary>
        private const string UniqueName = "items_display_ui_manager";

        private Tween secondaryWeaponTween;
        private Tween magicItemTween;
        private Tween talismansTween;

        /// <summary>
        /// Assigned once in Start, so every frame hands the bus the same delegate instances instead
        /// of new ones.
        /// </summary>
        private YagaBusSystem.FrameEventCallback OnHideIvanUI_cb;
        private YagaBusSystem.FrameEventCallback OnShowIvanUI_cb;
        private YagaBusSystem.FrameEventCallback UpdateItemIndicatorsSprites_cb;
        private YagaBusSystem.FrameEventCallback ShowItemDisplay_cb;

        private IEnumerator Start()
        {
            // Fills the icons once before any bus event has been processed.
            UpdateItemIndicatorsSprites(null);

            OnHideIvanUI_cb = OnHideIvanUI;
            OnShowIvanUI_cb = OnShowIvanUI;
            UpdateItemIndicatorsSprites_cb = UpdateItemIndicatorsSprites;
            ShowItemDisplay_cb = ShowItemDisplay;
            yield break;
        }

        private void Update()
        {
            // Item unlock and item counter events both lead to the same full sprite refresh.
            // Interaction stop shows the UI with a controller from UIRequestedEventArgs, while
            // ability stop shows it with the event's own arguments.
            Globals.Instance.Events.ProcessPersistentEvents(EventType.YagaEventItemUnlocked, UniqueName, UpdateItemIndicatorsSprites_cb);
            Globals.Instance.Events.ProcessPersistentEvents(EventType.YagaEventCurrentItemCounter, UniqueName, UpdateItemIndicatorsSprites_cb);
            Globals.Instance.Events.ProcessPersistentEvents(EventType.YagaEvent_IvanStoppedInteractingWith, UniqueName, OnShowIvanUI_cb);
            Globals.Instance.Events.ProcessPersistentEvents(EventType.YagaEvent_IvanStartedInteractingWith, UniqueName, OnHideIvanUI_cb);
            Globals.Instance.Events.ProcessPersistentEvents(EventType.YagaEvent_IvanStartedAbility, UniqueName, OnHideIvanUI_cb);
            Globals.Instance.Events.ProcessPersistentEvents(EventType.YagaEvent_IvanStoppedAbility, UniqueName, ShowItemDisplay_cb);
        }

        /// <summary>
        /// Hides by killing any running tween on each group, then scaling it to zero with zero
        /// duration. Killing first keeps a show tween still in progress from growing the group
        /// back.
        /// </summary>
        private void OnHideIvanUI(YagaEventArgs eventArgs)
        {
            if(secondaryWeaponTween != null)
            {
                secondaryWeaponTween.Kill();
            }
            // Scales the sprite's parent, so the whole weapon group disappears rather than just
            // the icon.
            secondaryWeaponTween = SecondaryWeaponSprite.transform.parent.gameObject.transform.DOScale(0.0f, 0.0f);
            secondaryWeaponTween.SetEase(Ease.OutBack);

            if (magicItemTween != null)
            {
                magicItemTween.Kill();
            }
            magicItemTween = MagicItemSprite.transform.parent.gameObject.transform.DOScale(0.0f, 0.0f);
            magicItemTween.SetEase(Ease.OutBack);

            if (talismansTween != null)
            {
                talismansTween.Kill();
            }
            talismansTween = TalismansGameobject.transform.DOScale(Vector3.zero, 0.0f);
            talismansTween.SetEase(Ease.OutBack);
        }

        private void ShowItemDisplay(YagaEventArgs eventArgs)
        {
            // Only conversation arguments carry a controller; for other or null arguments the
            // earlier controller is kept, and the controller-dependent calls below are skipped
            // while none has been stored yet.
            StartConversastionEventArgs initConversationArgs = eventArgs as StartConversastionEventArgs;
            if (initConversationArgs != null)
            {
                playerController = initConversationArgs.PlayerController;
            }

            // Grows each group back to scale 1 over 0.4 seconds. OutBack overshoots slightly past
            // full size before settling.
            secondaryWeaponTween = SecondaryWeaponSprite.transform.parent.gameObject.transform.DOScale(1f, 0.4f);
            secondaryWeaponTween.SetEase(Ease.OutBack);

            magicItemTween = MagicItemSprite.transform.parent.gameObject.transform.DOScale(1f, 0.4f);
            magicItemTween.SetEase(Ease.OutBack);

            talismansTween = TalismansGameobject.transform.DOScale(1f, 0.4f);
            talismansTween.SetEase(Ease.OutBack);

            // The prompts get the controller, then the magic and secondary groups stay visible
            // only if the controller currently allows magic or tools.
            if (playerController != null)
            {
                UpdatePrompts(SecondaryWeaponGameobject, MagicItemWeaponGameobject);
                MagicItemWeaponGameobject.SetActive(playerController.CanIvanUseMagic);
                SecondaryWeaponGameobject.SetActive(playerController.CanIvanUseTools);
            }
            // Runs after the controller is stored, so icon dimming uses the current controller.
            UpdateItemIndicatorsSprites(null);
        }

        private void OnShowIvanUI(YagaEventArgs eventArgs)
        {
            // Passing null to ShowItemDisplay below keeps the controller stored here rather than
            // clearing it.
            UIRequestedEventArgs UIArgs = eventArgs as UIRequestedEventArgs;
            playerController = UIArgs.PlayerController;
            ShowItemDisplay(null);
        }

        /// <summary>
        /// Each object passed in must carry a ControllerAwarePrompt component.
        /// </summary>
        private void UpdatePrompts(params GameObject[] prompts)
        {
            YagaDebug.Assert(playerController != null, "Player controller not found");

            foreach (var item in prompts)
            {
                var prompt = item.GetComponent<ControllerAwarePrompt>();
                prompt.SetPlayerController(playerController);
            }
        }

        /// <summary>
        /// Hides the image first and enables it only when the slot holds a non-empty id that
        /// resolves to an item. With no current game the image keeps its present state. Slots 0 to
        /// 2 map to the three talisman images.
        /// </summary>
        private void UpdateTalismanUI(Image uiImage, int index)
        {
            if (YagaGame.CurrentGame == null)
            {
                return;
            }
            uiImage.enabled = false;

            var value = YagaGame.CurrentGame.Player.Inventory.EquippedTalismans[index];
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            var talisman = Globals.Content.Items.GetById(value);
            if (talisman != null)
            {
                uiImage.enabled = true;
                uiImage.sprite = talisman.UISprite;
            }
        }

        private void UpdateTalismanSprites()
        {
            UpdateTalismanUI(Talisman_1, 0);
            UpdateTalismanUI(Talisman_2, 1);
            UpdateTalismanUI(Talisman_3, 2);
        }

        private void UpdateWeaponsSprites()
        {
            // All indicators start hidden and are switched on one by one below. The charges
            // label's parent is the group that is toggled together with the magic item icon.
            GameObject secondGameObject = MagicItemCharges.transform.parent.gameObject;
            secondGameObject.SetActive(false);
            MagicItemSprite.gameObject.SetActive(false);
            SecondaryWeaponSprite.gameObject.SetActive(false);

            if (YagaGame.CurrentGame == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(YagaGame.CurrentGame.Player.Inventory.EquippedMagicItem))
            {
                var item = Globals.Content.Items.GetById(YagaGame.CurrentGame.Player.Inventory.EquippedMagicItem);
                if (item)
                {
                    secondGameObject.SetActive(true);
                    MagicItemSprite.gameObject.SetActive(true);
                    MagicItemSprite.sprite = item.UISprite;
                    MagicItemCharges.text = YagaGame.CurrentGame.Player.Inventory.GetItemCount(YagaGame.CurrentGame.Player.Inventory.EquippedMagicItem).ToString();
                    if (playerController != null)
                    {
                        // Color.white scaled by 0.5 gives (0.5, 0.5, 0.5, 0.5), so an unusable
                        // item is both darker and half transparent. The charges group is also
                        // hidden in that case.
                        float alpha = playerController.CanIvanUseMagic ? 1 : 0.5f;
                        MagicItemSprite.color = Color.white * alpha;
                        secondGameObject.SetActive(playerController.CanIvanUseMagic);
                    }
                }
            }

            // The tool is held as an object rather than an id, so it is only null-checked and its
            // sprite is used directly.
            if (YagaGame.CurrentGame.Player.Inventory.EquippedTool != null)
            {
                SecondaryWeaponSprite.gameObject.SetActive(true);
                SecondaryWeaponSprite.sprite = YagaGame.CurrentGame.Player.Inventory.EquippedTool.UISprite;
                if (playerController != null)
                {
                    float alpha = playerController.CanIvanUseTools ? 1 : 0.5f;
                    SecondaryWeaponSprite.color = Color.white * alpha;
                }
            }
        }

        /// <summary>
        /// The event arguments are ignored; every trigger performs the same full refresh.
        /// </summary>
        private void UpdateItemIndicatorsSprites(YagaEventArgs eventArgs)
        {
            UpdateTalismanSprites();
            UpdateWeaponsSprites();
        }
    }
}
