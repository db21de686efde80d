/*
 * Bundles the player's persistent CharacterData with the Inventory, Reputation and PersonalCharms
 * views built over that same record. Its properties read and write stats and inventory counts
 * straight through to the data. RestorePlayerData re-applies saved items and charms to a newly
 * created player entity.
 */
using yaga.code.engine;
using yaga.code.game.user_data.data;

namespace yaga.code.game.user_data.states
{
    public class PlayerState
    {
        private CharacterData playerData;

        public PlayerState(CharacterData playerData)
        {
            this.playerData = playerData;

            // All three helpers share this CharacterData, so a change made through one is seen by
            // the others and by the save.
            this.Inventory = new Inventory(playerData);
            this.Reputation = new Reputation(playerData);
            this.Charms = new PersonalCharms(playerData);
        }

        public Reputation Reputation
        {
            get;
            private set;
        }

        public Inventory Inventory
        {
            get;
            private set;
        }

        public PersonalCharms Charms
        {
            get;
            private set;
        }

        public float BadLuck
        {
            get
            {
                return playerData.Stats.BadLuck;
            }
            set
            {
                this.playerData.Stats.BadLuck = value;
            }
        }

        public float XP
        {
            get
            {
                return this.playerData.Stats.Experience;
            }
            set
            {
                this.playerData.Stats.Experience = value;
            }
        }

        public int NrOfCoins
        {
            get
            {
                return this.playerData.Inventory.Kopeks;
            }
            set
            {
                this.playerData.Inventory.Kopeks = value;
            }
        }

        public int NrOfBodyParts
        {
            get
            {
                return this.playerData.Inventory.BodyParts;
            }
            set
            {
                this.playerData.Inventory.BodyParts = value;
            }
        }

        /// <summary>
        /// Read-only; nothing here writes the attribute bonuses.
        /// </summary>
        public float BodyBonus
        {
            get
            {
                return playerData.Stats.BodyBonus;
            }
        }

        public float MindBonus
        {
            get
            {
                return playerData.Stats.MindBonus;
            }
        }

        public float FateBonus
        {
            get
            {
                return playerData.Stats.FateBonus;
            }
        }

        /// <summary>
        /// Weapons and items are restored before charms, so charm effects are applied to an entity
        /// that already holds its items.
        /// </summary>
        public void RestorePlayerData(Entity playerEntity)
        {
            this.Inventory.RestoreWeaponsAndItems(playerEntity);
            this.Charms.RestoreCharms(playerEntity);
        }
    }
}
