/*
 * Drives the character details panel. openCharacterDetails fills the stat, equipment and spell
 * views for one character and stores it as Character1, which every button handler then acts on.
 * FixedUpdate rebuilds the explore, return and collect button states and the status text on each
 * physics step from Character1's flags and timestamps. Sending out, recalling and collecting move
 * the character's charecterData record between the save's Charecters, CharectersExploring and
 * CharectersOnQuests lists. eventHappened simulates exploring in ten-minute steps against the
 * CharectersExploring entry, and Heal spends a potion and writes the new health back to whichever
 * list holds the character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using Assets.UILogic.Reward;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.UILogic.Base
{
    /// <summary>
    /// FixedUpdate and the button handlers read Character1 without a null check, so they rely on
    /// openCharacterDetails having run at least once.
    /// </summary>
    public class CharacterDetailsHandle : MonoBehaviour
    {
        public Slider HealthSlider;
        public Text NameText;
        public Text RankText;
        public Text LevelText;
        public Text StrengthText;
        public Text PerceptionText;
        public Text EnduranceText;
        public Text SpeechText;
        public Text IntelligenceText;
        public Text SpeedText;
        public Text WillpowerText;
        public Text AgillityText;
        /// <summary>
        /// Fallback icons for equipment slots whose item ID is 0, which openCharacterDetails treats
        /// as an empty slot.
        /// </summary>
        public Sprite WeaponImage;
        public Sprite ArmoreImage;
        public Sprite MiscImage;
        /// <summary>
        /// The character whose details are on screen. It is set inside openCharacterDetails and
        /// read by FixedUpdate and by every button handler.
        /// </summary>
        public Character Character1;
        public Image weapon;
        public Image Armor;
        public Image Misc;
        public Image blank;
        public EquipmentOptionsLoader loader;
        public GameObject loaderObject;
        public GameObject ExploreButtonGameObject;
        public GameObject ReturnButtoneGameObject;
        public GameObject collectButtoneGameObject;
        /// <summary>
        /// Revive button, shown whenever health is below maxHealth.
        /// </summary>
        public GameObject ReviveGameObject;
        public Manager Manager;
        public Text exploringText;
        public Text PotionText;
        public ExplorePannel ExplorePannel;
        public RewardsHandle RewardHandle;
        public GameObject SpellsPannelGameObject;
        public SpellControler SpellControler;

        public void FixedUpdate()
        {            
            // Buttons and status text are only updated in the MainGame scene type. In other scenes
            // the buttons keep whatever openCharacterDetails set.
            if (Manager.SceenType == SceenType.MainGame)
            {
                if (Character1.isExploring)
                {
                    if (Character1.isReturning)
                    {
                        var totalExploringTime = Character1.ExploreReturnDateTime.Subtract(Character1.ExploreStartDateTime);
                        // The return trip lasts half the time spent exploring, capped at
                        // 900000000000 ticks (25 hours). For example, 6 hours out gives a 3 hour
                        // trip back.
                        if (totalExploringTime.Ticks/2 > 900000000000)
                        {
                            totalExploringTime = new TimeSpan(900000000000);
                        }
                        else
                        {
                            totalExploringTime = new TimeSpan(totalExploringTime.Ticks/2);
                        }
                       
                        // This is the time already spent returning: after 1 hour of a 3 hour trip,
                        // timeLeft is 2 hours. Once timeLeft reaches zero or less, only the
                        // Collect button is offered.
                        var returningTime = DateTime.Now.Subtract(Character1.ExploreReturnDateTime);
                        var timeLeft = totalExploringTime.Subtract(returningTime);
                        if (timeLeft.Ticks > 0)
                        {
                            exploringText.text = "returning in : h" + timeLeft.Hours + " m" + timeLeft.Minutes + " s" +
                                                 timeLeft.Seconds;
                            // During the countdown, Explore calls sendToExplore, which cancels the
                            // return for a returning character. The button is hidden for questing
                            // characters.
                            if (!Character1.isQuesting)
                            {
                                ExploreButtonGameObject.SetActive(true);
                            }
                            else
                            {
                                ExploreButtonGameObject.SetActive(false);
                            }
                            ReturnButtoneGameObject.SetActive(false);
                            collectButtoneGameObject.SetActive(false);
                        }
                        else
                        {
                            exploringText.text = "Ready to collect";
                            ExploreButtonGameObject.SetActive(false);
                            ReturnButtoneGameObject.SetActive(false);
                            collectButtoneGameObject.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        // The character is out exploring and has not been recalled, so only the
                        // Return button is offered.
                        collectButtoneGameObject.SetActive(false);
                        ExploreButtonGameObject.SetActive(false);
                        ReturnButtoneGameObject.SetActive(true);
                        exploringText.text = "Exploring...";
                    }
                }
                else
                {
                    exploringText.text = string.Empty;
                    collectButtoneGameObject.SetActive(false);
                    ExploreButtonGameObject.SetActive(true);
                    ReturnButtoneGameObject.SetActive(false);
                    // An idle character assigned to a training room shows a countdown of
                    // baseSkill*2400 minus the skill's exp, in seconds. Base skill 3 with 1000 exp
                    // gives 6200 s, shown as 1H:43M:20S.
                    if (Character1.AssignedTo != null && Character1.AssignedTo.GetComponent<ITrainingRoom>() != null)
                    {
                        var traningRoom = Character1.AssignedTo.GetComponent<ITrainingRoom>();
                        var timeLeft = new TimeSpan(0, 0, Character1.getBaseSkill(traningRoom.Ability)*2400 - Character1.getSkillExp(traningRoom.Ability));
                        exploringText.text = "Skill levels in " + timeLeft.Hours + "H:" + timeLeft.Minutes + "M:" + timeLeft.Seconds + "S";
                    }
                    else if (Character1.AssignedTo != null && Character1.AssignedTo.GetComponent<ISpellSchool>() != null)
                    {
                        var spellTraning = Character1.AssignedTo.GetComponent<ISpellSchool>();
                        // This is the seconds left until SpellExp for the school reaches
                        // UnlockNewSpellAmount. At or past that point, the spell is granted the
                        // next time openCharacterDetails runs.
                        var timeLeft = new TimeSpan(0, 0, (StaticData.UnlockNewSpellAmount - Character1.SpellExp[spellTraning.School]));

                        if (timeLeft.TotalSeconds > 0)
                        {
                            exploringText.text = "New skill in " + timeLeft.Hours + "H:" + timeLeft.Minutes + "M:" + timeLeft.Seconds + "S";
                        }
                        else
                        {
                            exploringText.text = "New skill ready";
                        }
                    }
                }
            }
            // The potion count refreshes on every step, in any scene type.
            PotionText.text = "X " + SaveManager.GameSave.HealthPotions;
        }

        /// <summary>
        /// Opens the panel, then runs eventHappened to apply pending exploring events. The health
        /// slider is set again because those events can lower Character1.health after
        /// openCharacterDetails already drew it.
        /// </summary>
        public void openCharacterDetailsAsExploring(Character character)
        {
            openCharacterDetails(character);
            eventHappened();
            float maxHelath = Character1.maxHealth;
            float health = Character1.health;

            HealthSlider.value = health / maxHelath;
        }

        /// <summary>
        /// Resets the other menus and fills every text from the parameter. It then makes that
        /// character the current Character1 before updating equipment icons, buttons and spell
        /// slots.
        /// </summary>
        public void openCharacterDetails(Character character)
        {
            SelectionUtility.clearMenus();
            SpellsPannelGameObject.SetActive(false);
            ExplorePannel.gameObject.SetActive(false);
            float maxHelath = character.maxHealth;
            float health = character.health;

            HealthSlider.value = health / maxHelath;
            NameText.text = character.Name;
            // Rank is used as an index into the save's RankStrings list.
            RankText.text = "Guild Rank:  " + SaveManager.GameSave.MetaData.RankStrings[character.Rank];
            LevelText.text = "Level: " + character.level;
            // Each ability shows getSkill. When that exceeds the base abillity value, the text
            // turns green and splits into base plus bonus, so base 5 with skill 7 shows "5 + 2:
            // Strength". Otherwise the colour goes back to white, which is needed because the same
            // Text is reused for every character.
            StrengthText.text = character.getSkill(Abilitys.Strength) + ": Strength";
            if (character.getSkill(Abilitys.Strength) > character.abillityStrength)
            {
                StrengthText.color = new Color(0.529f,1f, 0.552f);
                StrengthText.text = character.abillityStrength + " + " + (character.getSkill(Abilitys.Strength) - character.abillityStrength) + ": Strength";
            }
            else
            {
                StrengthText.color = new Color(1,1, 1);
            }
            PerceptionText.text = character.getSkill(Abilitys.Perception) + ": Perception";
            if (character.getSkill(Abilitys.Perception) > character.abillityPerception)
            {
                PerceptionText.color = new Color(0.529f, 1f, 0.552f);
                PerceptionText.text = character.abillityPerception + " + " + (character.getSkill(Abilitys.Perception) - character.abillityPerception) + ": Perception";
            }
            else
            {
                PerceptionText.color = new Color(1, 1, 1);
            }
            EnduranceText.text = character.getSkill(Abilitys.Endurance) + ": Endurance";
            if (character.getSkill(Abilitys.Endurance) > character.abillityEndurance)
            {
                EnduranceText.color = new Color(0.529f,1f, 0.552f);
                EnduranceText.text = character.abillityEndurance + " + " + (character.getSkill(Abilitys.Endurance) - character.abillityEndurance) + ": Endurance";
            }
            else
            {
                EnduranceText.color = new Color(1, 1, 1);
            }
            SpeechText.text = character.getSkill(Abilitys.Speech) + ": Speech";
            if (character.getSkill(Abilitys.Speech) > character.abillitySpeech)
            {
                SpeechText.color = new Color(0.529f, 1f, 0.552f);
                SpeechText.text = character.abillitySpeech + " + " + (character.getSkill(Abilitys.Speech) - character.abillitySpeech) + ": Speech";
            }
            else
            {
                SpeechText.color = new Color(1, 1, 1);
            }
            IntelligenceText.text = character.getSkill(Abilitys.Intelligence) + ": Intelligence";
            if (character.getSkill(Abilitys.Intelligence) > character.abillityIntelligence)
            {
                IntelligenceText.color = new Color(0.529f, 1f, 0.552f);
                IntelligenceText.text = character.abillityIntelligence + " + " + (character.getSkill(Abilitys.Intelligence) - character.abillityIntelligence) + ": Intelligence";
            }
            else
            {
                IntelligenceText.color = new Color(1, 1, 1);
            }
            SpeedText.text = character.getSkill(Abilitys.Speed) + ": Speed";
            if (character.getSkill(Abilitys.Speed) > character.abillitySpeed)
            {
                SpeedText.color = new Color(0.529f, 1f, 0.552f);
                SpeedText.text = character.abillitySpeed + " + " + (character.getSkill(Abilitys.Speed) - character.abillitySpeed) + ": Speed";
            }
            else
            {
                SpeedText.color = new Color(1, 1, 1);
            }
            WillpowerText.text = character.getSkill(Abilitys.Willpower) + ": Willpower";
            if (character.getSkill(Abilitys.Willpower) > character.abillityWillpower)
            {
                WillpowerText.color = new Color(0.529f, 1f, 0.552f);
                WillpowerText.text = character.abillityWillpower + " + " + (character.getSkill(Abilitys.Willpower) - character.abillityWillpower) + ": Willpower";
            }
            else
            {
                WillpowerText.color = new Color(1, 1, 1);
            }
            AgillityText.text = character.getSkill(Abilitys.Agility) + ": Agility";
            if (character.getSkill(Abilitys.Agility) > character.abillityAgility)
            {
                AgillityText.color = new Color(0.529f, 1f, 0.552f);
                AgillityText.text = character.abillityAgility + " + " + (character.getSkill(Abilitys.Agility) - character.abillityAgility) + ": Agility";
            }
            else
            {
                AgillityText.color = new Color(1, 1, 1);
            }
            // Assigned only after the stat texts, which read the parameter. The code below reads
            // both character and Character1.
            Character1 = character;
            try
            {
                // ID 0 marks an empty slot and shows the placeholder sprite. Otherwise the icon is
                // loaded from Resources at IconPath/ID.
                if(character.Weapons.ID != 0)
                weapon.sprite = Resources.Load<Sprite>(character.Weapons.IconPath + "/" + character.Weapons.ID);
                else weapon.sprite = WeaponImage; 
                if(character.Armor.ID != 0)
                Armor.sprite = Resources.Load<Sprite>(character.Armor.IconPath + "/" + character.Armor.ID);
                else Armor.sprite = ArmoreImage;
                if(character.MiscItem.ID != 0)
                Misc.sprite = Resources.Load<Sprite>(character.MiscItem.IconPath + "/" + character.MiscItem.ID);
                else Misc.sprite = MiscImage;
                if (character.health < character.maxHealth)
                {
                    ReviveGameObject.SetActive(true);
                }
                else
                {
                    ReviveGameObject.SetActive(false);
                }
                // The buttons are set to a default here, and FixedUpdate overrides them on the
                // next step from the exploring flags.
                ReturnButtoneGameObject.gameObject.SetActive(false);
                if (Manager.SceenType == SceenType.MainGame)
                {
                    ExploreButtonGameObject.gameObject.SetActive(true);
                }
                collectButtoneGameObject.gameObject.SetActive(false);
                // Slot 4 receives a granted spell when the other slots cannot take it. While slot
                // 4 is filled, the selection view opens and no further spell is granted.
                if (Character1.GetSpells()[4].ID != 0)
                {
                    SpellControler.OpenAsSelection();
                }
                else
                {
                    // Iterates over a snapshot of SpellExp so that entries can be reset to 0
                    // inside the loop.
                    foreach (var spellType in Character1.SpellExp.ToList())
                    {
                        if (spellType.Value >= StaticData.UnlockNewSpellAmount)
                        {
                            // Candidates are spells of this school whose ID the character does not
                            // already have. When none remain, the school is skipped and its exp is
                            // kept.
                            var newSpell =
                             StaticData.ListOfSpellses.FindAll(
                                 e =>
                                     !Character1.GetSpells().Any(x => x.ID == e.ID) &&
                                         e.School ==spellType.Key);
                            if (newSpell.Count == 0)
                                continue;

                            var newSpellId = newSpell[UnityEngine.Random.Range(0, newSpell.Count)].ID;
                            // If more than two of the character's spells have ID 0, the new spell
                            // goes into the first of slots 1 to 3 with ID 0, the school's exp
                            // resets to 0, and the display view opens. Otherwise the spell is
                            // placed in slot 4 and the selection view opens, leaving the exp
                            // unchanged.
                            if (Character1.GetSpells().FindAll(e => e.ID == 0).Count > 2)
                            {
                                var spellInFo = Character1.GetSpells();
                                for (int i = 1; i < 4; i++)
                                {
                                    if (spellInFo[i].ID == 0)
                                    {
                                        Character1.AddSpell(newSpellId, i);
                                        break;
                                    }
                                }
                                Character1.SpellExp[spellType.Key] = 0;
                                SpellControler.OpenAsDisplay();
                            }
                            else
                            {
                                Character1.AddSpell(newSpellId, 4);
                                SpellControler.OpenAsSelection();
                            }

                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Errors in the icon and spell steps are logged, and the panel is still shown.
                Debug.LogException(e);
            }
            gameObject.SetActive(true);


        }

        /// <summary>
        /// Each equip opener hides the spells panel and fills the shared loader with Character1's
        /// options for one equipment type.
        /// </summary>
        public void openWeaponEquip()
        {
            SpellsPannelGameObject.SetActive(false);
            loaderObject.SetActive(true);
            loader.BuildContent(Character1, Equipment.EquipmentType.Weapon);
        }

        public void openArmorEquip()
        {
            SpellsPannelGameObject.SetActive(false);
            loaderObject.SetActive(true);
            loader.BuildContent(Character1, Equipment.EquipmentType.Armor);
        }

        public void openMiscEquip()
        {
            SpellsPannelGameObject.SetActive(false);
            loaderObject.SetActive(true);
            loader.BuildContent(Character1, Equipment.EquipmentType.Misc);
        }

        public void sendToExplore()
        {
            SpellsPannelGameObject.SetActive(false);
            if (SaveManager.GameSave.CharectersExploring == null)
            {
                SaveManager.GameSave.CharectersExploring = new List<charecterData>();
            }
            // At most GuildLevel/5 + 1 characters can explore at once (integer division), so guild
            // level 12 allows 3. The check runs before the returning branch and counts every entry
            // in CharectersExploring, including this character if it is returning.
            if (SaveManager.GameSave.CharectersExploring.Count < (SaveManager.GameSave.GuildLevel / 5 + 1))
            {
                if (!Character1.isReturning)
                {
                    // Builds a save record and marks it exploring from now, with no events and no
                    // reward. The record moves from Charecters to CharectersExploring, and
                    // ExploreLastupdateDateTime is set so that eventHappened counts ten-minute
                    // steps from this moment.
                    var ex = Manager.characterToData(Character1);
                    ex.isExploring = true;
                    ex.ExploringStartTime = DateTime.Now;
                    ex.Events = new List<int>();
                    ex.RewardEarnedExploring = 0;
                    ex.ExploreLastupdateDateTime = DateTime.Now;
                    SaveManager.GameSave.CharectersExploring.Add(ex);
                    SaveManager.GameSave.Charecters.Remove(ex);
                    // The room is found by the GameObject name stored in assignedRoom. If that
                    // room exists, the character is removed from its assignment list.
                    var room = GameObject.Find(ex.assignedRoom);
                    if (room != null)
                    {
                        room.GetComponent<IRooms>().AssignedCharacter.Remove(Character1);
                    }
                    Character1.gameObject.SetActive(false);
                    // The visible character object is hidden, and the panel reopens on a Character
                    // rebuilt from the record. Reopening this way also runs eventHappened, which
                    // shows the departure text.
                    openCharacterDetailsAsExploring(Manager.DataToCharacter(ex));
                    // TutorialBools[11] makes this help message appear once per save.
                    if (!SaveManager.GameSave.TutorialBools[11])
                    {
                        SaveManager.GameSave.TutorialBools[11] = true;
                        Manager.HelpMenu.openHelp(
                            "Well done, your apprentice has started out on their adventure over time they will collect items and gold. To get them back tap on the menu icon and then the person icon.");
                    }

                }
                else
                {
                    // Pressing Explore on a returning character cancels the return on both the
                    // live character and its saved record, so exploring resumes.
                    Character1.isReturning = false;
                    SaveManager.GameSave.CharectersExploring.Find(e => e.ID == Character1.ID).isReturning = false;
                }
            }
            else
            {
                Manager.HelpMenu.openHelp("You can only send out 1 apprentice for evey 5 levels your guild gains \n Current limit: " + (SaveManager.GameSave.GuildLevel / 5 + 1));
            }
        }

        /// <summary>
        /// Marks the saved record as returning from now, and FixedUpdate then counts down the trip.
        /// The panel reopens through openCharacterDetails rather than the exploring variant, so no
        /// events are rolled here.
        /// </summary>
        public void returnFromExploring()
        {
            SpellsPannelGameObject.SetActive(false);
            SaveManager.GameSave.CharectersExploring.Find(e => e.ID == Character1.ID).ExploringReturnStartTime =
                    DateTime.Now;
            SaveManager.GameSave.CharectersExploring.Find(e => e.ID == Character1.ID).isReturning = true;
            openCharacterDetails(
                Manager.DataToCharacter(SaveManager.GameSave.CharectersExploring.Find(e => e.ID == Character1.ID)));
        }

        public void collectExploring()
        {
            SpellsPannelGameObject.SetActive(false);
            if (SaveManager.GameSave.Charecters == null)
            {
                SaveManager.GameSave.Charecters = new List<charecterData>();
            }
            // The record leaves the exploring or quest list and joins Charecters with exploring,
            // returning and room assignment cleared. Removal goes through Contains and Remove, so
            // it depends on how charecterData equality matches the stored entry.
            var ex = Manager.characterToData(Character1);
            ex.isExploring = false;
            ex.assignedRoom = string.Empty;
            ex.isReturning = false;
            if (SaveManager.GameSave.CharectersExploring.Contains(ex))
            {
                SaveManager.GameSave.CharectersExploring.Remove(ex);
            }
            else if (SaveManager.GameSave.CharectersOnQuests.Contains(ex))
            {
                SaveManager.GameSave.CharectersOnQuests.Remove(ex);
            }
            SaveManager.GameSave.Charecters.Add(ex);
            // A reward level above 0 opens a chest. Reward 250 gives level 2, which is passed to
            // ChestOpened as 200.
            if (ExploreRewardToLevel(ex.RewardEarnedExploring) > 0)
            {
               
                RewardHandle.ChestOpened(100, 100  * (ExploreRewardToLevel(ex.RewardEarnedExploring)), 1);
            }
           
            // The gold earned on the trip is paid out, then LoadCharecter receives the record and
            // the panel closes.
            Manager.Gold += ex.GoldEarnedExploring;
            Manager.LoadCharecter(ex);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Characters on a quest skip this entirely, leaving the explore panel as it was.
        /// </summary>
        public void eventHappened()
        {
            if (!Character1.isQuesting)
            {
                // Reseeds Unity's global random generator from the clock before rolling.
                UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
                ExplorePannel.gameObject.SetActive(true);
                ExplorePannel.eventText.text = "Just set out on my adventure! \n";
                // Events come in whole ten-minute steps since ExploreLastupdateDateTime, so 47
                // minutes gives 4 events.
                int pastTime =
                    (int) DateTime.Now.Subtract(SaveManager.GameSave.CharectersExploring
                        .Find(e => e.ID == Character1.ID)
                        .ExploreLastupdateDateTime).TotalMinutes;
                var numberOfEvents = pastTime/10;
                for (int i = 0; i < numberOfEvents; i++)
                {
                    // Once the character is returning or dead, the remaining steps roll nothing
                    // but are still consumed below.
                    if (!Character1.isReturning && !Character1.isDead)
                    {
                        Abilitys ability = Abilitys.Strength;
                        // Random.Range with ints excludes its upper bound, so this picks one of
                        // five abilities. Endurance, Speed and Willpower are never tested.
                        switch (UnityEngine.Random.Range(0, 5))
                        {
                            case 0:
                            {
                                ability = Abilitys.Strength;
                                break;
                            }
                            case 1:
                            {
                                ability = Abilitys.Perception;
                                break;
                            }
                            case 2:
                            {
                                ability = Abilitys.Speech;
                                break;
                            }
                            case 3:
                            {
                                ability = Abilitys.Intelligence;
                                break;
                            }
                            case 4:
                            {
                                ability = Abilitys.Agility;
                                break;
                            }
                        }

                        // A roll of 1 to 10 succeeds when it is below the skill. Skill 6 succeeds
                        // on 1 to 5, half the time; skill 11 or more always succeeds, and skill 1
                        // never does.
                        if (UnityEngine.Random.Range(1, 11) < Character1.getSkill(ability))
                        {
                            // A success draws a random non-damage event. A Gold event adds 10 to
                            // 34 gold, and any other kind adds 10 to 34 reward points.
                            var e = StaticData.ListOfExploringEvents.FindAll(
                                e1=>e1.EventReward != EventReward.Damage)[
                                    UnityEngine.Random.Range(0, StaticData.ListOfExploringEvents.FindAll(
                                        e1=>e1.EventReward != EventReward.Damage).Count)];
                            if (e.EventReward == EventReward.Gold)
                            {
                                SaveManager.GameSave.CharectersExploring.Find(e1 => e1.ID == Character1.ID)
                                    .GoldEarnedExploring += Random.Range(10, 35);
                            }
                            else
                            {
                                SaveManager.GameSave.CharectersExploring.Find(e1 => e1.ID == Character1.ID)
                                     .RewardEarnedExploring += Random.Range(10, 35);
                            }
                            SaveManager.GameSave.CharectersExploring.Find(e1 => e1.ID == Character1.ID).Events.Add(e.ID);                            
                        }
                        else
                        {
                            // A failure draws a damage event and removes 1 to 4 health from the
                            // record. The new health is copied to Character1, which is marked dead
                            // at 0 or below.
                            var e = StaticData.ListOfExploringEvents.FindAll(
                                e1 => e1.EventReward == EventReward.Damage)[
                                    UnityEngine.Random.Range(0, StaticData.ListOfExploringEvents.FindAll(
                                        e1 => e1.EventReward == EventReward.Damage).Count)];
                            SaveManager.GameSave.CharectersExploring.Find(e1 => e1.ID == Character1.ID)
                                .health -= Random.Range(1, 5);

                            Character1.health = SaveManager.GameSave.CharectersExploring.Find(e1 => e1.ID == Character1.ID).health;
                            if (Character1.health <= 0)
                            {
                                Character1.isDead = true;
                            }
                            // A failed event still has a one in four chance of adding 5 to 14
                            // reward points.
                            if (Random.Range(0, 4) == 3)
                            {
                                SaveManager.GameSave.CharectersExploring.Find(e1 => e1.ID == Character1.ID)
                                     .RewardEarnedExploring += Random.Range(5, 15);
                            }
                           
                            SaveManager.GameSave.CharectersExploring.Find(e1 => e1.ID == Character1.ID).Events.Add(e.ID);                            
                        }
                    }
                }
                // The timestamp advances by whole steps only, so after 47 minutes it moves 40, and
                // the 7 minutes left over count toward the next call.
                SaveManager.GameSave.CharectersExploring.Find(e => e.ID == Character1.ID).ExploreLastupdateDateTime +=
                    TimeSpan.FromMinutes(numberOfEvents * 10);

                // Every event recorded since departure is listed again on each call, and each line
                // grows the scroll content by 5 units.
                foreach (var Event in SaveManager.GameSave.CharectersExploring.Find(e => e.ID == Character1.ID).Events)
                {
                    ExplorePannel.eventText.text += StaticData.ListOfExploringEvents.First(e => e.ID == Event).description + "\n";
                    ExplorePannel.ContenTransform.sizeDelta = new Vector2(ExplorePannel.ContenTransform.sizeDelta.x,
                                ExplorePannel.ContenTransform.sizeDelta.y +5);
                }
                if (Character1.isDead)
                {
                    // This passed-out notice is added after the event list whenever Character1 is
                    // dead, whether the death happened now or earlier.
                    ExplorePannel.eventText.text += Character1.name + " has passed out and will need to return or used a health potion \n";
                    ExplorePannel.ContenTransform.sizeDelta = new Vector2(ExplorePannel.ContenTransform.sizeDelta.x,
                               ExplorePannel.ContenTransform.sizeDelta.y + 5);
                }
                // Gold and reward level are read from the saved record, so they include earnings
                // from earlier calls.
                ExplorePannel.GoldText.text = SaveManager.GameSave.CharectersExploring.Find(e => e.ID == Character1.ID).GoldEarnedExploring.ToString();
                ExplorePannel.RewardText.text = "reward level : " + ExploreRewardToLevel(SaveManager.GameSave.CharectersExploring.Find(e => e.ID == Character1.ID).RewardEarnedExploring);
            }
        }

        /// <summary>
        /// Turns reward points into a level from 0 to 4: the floor of points/100, capped at 4. For
        /// example, 250 gives 2 and 730 gives 4.
        /// </summary>
        public static int ExploreRewardToLevel(int reward)
        {
            return (int) Mathf.Min(4, Mathf.Floor(reward/100f));
        }

        /// <summary>
        /// Only acts when at least one potion is left. Otherwise it shows where to get more.
        /// </summary>
        public void Heal()
        {
            if (SaveManager.GameSave.HealthPotions > 0)
            {
                // A potion heals 30, capped at maxHealth, and clears isDead whatever the resulting
                // health is.
                Character1.health = Character1.health + 30;
                Character1.health = Mathf.Min(Character1.health, Character1.maxHealth);
                Character1.isDead = false;
                // Health is written to the save list that holds the character. The exploring path
                // reopens through openCharacterDetailsAsExploring, which also applies any
                // ten-minute event steps that have passed.
                if (Character1.isExploring)
                {
                    SaveManager.GameSave.CharectersExploring.Find(e => e.ID == Character1.ID).health =
                        Character1.health;
                    openCharacterDetailsAsExploring(Character1);
                }
                else
                {
                    SaveManager.GameSave.Charecters.Find(e => e.ID == Character1.ID).health = Character1.health;
                    openCharacterDetails(Character1);
                }
                // The potion is deducted only after the panel has been redrawn.
                SaveManager.GameSave.HealthPotions--;
                if (Character1.health < Character1.maxHealth)
                {
                    ReviveGameObject.SetActive(true);
                }
                else
                {
                    ReviveGameObject.SetActive(false);
                }
            }
            else
            {
                Manager.HelpMenu.openHelp("Out of health potions. \n \n Earn more by building a potion shop or buy more from the warehouse menu. The warehouse menu can be accessed by taping on the treasure chest icon in the menu.");
            }
            // Refreshes the count straight away rather than waiting for the next FixedUpdate.
            PotionText.text = "X " + SaveManager.GameSave.HealthPotions;
        }
    }
}
