/*
 * Turns a crafting request into a forging animation and then a new weapon. On each update it
 * processes the persistent CraftWeapon events under this listener's unique name. For each event it
 * stores the weapon and forces Ivan into the "IvanForgeAnvil" combat move. When that move ends,
 * OnForgingComplete adds the weapon to the inventory and reports it to achievements. It also sets
 * the weapon's unlock flag to "true", shows a notification and posts a persistent WeaponCrafted
 * event.
 */
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.scriptableobjects;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;
namespace yaga.code.game.behaviours
{
    public class CraftingListener : YagaBehaviour
    {
        private const string UniqueName = "CraftingListener";
        WeaponData weaponToBeCrafted;
        PlayerController playerController;
        void Start()
        {
            playerController = GetComponent<PlayerController>();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.CraftWeapon, UniqueName, OnCraftWeapon);
        }

        void OnCraftWeapon(YagaEventArgs eventArgs)
        {
            var craftEventArgs = eventArgs as CraftWeaponEventArgs;
            // Only one weapon is pending at a time, so a second craft request before the forge
            // move ends replaces the first.
            weaponToBeCrafted = craftEventArgs.Weapon;

            // ForceCancelCurrentMove interrupts whatever Ivan is doing, so the forging starts at
            // once.
            entity.PostSelfEvent(YagaEvents.IvanCombatMoveChanging, new IvanCombatMoveChangingEventArgs
            {
                CombatMoveName = "IvanForgeAnvil",
                CombatMoveAction = Strings.IvanActionSet.Undefined,
                ForceCancelCurrentMove = true
            });
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId != YagaEvents.CombatMoveEnded)
            {
                return;
            }
            var combatMoveEvent = eventArgs as CombatMoveEndedEventArgs;
            if (combatMoveEvent.Name != "IvanForgeAnvil")
            {
                return;
            }
            OnForgingComplete();
        }

        void OnForgingComplete()
        {
            // The null check ignores an "IvanForgeAnvil" move that ends with no pending weapon.
            if (weaponToBeCrafted != null)
            {
                YagaGame.CurrentGame.Player.Inventory.AddWeapon(entity, weaponToBeCrafted);

                YagaGame.CurrentGame.Achievements.ToolCrafted(weaponToBeCrafted.WeaponId);

                string weaponName = weaponToBeCrafted.GetDisplayName();
                YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag(weaponToBeCrafted.GetUnlockFlag(), "true");
                Globals.Instance.GameActions.ShowNotification(entity.transform.position, enums.NotificationType.WeaponReceived, 0, weaponName);
                // The pending weapon is cleared before WeaponCrafted is posted, so the move ending
                // again cannot add it twice.
                weaponToBeCrafted = null;
                Globals.Instance.Events.PostPersistentEvent(YagaEvents.WeaponCrafted);
            }
        }
    }
}
