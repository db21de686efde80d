/*
 * Teleports the source to one of its dancing weapons and switches its held weapon to that weapon's
 * type. When either teleport start animation fires Start, GetAvailableWeapon picks the dancing
 * weapon furthest from or nearest to the first player, and teleport VFX spawn at both ends. On
 * Complete, if that weapon still exists with willpower above zero, the current weapon is dropped
 * as a new dancing weapon at the source, the source is moved through a movement-changed event, its
 * skin and CurrentWeapon switch, and the target is killed. Otherwise
 * WeaponWasDestroyedWhileTeleporting decides between killing the source and just ending the
 * teleport. The end animation always matches the normal or near-death start variant.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.components.characterstate;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    public class CM_KoscheiTeleportToWeapon : yaga.code.game.combat.datatypes.CombatMoveScript
    {
        /// <summary>
        /// With TeleportTypeFurthestWeapon the furthest weapon is chosen, and any other value
        /// selects the nearest.
        /// </summary>
        public TeleportType CurrentTeleportType = TeleportType.TeleportTypeFurthestWeapon;

        //  Entities
        public GameObject TeleportationVFX;

        public GameObject AxeEntity;
        public GameObject ShortswordEntity;
        public GameObject LongswordEntity;
        public GameObject MaceEntity;

        GameObject targetWeapon;
        KoscheiBehaviour koscheiBehaviour;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            // This is cached at move start and read by SpawnEquipedWeapon and ChangeKsocheiSkin
            // during the Complete event.
            this.koscheiBehaviour = this.sourceEntity.GetComponent<KoscheiBehaviour>();
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            if (animationName == Strings.Animations.KoscheiTeleportStart || 
                animationName == Strings.Animations.KoscheiNearDeathTeleportStart)
            {
                if (eventName == Strings.AnimationEvents.Start)
                {
                    // The target is fixed at Start and kept until Complete. The weapon can be
                    // destroyed or drained in between, which is why it is checked again there.
                    this.targetWeapon = GetAvailableWeapon();
                    if (this.targetWeapon)
                    {
                        SpawnTeleportVFX();
                    }
                }
            }

            if (animationName == Strings.Animations.KoscheiTeleportStart ||
                animationName == Strings.Animations.KoscheiNearDeathTeleportStart)
            {
                if (eventName == Strings.AnimationEvents.Complete)
                {
                    // Unity's overloaded null check also treats a destroyed weapon as null here.
                    if (this.targetWeapon != null)
                    {
                        CharacterStats targetStats = this.targetWeapon.GetComponent<CharacterStats>();
                        if (targetStats.CurrentWillpower > 0)
                        {
                            // The order matters: SpawnEquipedWeapon reads CurrentWeapon before
                            // ChangeKsocheiSkin overwrites it, so the weapon being dropped is the
                            // one held before the teleport.
                            SpawnEquipedWeapon();
                            this.sourceEntity.PostSelfEvent(Events.ECOL_MOVEMENT_CHANGED, new engine.MovementChangedEventArgs
                            {
                                Position = this.targetWeapon.transform.position
                            });

                            ChangeKsocheiSkin();
                            // The target is killed only after its position has been sent as the
                            // new source position.
                            this.targetWeapon.GetComponent<CharacterStats>().ForceKillEnemy();
                            var endAnimName =
                                animationName == Strings.Animations.KoscheiTeleportStart
                                    ? Strings.Animations.KoscheiTeleportEnd
                                    : Strings.Animations.KoscheiNearDeathTeleportEnd;
                            ChangeEntityAnimation(endAnimName, false);
                        }
                        else
                        {
                            WeaponWasDestroyedWhileTeleporting(animationName);
                        }
                    }
                    else
                    {
                        WeaponWasDestroyedWhileTeleporting(animationName);
                    }
                }
            }
        }

        private void SpawnTeleportVFX()
        {
            var teleportVFXTarget = TeleportationVFX.Spawn();
            teleportVFXTarget.transform.position = this.targetWeapon.transform.position;
            // The destination VFX is parented to the weapon so it follows it, while the source VFX
            // stays where the source was.
            teleportVFXTarget.transform.parent = this.targetWeapon.transform;

            var teleportVFXSource = TeleportationVFX.Spawn();
            teleportVFXSource.transform.position = this.sourceEntity.transform.position;
        }

        private void ChangeKsocheiSkin()
        {
            AnimationPlayback anim = this.sourceEntity.GetComponent<AnimationPlayback>();
            Spine.Unity.SkeletonAnimation skeleton = anim.CurrentSkeleton;

            KoscheiWeaponBehaviour targetWeaponBehaviour =
                this.targetWeapon.GetComponent<KoscheiWeaponBehaviour>();

            // A weapon type with no case here leaves both the skin and CurrentWeapon unchanged.
            switch (targetWeaponBehaviour.WeaponType)
            {
                case KoscheiWeaponType.KoscheiWeaponTypeAxe:
                    skeleton.skeleton.SetSkin("axe");
                    this.koscheiBehaviour.CurrentWeapon = KoscheiWeaponType.KoscheiWeaponTypeAxe;
                    break;

                case KoscheiWeaponType.KoscheiWeaponTypeMace:
                    skeleton.skeleton.SetSkin("mace");
                    this.koscheiBehaviour.CurrentWeapon = KoscheiWeaponType.KoscheiWeaponTypeMace;
                    break;

                case KoscheiWeaponType.KoscheiWeaponTypeLongsword:
                    skeleton.skeleton.SetSkin("longsword");
                    this.koscheiBehaviour.CurrentWeapon = KoscheiWeaponType.KoscheiWeaponTypeLongsword;
                    break;

                case KoscheiWeaponType.KoscheiWeaponTypeShortsword:
                    skeleton.skeleton.SetSkin("shortsword");
                    this.koscheiBehaviour.CurrentWeapon = KoscheiWeaponType.KoscheiWeaponTypeShortsword;
                    break;
            }
        }

        private void WeaponWasDestroyedWhileTeleporting(string animationName)
        {
            KoscheiStats ksocheiStats = this.sourceEntity.GetComponent<KoscheiStats>();
            // The source's own willpower decides the outcome: at zero or below, the source is
            // killed instead of playing the end animation.
            if (ksocheiStats.CurrentWillpower <= 0)
            {
                ksocheiStats.ForceKillEnemy();
            }
            else
            {
                var endAnimName = animationName == Strings.Animations.KoscheiTeleportStart
                    ? Strings.Animations.KoscheiTeleportEnd
                    : Strings.Animations.KoscheiNearDeathTeleportEnd;

                ChangeEntityAnimation(endAnimName, false);
            }
        }

        private void SpawnEquipedWeapon()
        {
            var weaponType = this.koscheiBehaviour.CurrentWeapon;
            // If CurrentWeapon matches none of these cases, no weapon is dropped.
            switch (weaponType)
            {
                case KoscheiWeaponType.KoscheiWeaponTypeAxe:
                    var axe = AxeEntity.Spawn();
                    axe.transform.position = this.sourceEntity.transform.position;
                    this.koscheiBehaviour.AddDancingWeapon(axe);
                    break;

                case KoscheiWeaponType.KoscheiWeaponTypeMace:
                    var mace = MaceEntity.Spawn();
                    mace.transform.position = this.sourceEntity.transform.position;
                    this.koscheiBehaviour.AddDancingWeapon(mace);
                    break;

                case KoscheiWeaponType.KoscheiWeaponTypeLongsword:
                    var longsword = LongswordEntity.Spawn();
                    longsword.transform.position = this.sourceEntity.transform.position;
                    this.koscheiBehaviour.AddDancingWeapon(longsword);
                    break;

                case KoscheiWeaponType.KoscheiWeaponTypeShortsword:
                    var shortsword = ShortswordEntity.Spawn();
                    shortsword.transform.position = this.sourceEntity.transform.position;
                    this.koscheiBehaviour.AddDancingWeapon(shortsword);
                    break;
            }
        }

        private GameObject GetAvailableWeapon()
        {
            GameObject currentTarget = null;
            float currentDistance = 0.0f;

            var koscheiStatsBeh = this.sourceEntity.GetComponent<KoscheiBehaviour>();

            // Missing or destroyed entries are skipped, the first live weapon sets the baseline,
            // and ties keep the earlier one. For distances of 2, 5 and 3 from the player, the
            // furthest mode picks 5 and the nearest mode picks 2.
            foreach (var weapon in koscheiStatsBeh.DancingWeapons)
            {
                if (weapon)
                {
                    if (currentTarget == null)
                    {
                        currentDistance = Vector2.Distance(weapon.transform.position,
                            Globals.Instance.CurentGameState.Players.First().transform.position);
                        currentTarget = weapon;
                    }
                    else
                    {
                        var distance = Vector2.Distance(weapon.transform.position,
                            Globals.Instance.CurentGameState.Players.First().transform.position);
                        var distanceCompare = this.CurrentTeleportType == TeleportType.TeleportTypeFurthestWeapon
                            ? (currentDistance < distance)
                            : (currentDistance > distance);

                        if (distanceCompare)
                        {
                            currentDistance = distance;
                            currentTarget = weapon;
                        }
                    }
                }
            }

            // This is null when no live weapon exists; then no VFX spawns and Complete takes the
            // destroyed-weapon path.
            return currentTarget;
        }
    }
}
