using System;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using Assets.SimpleAndroidNotifications;
using Assets.UILogic.RaidSpells;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.GameLogic.Raid
{
    /// <summary>
    /// Schedules raids from the saved NextRaid time and spawns the enemies. Shows the danger UI
    /// while any Enemy-tagged object exists and pays gold when the wave is gone.
    /// </summary>
    public class Raid : MonoBehaviour
    {
        public Manager Manager;
        public bool isInRaid = false;
        //the objects for the danger object and enemys
        public GameObject DangerGameObject = null;
        public GameObject[] EnemyGameObjects;
        //the raid timer texts
        public Text RaidTimerText;
        public DateTime raidTime;

        //ratio of the number of characters compared to the number of raiders from all all attackers, higher this value lower the attackers amount
        public float charToAttackersRatio = 1.5f;

        //the ui base game object
        public GameObject UiBaseGameObject;
        //is the guild being raided atm
        public bool isRaiding = false;
        //debug raid
        public bool DEBUGRAID = false;
        //objects to be removed while the guild is being raided
        public GameObject[] ItemsToHide;

        public AudioClip raidTune;

        /// <summary>
        /// starts the raid, so the timer works and all that jazz
        /// </summary>
        public void RaidStart()
        {
            raidTime = SaveManager.GameSave.NextRaid;
            if (raidTime.Subtract(DateTime.Now).Ticks <= 0) //if the raid is passed due
            {
                raid(); //just attack them
            }
            else
            {
                // Invoke finds the method by name, so renaming raid silently stops scheduled
                // raids. The delay is taken from local time.
                Invoke("raid", (float)raidTime.Subtract(DateTime.Now).TotalSeconds); //invoke the raid to start after this amount of time
            }
        }

        /// <summary>
        /// check if the raid is being raided atm and runs the raid enumerator if it is not in progress atm, and then loops till the raid is compleated
        /// </summary>
        public void FixedUpdate()
        {
            //has to be mission 6 or above to have the raid system unlocked
            if (SaveManager.GameSave.CurrentMission >= 6)
            {
                // ItemsToHide needs at least two entries; entry 1 shows whenever no enemy is
                // present and hides below mission 6.
                if (!GameObject.FindGameObjectWithTag("Enemy"))
                {
                    ItemsToHide[1].SetActive(true);
                }
            

            //set up danger gameobject if needed to setup and runs one time then again once the raid is compleated, just to check
            if (GameObject.FindGameObjectWithTag("Enemy") && DangerGameObject == null)
            {
                //instantiate the danger object, setup some stuff it will be destroyed once the wave is compleated
                DangerGameObject = Instantiate((GameObject)Resources.Load("Danger"), UiBaseGameObject.transform);
                // Zero offsets make the overlay match its anchors inside the UI base.
                DangerGameObject.GetComponent<RectTransform>().offsetMax = new Vector2();
                DangerGameObject.GetComponent<RectTransform>().offsetMin = new Vector2();
                DangerGameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                DangerGameObject.GetComponentInChildren<RaidSpellManager>().Manager = Manager;
                // Raid spells are cast through the danger object's own RaidSpellManager.
                Manager.SpellManager = DangerGameObject.GetComponentInChildren<RaidSpellManager>();
                DangerGameObject.SetActive(true);
                // Production rooms read isInRaid to hold back their collection boxes during a
                // wave.
                isInRaid = true;
            }
            else if (isInRaid == true && !GameObject.FindGameObjectWithTag("Enemy"))
            {
                //clean up danger object once wave has been killed
                DangerGameObject.SetActive(false);
                    isInRaid = false;
                    // 25 gold per guild level, capped at level 20: level 8 gives 200, level 30
                    // gives 500.
                    Manager.PopUpNotification.open("Raid Reward", "Gold: " + Mathf.Min(SaveManager.GameSave.GuildLevel, 20)*25);
                    Manager.Gold += Mathf.Min(SaveManager.GameSave.GuildLevel, 20) * 25;
                Destroy(DangerGameObject);
                // Clearing the field lets the next wave create a fresh danger object.
                DangerGameObject = null;
                    foreach (GameObject item in ItemsToHide)
                    {
                        item.SetActive(true);
                    }
            }
            //set the visual counter for the next raid
            var t = raidTime.Subtract(DateTime.Now);
            // Parts are not zero padded: 2h 5m 9s shows as 2H:5M:9S.
            RaidTimerText.text = "Next Raid : \n " + t.Hours + "H:" + t.Minutes + "M:" + t.Seconds + "S";
            //used in testing remove the element that is set to true in this instance to fire the raid straight away(DEBUGRAID=true)
            if (DEBUGRAID)
            {
                // Cleared before calling raid so one debug raid fires per toggle.
                DEBUGRAID = false;
                raid();
            }
            }
            else
            {
                ItemsToHide[1].SetActive(false);
            }
        }
        /// <summary>
        /// Runs the Raid enumerator
        /// </summary>
        public void raid()
        {
            //has to be mission 6 or above to have the raid system unlocked
            if (SaveManager.GameSave.CurrentMission >= 6)
            {
                int _levelTotal = 0;
                foreach (charecterData c in SaveManager.GameSave.Charecters)
                {
                    _levelTotal += c.level;
                }
                // Dividing by count plus one means an empty roster gives 0 instead of a divide by
                // zero. Three characters with total level 20 give 20 / 4 = 5, using integer
                // division.
                int _avgeLevel = _levelTotal / (SaveManager.GameSave.Charecters.Count + 1);
                // Enemies = (characters + 1) / ratio + 5, rounded and capped at 20. With 3
                // characters at 1.5 that is 4 / 1.5 + 5 = 7.67, so 8. The popup below repeats this
                // formula, so keep both in step.
                for (int j = 0; j < Mathf.RoundToInt(Mathf.Min((SaveManager.GameSave.Charecters.Count + 1) / charToAttackersRatio + 5, 20)); j++)
                {
                    // Needs at least 25 Dirt-tagged objects; integer Random.Range excludes the
                    // max, so index 0 to 24 and offsets 0 to 4.
                    GameObject g = Instantiate(EnemyGameObjects[Random.Range(0, EnemyGameObjects.Length)], GameObject.FindGameObjectsWithTag("Dirt")[Random.Range(0, 25)].transform);
                    //height and width of the dirt
                    g.GetComponent<RectTransform>().localPosition = new Vector3(Random.Range(0, 5), Random.Range(0, 5), 0);
                    GameObject[] _rooms = GameObject.FindGameObjectsWithTag("Room");
                    Enemy.Enemy _enemy = g.GetComponent<Enemy.Enemy>();
                    // Needs at least one Room-tagged object.
                    _enemy.AssignedTo = _rooms[Random.Range(0, _rooms.Length)];
                    _enemy.ID = j;
                    // Stats grow 10% per average level, truncated: average level 5 turns 100
                    // health into 150.
                    _enemy.health += (int)(_enemy.health * (_avgeLevel / 10.0f));
                    _enemy._startHealth += (int)(_enemy._startHealth * (_avgeLevel / 10.0f));
                    _enemy.attack += (int)(_enemy.attack * (_avgeLevel / 10.0f));
                    //set the tag so the update loop will detect it
                    g.tag = "Enemy";
                }

                // Flag 12 is set first so this raid help opens only once.
                if (!SaveManager.GameSave.TutorialBools[12])
                {
                    SaveManager.GameSave.TutorialBools[12] = true;
                    Manager.HelpMenu.openHelp(
                        "You guild is being raided, your apprentices will fight if the enemy make it into one of there rooms. You can use the spells at the bottom of the screen to fight them of to! Tap a spell and then tap where you want to cast it!");

                }
                foreach (GameObject item in ItemsToHide)
                {
                    item.SetActive(false);
                }
                //popup notification to inform the player his guild is beening raided
                Manager.PopUpNotification.open("Raid!", Mathf.RoundToInt(Mathf.Min((SaveManager.GameSave.Charecters.Count + 1) / charToAttackersRatio + 5, 20)) + " incoming enemy");
                //try setup of new notifications
                SaveManager.GameSave.NextRaid = DateTime.Now.Add(new TimeSpan(6, 0, 0)); //set the next raid time
                // Branches by hour. Before 2:00 both messages go out today at 8 and 18. From 2 to
                // 11, today at 18 and tomorrow at 8. From 13, both tomorrow. At 12, fixed 6 and 14
                // hour delays. Minute and second are kept from now, and any exception is ignored.
                try
                {
                    //cut in the middle of the day
                    if (DateTime.Now.Hour + 6 < 8)
                    {
                        NotificationManager.Send(
                            new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 8,
                                DateTime.Now.Minute, DateTime.Now.Second).Subtract(DateTime.Now),
                            "Raid", "Your guild is being raided!", new Color(1, 1, 1),
                            2, NotificationIcon.Event);
                        NotificationManager.Send(
                            new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 18,
                                DateTime.Now.Minute, DateTime.Now.Second).Subtract(DateTime.Now),
                            "Objectives ", "Your guild needs you, your so close to compleating an objective", new Color(1, 1, 1),
                            3, NotificationIcon.Event);
                    }
                    else if (DateTime.Now.Hour + 6 < 18)//cut in the begining of the night and end of the nightyou
                    {
                        NotificationManager.Send(
                            new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 18,
                                DateTime.Now.Minute, DateTime.Now.Second).Subtract(DateTime.Now),
                            "Raid", "Your guild is being raided!", new Color(1, 1, 1),
                            2, NotificationIcon.Event);
                        NotificationManager.Send(
                            DateTime.Today.AddDays(1).Add(new TimeSpan(8,
                                DateTime.Now.Minute, DateTime.Now.Second)).Subtract(DateTime.Now),
                            "Objectives ", "Your guild needs you, your so close to compleating an objective", new Color(1, 1, 1),
                            3, NotificationIcon.Event);
                    }
                    else if (DateTime.Now.Hour + 6 > 18)//cut after day but before midnight
                    {
                        NotificationManager.Send(
                            DateTime.Today.AddDays(1).Add(new TimeSpan(8,
                                DateTime.Now.Minute, DateTime.Now.Second)).Subtract(DateTime.Now),
                            "Raid", "Your guild is being raided!", new Color(1, 1, 1),
                            2, NotificationIcon.Event);
                        NotificationManager.Send(
                            DateTime.Today.AddDays(1).Add(new TimeSpan(18,
                                DateTime.Now.Minute, DateTime.Now.Second)).Subtract(DateTime.Now),
                            "Objectives ", "Your guild needs you, your so close to compleating an objective", new Color(1, 1, 1),
                            3, NotificationIcon.Event);
                    }
                    else
                    {
                        NotificationManager.Send(
                            new TimeSpan(6, 0, 0),
                            "Raid", "Your guild is being raided!", new Color(1, 1, 1),
                            2, NotificationIcon.Event);
                        NotificationManager.Send(
                           new TimeSpan(14, 0, 0),
                           "Objectives ", "Your guild needs you, your so close to compleating an objective", new Color(1, 1, 1),
                           3, NotificationIcon.Event);
                    }
                }
                catch (Exception e)
                {
                    
                    
                }
                //sets all the daily notifications for the next week
                try
                {
                    // Among the next seven days exactly one is a Saturday, so one check below
                    // always replaces this default with a midnight date.
                    DateTime date = DateTime.Now.Add(new TimeSpan(7, 0, 0, 0));//the notifications default to next week
                    //if next week happens to land on the weekend we need to add notifications on this week
                    if (DateTime.Today.AddDays(1).DayOfWeek == DayOfWeek.Saturday)
                    {
                        date = DateTime.Today.AddDays(1);
                    }
                    if (DateTime.Today.AddDays(2).DayOfWeek == DayOfWeek.Saturday)
                    {
                        date = DateTime.Today.AddDays(2);
                    }
                    if (DateTime.Today.AddDays(3).DayOfWeek == DayOfWeek.Saturday)
                    {
                        date = DateTime.Today.AddDays(3);
                    }
                    if (DateTime.Today.AddDays(4).DayOfWeek == DayOfWeek.Saturday)
                    {
                        date = DateTime.Today.AddDays(4);
                    }
                    if (DateTime.Today.AddDays(5).DayOfWeek == DayOfWeek.Saturday)
                    {
                        date = DateTime.Today.AddDays(5);
                    }
                    if (DateTime.Today.AddDays(6).DayOfWeek == DayOfWeek.Saturday)
                    {
                        date = DateTime.Today.AddDays(6);
                    }
                    if (DateTime.Today.AddDays(7).DayOfWeek == DayOfWeek.Saturday)
                    {
                        date = DateTime.Today.AddDays(7);
                    }
                    // date is midnight, so these fire at 18:00:00 and 10:00:00 on that Saturday.
                    NotificationManager.Send(
                                    new DateTime(date.Year, date.Month, date.Day, 18,
                                        date.Minute, date.Second).Subtract(DateTime.Now),
                                   "Objectives ", "Your guild needs you, your so close to compleating an objective", new Color(1, 1, 1),
                                   7, NotificationIcon.Event);
                    NotificationManager.Send(
                                    new DateTime(date.Year, date.Month, date.Day, 10,
                                        date.Minute, date.Second).Subtract(DateTime.Now),
                                   "Objectives ", "Your guild needs you, your so close to compleating an objective", new Color(1, 1, 1),
                                   8, NotificationIcon.Event);
                }
                catch
                {
                }
                //restarts the raid
                RaidStart();
            }
        }
    }
}
