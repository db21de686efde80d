/*
 * Tracks the player's personal charms as two id lists on the character's CharmsData: permanent
 * perks and removable blessings. Adding either one records the id and then runs the charm
 * definition's OnApply on the player entity, so its effect is live at once. RestoreCharms
 * re-applies every stored id, perks first and then blessings, to rebuild effects on a fresh entity
 * after loading.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using yaga.code.engine;
using yaga.code.game.scriptableobjects;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;

namespace yaga.code.game.user_data.states
{
    public class PersonalCharms
    {
        private CharmsData charmsData;

        public PersonalCharms(CharacterData data)
        {
            this.charmsData = data.Charms;
        }

        public int BlessingsCount => charmsData.Blessings.Count;

        public void AddPerk(Entity playerEntity, PersonalCharmDefinition charm)
        {
            if (charm == null)
                return;

            // Add does not check for duplicates, so adding twice stores the id twice and
            // RestoreCharms applies it twice.
            this.charmsData.Perks.Add(charm.Id);
            this.ApplyCharm(playerEntity, charm);
        }

        public PersonalCharmDefinition AddPerk(Entity playerEntity, string charm_id)
        {
            // The id is recorded before the lookup, so it is kept whatever the lookup returns.
            this.charmsData.Perks.Add(charm_id);
            var charm =  this.ApplyCharm(playerEntity, charm_id);
            return charm;
        }

        public PersonalCharmDefinition AddBlessing(Entity playerEntity, string charm_id)
        {
            this.charmsData.Blessings.Add(charm_id);
            var charm = this.ApplyCharm(playerEntity, charm_id);
            return charm;
        }

        public bool HasBlessing(string charm_id)
        {
            bool result = this.charmsData.Blessings.Contains(charm_id);
            return result;
        }

        public void RemoveBlessing(string charm_id)
        {
            // Removes every copy of the id but does not call OnRemove, unlike ClearBlessings.
            this.charmsData.Blessings.RemoveAll(x => x == charm_id);
            return;
        }

        public bool HasPerk(string perk_id)
        {
            var result = this.charmsData.Perks.Contains(perk_id);
            return result;
        }

        /// <summary>
        /// Returns a new list, so editing the stored lists later does not change a list already
        /// returned.
        /// </summary>
        public ReadOnlyCollection<String> GetPersonalCharmIds()
        {
            List<String> charmIds = new List<string>();

            foreach (var charm in this.charmsData.Perks)
            {
                charmIds.Add(charm);
            }

            foreach (var charm in this.charmsData.Blessings)
            {
                charmIds.Add(charm);
            }

            var list = charmIds.AsReadOnly();
            return list;
        }

        internal void ClearBlessings(Entity playerEntity)
        {
            // Each blessing's effect is removed before the list is cleared. Ids whose definition
            // tests false are dropped without OnRemove.
            foreach (var charm_id in this.charmsData.Blessings)
            {
                var charm = Globals.Content.PersonalCharms.GetById(charm_id);
                if (charm)
                {
                    charm.OnRemove(playerEntity);
                }
            }
            this.charmsData.Blessings.Clear();
        }

        private void ApplyCharm(Entity playerEntity, PersonalCharmDefinition charm)
        {
            if (charm != null)
                charm.OnApply(playerEntity);
        }

        private PersonalCharmDefinition ApplyCharm(Entity playerEntity, string charmId)
        {
            var charm = Globals.Content.PersonalCharms.GetById(charmId);
            this.ApplyCharm(playerEntity, charm);
            return charm;
        }

        #region RESTORE
        public void RestoreCharms(Entity playerEntity)
        {
            foreach (var charm_id in this.GetPersonalCharmIds())
            {
                this.ApplyCharm(playerEntity, charm_id);
            }
        }
        #endregion

    }
}
