/*
 * Heavy flying hammer variant that keeps its body child at a fixed local height during flight. It
 * handles environment hits with DropToGround instead of the base stop-and-return. SetProperties
 * also reads a vault curve and caches the body's starting local y.
 */
using UnityEngine;
using yaga.code.game.combat.datatypes;

namespace yaga.code.game.combat.damagers
{
    class DMG_FlyingHammerHeavy : DMG_FlyingHammer
    {
        AnimationCurve vaultCurve;
        Transform body;
        float initialBodyY;

        public override void SetProperties(DamagerData data, AttackValues damageValues, CombatMoveInstanceData instanceData, float entityNrAttacks)
        {
            base.SetProperties(data, damageValues, instanceData, entityNrAttacks);

            vaultCurve = data.MagicHammerHeavyVault;
            // Expects a child named "body", looked up here in SetProperties.
            body = transform.Find("body");
            initialBodyY = body.transform.localPosition.y;
        }

        protected override void UpdateDirectionAndSpeed()
        {
            base.UpdateDirectionAndSpeed();

            var vaultHeight = 0;
            var bodyPos = body.transform.localPosition;
            // vaultHeight is 0, so each update puts the body back at initialBodyY.
            bodyPos.y = initialBodyY + vaultHeight;
            body.transform.localPosition = bodyPos;
        }

        protected override void OnHitEnvironment()
        {
            // HammerStopped is not called, so an environment hit does not send this hammer back
            // from here.
            DropToGround();
        }

        private void DropToGround()
        {
        }
    }
}
