/*
 * Keeps one game in the static GameSave and moves it between memory and a per-slot file under
 * Application.persistentDataPath, the folder Setup.Start creates and points at its data path.
 * initLoad must run first: it fills GameSave and only then sets hasLoaded. initSave writes nothing
 * until both are in place, and isLoading also waits on the Manager beside this component.
 * deleatSave drops the slot file and puts a fresh game in GameSave without touching hasLoaded, so
 * the next initSave writes that fresh game back. The four set...List methods each swap one
 * StaticData list for a new fixed table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Events;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using Spell = Assets.GameLogic.Spells.Spells;

namespace Assets.GameLogic.Webservices
{
    /// <summary>
    /// Loads and saves the game of the chosen save slot and fills the static lists of items, objectives, spells and exploring events.
    /// Sits on the Manager object of the village and the quest scene.
    /// </summary>
    public class SaveManager : MonoBehaviour
    {
        /// <summary>
        /// the game being played, everything that is saved lives in here
        /// </summary>
        public static GameSave GameSave;

        /// <summary>
        /// set once initLoad has put the slot's game into GameSave, MapCreation waits for it
        /// </summary>
        public static bool hasLoaded;

        /// <summary>
        /// time played in this session, added to as rooms and characters are saved
        /// </summary>
        public TimeSpan PlayTimeSpan;

        /// <summary>
        /// true until the map and its apprentices are loaded, while it is the apprentices must not write themselves into the save
        /// </summary>
        public bool isLoading
        {
            // The || stops at !hasLoaded, so before the first load no Manager is looked up. From
            // then on a Manager must sit on the same object or this read throws, and every read
            // repeats the GetComponent search.
            get { return !hasLoaded || GetComponent<Manager>().mapIsLoading; }
        }

        /// <summary>
        /// reads the chosen slot, no data (fewer than 10 bytes) starts a new game
        /// </summary>
        public static void initLoad()
        {
            // When Settings.UseLocalSave is true the && skips Play Games entirely. Otherwise a
            // missing sign-in only produces the log line below, and loading goes on from the
            // device file either way.
            if (!Settings.UseLocalSave && !PlayGamesPlatform.Instance.IsAuthenticated())
            {
                // The slot in the message is the same Settings.SaveSlot the path below is built
                // from.
                Debug.Log("Not signed in to Google Play Games, save " + Settings.SaveSlot + " is kept on this device.");
            }

            // The file name follows the slot chosen at this moment; slotPath shows how it is
            // built.
            var path = slotPath();
            // A missing file is read as an empty array, so a first run and an emptied file reach
            // ToObject the same way. A file that exists but cannot be read throws out of initLoad
            // before GameSave or hasLoaded change.
            var bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            // ToObject is called on a throwaway GameSave and its result is cast back, replacing
            // the static field. Anything still holding the previous GameSave keeps the old game,
            // and a result of another type makes the cast throw before hasLoaded is set.
            GameSave = (GameSave)new GameSave().ToObject(bytes);
            // Set last, so hasLoaded is never true while GameSave still holds the value from
            // before this load. Nothing in this class clears it again, deleatSave included.
            hasLoaded = true;
        }

        /// <summary>
        /// writes the game to the chosen slot
        /// </summary>
        public void initSave()
        {
            // A save asked for before initLoad, or while GameSave is null, writes nothing and
            // returns quietly, so the caller is not told that nothing was stored.
            if (!hasLoaded || GameSave == null)
            {
                return;
            }

            // Makes the folder when it is missing and does nothing when it exists, so the write
            // below does not fail on a fresh data path.
            Directory.CreateDirectory(Application.persistentDataPath);
            // Replaces the whole slot file with GameSave.ToBytes(). The path is built again here,
            // so if Settings.SaveSlot changed since initLoad, this game goes to the new slot's
            // file and the old slot's file is left as it was.
            File.WriteAllBytes(slotPath(), GameSave.ToBytes());
        }

        /// <summary>
        /// removes the chosen slot's game and starts a new one in its place
        /// </summary>
        public void deleatSave()
        {
            // The path is taken from the slot chosen now, the same way initLoad and initSave take
            // it.
            var path = slotPath();
            if (File.Exists(path))
            {
                // Deleting only when the file exists keeps this step quiet for a slot that was
                // never saved.
                File.Delete(path);
            }

            // Builds the new game exactly as initLoad does for a missing file. It is not written
            // here, so the slot has no file until the next initSave, which writes it only if
            // initLoad had already set hasLoaded.
            GameSave = (GameSave)new GameSave().ToObject(new byte[0]);
        }

        /// <summary>
        /// opens Google Play Games' list of saved games, the answer comes back later
        /// </summary>
        public void ShowSelectUI()
        {
            // Asks for at most 3 entries and neither the create nor the delete option. The call
            // returns at once, and the callback runs later, once the player picks an entry or
            // leaves the list.
            PlayGamesPlatform.Instance.SavedGame.ShowSelectSavedGameUI("Saved games", 3, false, false, (SelectUIStatus status, ISavedGameMetadata game) =>
            {
                // Anything but a selection, such as the player backing out, is only logged.
                if (status != SelectUIStatus.SavedGameSelected)
                {
                    Debug.Log("No saved game chosen.");
                }
            });
        }

        /// <summary>
        /// how many rooms of this ID are built, 999 counts every built room
        /// </summary>
        public static int getRoomCount(int id)
        {
            // Before initLoad, or while there is no room list, every ID counts 0 instead of
            // throwing.
            if (GameSave == null || GameSave.Rooms == null)
            {
                return 0;
            }

            // The whole list is walked on each call, so the cost grows with the number of entries
            // in GameSave.Rooms.
            int count = 0;
            foreach (int room in GameSave.Rooms)
            {
                // ID 999 is a catch-all that counts every entry above 0, which leaves out
                // Background (-1) and Dirt (0) from IDMap. Any other ID counts exact matches. With
                // Rooms {0, 2, 2, -1, 5}, 999 gives 3, 2 gives 2 and 0 gives 1.
                if (id == 999 ? room > 0 : room == id)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// the save slot's file, cloud saves need a signed in Google Play Games account and use the same file until then
        /// </summary>
        private static string slotPath()
        {
            // With a slot of 2 this is save2.dat inside Application.persistentDataPath. Only the
            // data folder and Settings.SaveSlot decide which file is used.
            return Path.Combine(Application.persistentDataPath, "save" + Settings.SaveSlot + ".dat");
        }

        /// <summary>
        /// Replaces StaticData.ListOfEquipment with a new list on every call, so code still holding
        /// the old list keeps the old entries, and two calls give two separate lists.
        /// </summary>
        public static void setEquipmentList()
        {
            // 32 items in three runs, and each ID n sits at index n-1. IDs 1-10 are weapons that
            // set attack, 11-20 are armour that sets defence, and 21-32 are Misc jewels with only
            // ability bonuses. Within a run rarity and cost both rise with the ID; weapons go from
            // rarity 10, cost 15 up to rarity 950, cost 750. Fields left out keep their defaults.
            // The folder pair follows the run: Weapons/WeaponIcons, Armour/ArmourIcons,
            // Jewels/JewelIcons.
            StaticData.ListOfEquipment = new List<Equipment>
            {
                // Weapons
                new Equipment { ID = 1, Name = "Rusty Dagger", Description = "Better than bare hands, just.", rarity = 10, attack = 3, cost = 15, EquipType = Equipment.EquipmentType.Weapon, ImagePath = "Weapons", IconPath = "WeaponIcons" },
                new Equipment { ID = 2, Name = "Wooden Club", Description = "A heavy branch with a good grip.", rarity = 40, attack = 5, cost = 25, EquipType = Equipment.EquipmentType.Weapon, ImagePath = "Weapons", IconPath = "WeaponIcons" },
                new Equipment { ID = 3, Name = "Short Sword", Description = "The blade every apprentice starts with.", rarity = 100, attack = 8, cost = 50, EquipType = Equipment.EquipmentType.Weapon, ImagePath = "Weapons", IconPath = "WeaponIcons" },
                new Equipment { ID = 4, Name = "Hunting Bow", Description = "Light and quick, good for keeping watch.", rarity = 150, attack = 10, abillityPerception = 1, cost = 75, EquipType = Equipment.EquipmentType.Weapon, ImagePath = "Weapons", IconPath = "WeaponIcons" },
                new Equipment { ID = 5, Name = "Iron Longsword", Description = "Solid guild forged iron.", rarity = 250, attack = 14, abillityStrength = 1, cost = 125, EquipType = Equipment.EquipmentType.Weapon, ImagePath = "Weapons", IconPath = "WeaponIcons" },
                new Equipment { ID = 6, Name = "Steel Axe", Description = "Splits logs and bandits alike.", rarity = 300, attack = 17, abillityStrength = 2, cost = 150, EquipType = Equipment.EquipmentType.Weapon, ImagePath = "Weapons", IconPath = "WeaponIcons" },
                new Equipment { ID = 7, Name = "Knight's Sword", Description = "A well balanced blade from the capital.", rarity = 450, attack = 22, abillityStrength = 2, abillityAgility = 1, cost = 225, EquipType = Equipment.EquipmentType.Weapon, ImagePath = "Weapons", IconPath = "WeaponIcons" },
                new Equipment { ID = 8, Name = "Elven Longbow", Description = "Strung with silver thread, it never misses its mark.", rarity = 600, attack = 28, abillityPerception = 3, abillityAgility = 2, cost = 300, EquipType = Equipment.EquipmentType.Weapon, ImagePath = "Weapons", IconPath = "WeaponIcons" },
                new Equipment { ID = 9, Name = "Runed Warhammer", Description = "The runes glow when an enemy is near.", rarity = 800, attack = 35, abillityStrength = 4, abillityEndurance = 1, cost = 400, EquipType = Equipment.EquipmentType.Weapon, ImagePath = "Weapons", IconPath = "WeaponIcons" },
                new Equipment { ID = 10, Name = "Dragonfang Blade", Description = "Legendary. Carved from the tooth of the last dragon of Eleridan.", rarity = 950, attack = 50, abillityStrength = 5, abillityAgility = 3, cost = 750, EquipType = Equipment.EquipmentType.Weapon, ImagePath = "Weapons", IconPath = "WeaponIcons" },

                // Armour
                new Equipment { ID = 11, Name = "Padded Tunic", Description = "Quilted cloth that softens a blow.", rarity = 10, defence = 3, cost = 15, EquipType = Equipment.EquipmentType.Armor, ImagePath = "Armour", IconPath = "ArmourIcons" },
                new Equipment { ID = 12, Name = "Leather Jerkin", Description = "Worn but sturdy.", rarity = 60, defence = 5, cost = 30, EquipType = Equipment.EquipmentType.Armor, ImagePath = "Armour", IconPath = "ArmourIcons" },
                new Equipment { ID = 13, Name = "Studded Leather", Description = "Leather with iron rivets, the guild's standard issue.", rarity = 100, defence = 8, cost = 50, EquipType = Equipment.EquipmentType.Armor, ImagePath = "Armour", IconPath = "ArmourIcons" },
                new Equipment { ID = 14, Name = "Chain Shirt", Description = "Rings of iron under a plain tunic.", rarity = 200, defence = 12, abillityEndurance = 1, cost = 100, EquipType = Equipment.EquipmentType.Armor, ImagePath = "Armour", IconPath = "ArmourIcons" },
                new Equipment { ID = 15, Name = "Scale Mail", Description = "Overlapping plates that turn a blade.", rarity = 280, defence = 15, abillityEndurance = 2, cost = 140, EquipType = Equipment.EquipmentType.Armor, ImagePath = "Armour", IconPath = "ArmourIcons" },
                new Equipment { ID = 16, Name = "Iron Breastplate", Description = "Heavy, but it has stopped many arrows.", rarity = 400, defence = 20, abillityEndurance = 2, cost = 200, EquipType = Equipment.EquipmentType.Armor, ImagePath = "Armour", IconPath = "ArmourIcons" },
                new Equipment { ID = 17, Name = "Steel Plate", Description = "Full plate from the guild forge.", rarity = 550, defence = 26, abillityEndurance = 3, cost = 275, EquipType = Equipment.EquipmentType.Armor, ImagePath = "Armour", IconPath = "ArmourIcons" },
                new Equipment { ID = 18, Name = "Mithril Chain", Description = "Light as silk and harder than steel.", rarity = 700, defence = 32, abillityAgility = 2, abillityEndurance = 2, cost = 350, EquipType = Equipment.EquipmentType.Armor, ImagePath = "Armour", IconPath = "ArmourIcons" },
                new Equipment { ID = 19, Name = "Paladin's Plate", Description = "Blessed armour of the holy orders.", rarity = 850, defence = 40, abillityEndurance = 4, abillityWillpower = 2, cost = 425, EquipType = Equipment.EquipmentType.Armor, ImagePath = "Armour", IconPath = "ArmourIcons" },
                new Equipment { ID = 20, Name = "Dragonscale Armour", Description = "Legendary. No flame or blade has ever pierced it.", rarity = 980, defence = 55, abillityEndurance = 5, abillityStrength = 2, cost = 800, EquipType = Equipment.EquipmentType.Armor, ImagePath = "Armour", IconPath = "ArmourIcons" },

                // Jewels and trinkets
                new Equipment { ID = 21, Name = "Copper Ring", Description = "A plain ring, it makes the wearer feel important.", rarity = 20, abillitySpeech = 1, cost = 10, EquipType = Equipment.EquipmentType.Misc, ImagePath = "Jewels", IconPath = "JewelIcons" },
                new Equipment { ID = 22, Name = "Lucky Charm", Description = "A rabbit's foot on a string.", rarity = 50, abillityPerception = 1, cost = 25, EquipType = Equipment.EquipmentType.Misc, ImagePath = "Jewels", IconPath = "JewelIcons" },
                new Equipment { ID = 23, Name = "Scholar's Spectacles", Description = "Everything is clearer through them.", rarity = 100, abillityIntelligence = 2, cost = 50, EquipType = Equipment.EquipmentType.Misc, ImagePath = "Jewels", IconPath = "JewelIcons" },
                new Equipment { ID = 24, Name = "Silver Ring", Description = "Polished silver, a sign of good standing.", rarity = 150, abillitySpeech = 2, cost = 75, EquipType = Equipment.EquipmentType.Misc, ImagePath = "Jewels", IconPath = "JewelIcons" },
                new Equipment { ID = 25, Name = "Amber Amulet", Description = "A warm stone that steadies the mind.", rarity = 220, abillityWillpower = 2, abillityEndurance = 1, cost = 110, EquipType = Equipment.EquipmentType.Misc, ImagePath = "Jewels", IconPath = "JewelIcons" },
                new Equipment { ID = 26, Name = "Ring of Strength", Description = "An iron band set with a garnet.", rarity = 260, abillityStrength = 3, cost = 130, EquipType = Equipment.EquipmentType.Misc, ImagePath = "Jewels", IconPath = "JewelIcons" },
                new Equipment { ID = 27, Name = "Sapphire Pendant", Description = "Favoured by the mages of the capital.", rarity = 350, abillityIntelligence = 3, abillityWillpower = 2, cost = 175, EquipType = Equipment.EquipmentType.Misc, ImagePath = "Jewels", IconPath = "JewelIcons" },
                new Equipment { ID = 28, Name = "Emerald Circlet", Description = "Sharpens the eyes and the tongue.", rarity = 500, abillityPerception = 3, abillitySpeech = 3, cost = 250, EquipType = Equipment.EquipmentType.Misc, ImagePath = "Jewels", IconPath = "JewelIcons" },
                new Equipment { ID = 29, Name = "Ruby Amulet", Description = "It beats like a second heart.", rarity = 650, abillityStrength = 3, abillityEndurance = 3, cost = 325, EquipType = Equipment.EquipmentType.Misc, ImagePath = "Jewels", IconPath = "JewelIcons" },
                new Equipment { ID = 30, Name = "Gold Signet", Description = "The seal of a merchant prince.", rarity = 780, abillitySpeech = 5, abillityIntelligence = 2, cost = 390, EquipType = Equipment.EquipmentType.Misc, ImagePath = "Jewels", IconPath = "JewelIcons" },
                new Equipment { ID = 31, Name = "Crown of the Guildmaster", Description = "Legendary. Worn by the founder of the first guild.", rarity = 920, abillityStrength = 3, abillityPerception = 3, abillityEndurance = 3, abillitySpeech = 3, abillityIntelligence = 3, abillityAgility = 3, abillitySpeed = 3, abillityWillpower = 3, cost = 700, EquipType = Equipment.EquipmentType.Misc, ImagePath = "Jewels", IconPath = "JewelIcons" },
                new Equipment { ID = 32, Name = "Star of Eleridan", Description = "Legendary. A fallen star set in white gold.", rarity = 1000, abillityIntelligence = 6, abillityWillpower = 6, cost = 900, EquipType = Equipment.EquipmentType.Misc, ImagePath = "Jewels", IconPath = "JewelIcons" }
            };
        }

        /// <summary>
        /// Replaces StaticData.ListOfObjectives with ten fixed objectives on every call; earlier
        /// references keep the old list.
        /// </summary>
        public static void setObjectiveList()
        {
            // IDs 1-10 sit at indexes 0-9. Each Description repeats its Quantity in words (Recruit
            // 3, Earn 1000 gold), so changing one needs the other changed too. A Gold reward's
            // RewardQuantity is the gold amount (250, 300, 500), while every chest reward has
            // RewardQuantity 1. Recruit, Gold, Food and Kills each appear twice, at a lower and a
            // higher Quantity; Chest and Renown appear once.
            StaticData.ListOfObjectives = new List<Objective>
            {
                new Objective { ID = 1, Name = "New faces", Description = "Recruit 3 apprentices", ObjectiveType = Objective.objectiveType.Recruit, Quantity = 3, RewardType = Objective.rewardType.BronzeTresureChest, RewardQuantity = 1 },
                new Objective { ID = 2, Name = "Coin counter", Description = "Earn 1000 gold", ObjectiveType = Objective.objectiveType.Gold, Quantity = 1000, RewardType = Objective.rewardType.Gold, RewardQuantity = 250 },
                new Objective { ID = 3, Name = "Full larder", Description = "Gather 300 food", ObjectiveType = Objective.objectiveType.Food, Quantity = 300, RewardType = Objective.rewardType.SilverTresureChest, RewardQuantity = 1 },
                new Objective { ID = 4, Name = "Treasure hunter", Description = "Open 2 chests", ObjectiveType = Objective.objectiveType.Chest, Quantity = 2, RewardType = Objective.rewardType.Gold, RewardQuantity = 300 },
                new Objective { ID = 5, Name = "Defender", Description = "Defeat 10 raiders", ObjectiveType = Objective.objectiveType.Kills, Quantity = 10, RewardType = Objective.rewardType.GoldTresureChest, RewardQuantity = 1 },
                new Objective { ID = 6, Name = "Making a name", Description = "Earn 2000 renown", ObjectiveType = Objective.objectiveType.Renown, Quantity = 2000, RewardType = Objective.rewardType.SilverTresureChest, RewardQuantity = 1 },
                new Objective { ID = 7, Name = "Big earner", Description = "Earn 5000 gold", ObjectiveType = Objective.objectiveType.Gold, Quantity = 5000, RewardType = Objective.rewardType.GoldTresureChest, RewardQuantity = 1 },
                new Objective { ID = 8, Name = "Strength in numbers", Description = "Recruit 10 apprentices", ObjectiveType = Objective.objectiveType.Recruit, Quantity = 10, RewardType = Objective.rewardType.PlatinumTresureChest, RewardQuantity = 1 },
                new Objective { ID = 9, Name = "Harvest festival", Description = "Gather 1000 food", ObjectiveType = Objective.objectiveType.Food, Quantity = 1000, RewardType = Objective.rewardType.Gold, RewardQuantity = 500 },
                new Objective { ID = 10, Name = "Raid breaker", Description = "Defeat 30 raiders", ObjectiveType = Objective.objectiveType.Kills, Quantity = 30, RewardType = Objective.rewardType.PlatinumTresureChest, RewardQuantity = 1 }
            };
        }

        /// <summary>
        /// Replaces StaticData.ListOfSpellses with sixteen fixed spells on every call. Spell is the
        /// alias for Spells.Spells given in the using list.
        /// </summary>
        public static void setSpellList()
        {
            // Four spells per school in ID order: Warrior 1-4, Mage 5-8, Sneak 9-12, Holy 13-16,
            // and only Holy has Heal spells. Every spell sets BuffAbilitys, attacks included.
            // energy runs from 15 to 40 and amount from 10 to 60. Each Discription names one
            // target or the whole group in step with targeting (Singel or AOE); Cleave "hits every
            // enemy" and is AOE, so a change to targeting needs its text changed too.
            StaticData.ListOfSpellses = new List<Spell>
            {
                // Warrior
                new Spell { ID = 1, Name = "Shield Bash", Discription = "Slam a shield into one enemy.", School = Spell.SpellSchool.Warrior, spellType = Spell.SpellType.Attack, targeting = Spell.Targeting.Singel, energy = 15, amount = 30, BuffAbilitys = Abilitys.Strength },
                new Spell { ID = 2, Name = "Cleave", Discription = "A wide swing that hits every enemy.", School = Spell.SpellSchool.Warrior, spellType = Spell.SpellType.Attack, targeting = Spell.Targeting.AOE, energy = 25, amount = 20, BuffAbilitys = Abilitys.Strength },
                new Spell { ID = 3, Name = "Battle Cry", Discription = "Raise the endurance of the whole party.", School = Spell.SpellSchool.Warrior, spellType = Spell.SpellType.Buff, targeting = Spell.Targeting.AOE, energy = 20, amount = 10, BuffAbilitys = Abilitys.Endurance },
                new Spell { ID = 4, Name = "War Stomp", Discription = "Shake the ground and slow every enemy.", School = Spell.SpellSchool.Warrior, spellType = Spell.SpellType.Debuff, targeting = Spell.Targeting.AOE, energy = 30, amount = 15, BuffAbilitys = Abilitys.Agility },

                // Mage
                new Spell { ID = 5, Name = "Fireball", Discription = "Hurl a ball of fire at one enemy.", School = Spell.SpellSchool.Mage, spellType = Spell.SpellType.Attack, targeting = Spell.Targeting.Singel, energy = 30, amount = 60, BuffAbilitys = Abilitys.Intelligence },
                new Spell { ID = 6, Name = "Frost Nova", Discription = "A ring of ice that hits every enemy.", School = Spell.SpellSchool.Mage, spellType = Spell.SpellType.Attack, targeting = Spell.Targeting.AOE, energy = 40, amount = 35, BuffAbilitys = Abilitys.Intelligence },
                new Spell { ID = 7, Name = "Arcane Shield", Discription = "Wrap an ally in a shield of force.", School = Spell.SpellSchool.Mage, spellType = Spell.SpellType.Buff, targeting = Spell.Targeting.Singel, energy = 20, amount = 25, BuffAbilitys = Abilitys.Willpower },
                new Spell { ID = 8, Name = "Enfeeble", Discription = "Drain the strength of one enemy.", School = Spell.SpellSchool.Mage, spellType = Spell.SpellType.Debuff, targeting = Spell.Targeting.Singel, energy = 15, amount = 20, BuffAbilitys = Abilitys.Strength },

                // Sneak
                new Spell { ID = 9, Name = "Backstab", Discription = "Strike one enemy where it hurts most.", School = Spell.SpellSchool.Sneak, spellType = Spell.SpellType.Attack, targeting = Spell.Targeting.Singel, energy = 20, amount = 50, BuffAbilitys = Abilitys.Agility },
                new Spell { ID = 10, Name = "Poison Blade", Discription = "Weaken one enemy with poison.", School = Spell.SpellSchool.Sneak, spellType = Spell.SpellType.Debuff, targeting = Spell.Targeting.Singel, energy = 15, amount = 25, BuffAbilitys = Abilitys.Endurance },
                new Spell { ID = 11, Name = "Smoke Bomb", Discription = "Blind every enemy for a moment.", School = Spell.SpellSchool.Sneak, spellType = Spell.SpellType.Debuff, targeting = Spell.Targeting.AOE, energy = 25, amount = 20, BuffAbilitys = Abilitys.Perception },
                new Spell { ID = 12, Name = "Shadow Step", Discription = "Move like a shadow, faster than the eye.", School = Spell.SpellSchool.Sneak, spellType = Spell.SpellType.Buff, targeting = Spell.Targeting.Singel, energy = 15, amount = 20, BuffAbilitys = Abilitys.Speed },

                // Holy
                new Spell { ID = 13, Name = "Heal", Discription = "Mend the wounds of one ally.", School = Spell.SpellSchool.Holy, spellType = Spell.SpellType.Heal, targeting = Spell.Targeting.Singel, energy = 20, amount = 30, BuffAbilitys = Abilitys.Willpower },
                new Spell { ID = 14, Name = "Prayer of Healing", Discription = "Mend the wounds of the whole party.", School = Spell.SpellSchool.Holy, spellType = Spell.SpellType.Heal, targeting = Spell.Targeting.AOE, energy = 40, amount = 20, BuffAbilitys = Abilitys.Willpower },
                new Spell { ID = 15, Name = "Smite", Discription = "Call down holy light on one enemy.", School = Spell.SpellSchool.Holy, spellType = Spell.SpellType.Attack, targeting = Spell.Targeting.Singel, energy = 25, amount = 40, BuffAbilitys = Abilitys.Willpower },
                new Spell { ID = 16, Name = "Blessing", Discription = "Bless the party with the strength to endure.", School = Spell.SpellSchool.Holy, spellType = Spell.SpellType.Buff, targeting = Spell.Targeting.AOE, energy = 20, amount = 15, BuffAbilitys = Abilitys.Endurance }
            };
        }

        /// <summary>
        /// Replaces StaticData.ListOfExploringEvents with twelve fixed events on every call;
        /// earlier references keep the old list.
        /// </summary>
        public static void setExploreList()
        {
            // Three blocks of four by reward: IDs 1-4 give Gold, 5-8 Item and 9-12 Damage. Within
            // a block the four RelatedAbilitys all differ. Only Perception, Speech, Strength,
            // Intelligence and Agility appear, so no other ability is tied to an event here.
            StaticData.ListOfExploringEvents = new List<ExploringEvents>
            {
                new ExploringEvents { ID = 1, description = "Found a purse of coins by the road side.", RelatedAbilitys = Abilitys.Perception, EventReward = EventReward.Gold },
                new ExploringEvents { ID = 2, description = "Talked a travelling merchant into a good deal.", RelatedAbilitys = Abilitys.Speech, EventReward = EventReward.Gold },
                new ExploringEvents { ID = 3, description = "Helped a farmer lift his cart out of the mud and was paid for it.", RelatedAbilitys = Abilitys.Strength, EventReward = EventReward.Gold },
                new ExploringEvents { ID = 4, description = "Won a game of riddles at a village inn.", RelatedAbilitys = Abilitys.Intelligence, EventReward = EventReward.Gold },
                new ExploringEvents { ID = 5, description = "Spotted an old chest hidden in the reeds.", RelatedAbilitys = Abilitys.Perception, EventReward = EventReward.Item },
                new ExploringEvents { ID = 6, description = "Climbed a ruined tower and found a forgotten armoury.", RelatedAbilitys = Abilitys.Agility, EventReward = EventReward.Item },
                new ExploringEvents { ID = 7, description = "Read an old map and found where a bandit hid his loot.", RelatedAbilitys = Abilitys.Intelligence, EventReward = EventReward.Item },
                new ExploringEvents { ID = 8, description = "Forced open a rusted gate to a sealed crypt.", RelatedAbilitys = Abilitys.Strength, EventReward = EventReward.Item },
                new ExploringEvents { ID = 9, description = "Was ambushed by wolves in the forest.", RelatedAbilitys = Abilitys.Strength, EventReward = EventReward.Damage },
                new ExploringEvents { ID = 10, description = "Missed a loose stone and fell down a ravine.", RelatedAbilitys = Abilitys.Perception, EventReward = EventReward.Damage },
                new ExploringEvents { ID = 11, description = "Picked a fight with the wrong crowd at a tavern.", RelatedAbilitys = Abilitys.Speech, EventReward = EventReward.Damage },
                new ExploringEvents { ID = 12, description = "Slipped while crossing a river and was swept away.", RelatedAbilitys = Abilitys.Agility, EventReward = EventReward.Damage }
            };
        }
    }
}
