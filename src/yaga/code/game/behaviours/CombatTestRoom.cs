/*
 * Adds debug keyboard shortcuts that run each frame once the globals and player 0 exist. Pressing
 * 1 loads a random creature tagged "vodyanoy" and places it near the player. X awards a random
 * achievement from a fixed list. R raises the chosen reputation by one and gives the player two
 * weapons. G drops a random item two units to the right of the player. Each action fires on key
 * release, so holding a key triggers it only once.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.content;
using yaga.code.game.enums;
using yaga.code.game.gameplay;
using yaga.code.game.items;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    class CombatTestRoom : MonoBehaviour
    {
        [Strings.YagaProperty("yaga.code.game.Strings+PersonalityId.Values")]
        public string ReputationToChange;

        [Strings.YagaProperty("yaga.code.game.Strings+CharacterNames.Values")]
        public string EnemyToSpawnOn1;

        public float MaxDistanceFromPlayer;

        public float NrVodyanoys = 1;

        void Update()
        {
            // Globals may not exist yet, for example while a scene is loading, so nothing runs
            // until it does.
            if (!Globals.Instance)
            {
                return;
            }

            var currentGameState = Globals.Instance.CurentGameState;
            var playerReference = currentGameState.GetPlayer(0);
            if (playerReference == null)
            {
                return;
            }
            var entity = playerReference.Entity;
            if (Input.GetKeyUp(KeyCode.Alpha1))
            {
                var contents = new List<YagaContent>();
                // GetAssetsList fills the list it is given, so the count check covers the case
                // where no creature carries the tag.
                Globals.Content.Creatures.GetAssetsList(contents, new TagList(new string[] { "vodyanoy" }));
                if (contents.Count > 0)
                {
                    var content = contents[UnityEngine.Random.Range(0, contents.Count)];
                    // The spawn point is chosen when the key is released, within 6 units of the
                    // player. A player who moves during the async load does not change it.
                    var position = entity.transform.position + (Vector3)UnityEngine.Random.insideUnitCircle * 6;
                    content.LoadTemplateAsync((GameObject loadedTemplate) =>
                    {
                        // The loader can hand back null, and in that case nothing is instantiated.
                        if (loadedTemplate == null)
                        {
                            return;
                        }
                        Instantiate(loadedTemplate, position, Quaternion.identity);
                    });
                }
            }

            if (Input.GetKeyUp(KeyCode.X))
            {
                var achievements = new string[]
                {
                    "achievement.apple_gilded",
                    "achievement.apple_golden",
                    "achievement.bad_faith",
                    "achievement.boss_helper",
                    "achievement.chicken_killer",
                    "achievement.church_bell",
                    "achievement.endgame",
                    "achievement.ending_blacksmith",
                    "achievement.ending_death",
                    "achievement.ending_ivan_advisor",
                    "achievement.ending_ivan_maria",
                    "achievement.ending_ivan_tzar",
                    "achievement.ending_tzar_win",
                    "achievement.heated_heart",
                    "achievement.koschei_free",
                    "achievement.koschei_locked",
                    "achievement.likho_dead",
                    "achievement.likho_spared",
                    "achievement.morozko_dead"
                };



                // The upper bound of the integer Random.Range is exclusive, so every index stays
                // within the array.
                var achievement = achievements[UnityEngine.Random.Range(0, achievements.Length)];
                YagaGame.CurrentGame.Achievements.AwardAchievement(achievement);
            }

            if (Input.GetKeyUp(KeyCode.R))
            {
                // ReputationToChange names a personality id chosen in the inspector, and this
                // raises it by 1 for player 0.
                Globals.Instance.GameActions.ChangeReputation(Globals.Instance.CurentGameState.GetPlayer(0).Entity, ReputationToChange, 1);

                WeaponData hammer = new WeaponData("hammer", "ore_iron", new List<string>()
                {
                    "enhancement_hammer_bouncer",
                    "enhancement_hammer_chain",
                    "enhancement_hammer_sieve"
                });
                // Each weapon is stored in the save data as soon as it is added.
                YagaGame.CurrentGame.Player.Inventory.AddWeapon(entity, hammer);

                WeaponData axe = new WeaponData("hammer", "ore_silver", new List<string>()
                {
                    "enhancement_arrow_head",
                });
                YagaGame.CurrentGame.Player.Inventory.AddWeapon(entity, axe);
            }

            if (Input.GetKeyUp(KeyCode.G))
            {
                var item = Globals.Content.Items.GetRandomItem();
                // "fall_from_sky" is passed as the spawn style. The item appears 2 units along +x
                // from the player.
                Globals.Instance.GameActions.SpawnItem(item.Id, entity.transform.position + new Vector3(2, 0, 0), "fall_from_sky");
            }
        }
    }
}
