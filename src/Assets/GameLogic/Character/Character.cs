/*
 * Drives one party character in a Unity scene. A coroutine started from Start walks it from
 * waypoint to waypoint across a grid of tile objects named "row,col", sets its walk animation,
 * drifts it around its tile when idle and turns combat on or off from the enemies in its assigned
 * room. Stats add base ability values to bonuses from three equipment slots. The experience
 * methods set pending flags and show a level-up indicator, and click applies every pending level
 * and ability gain. SwapEquipment trades items with the save's warehouse list, and most changes
 * end in updateSave or Manager.saveCharecter, which write the character back into the shared save
 * data.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.Enemy;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Spells;
using Assets.GameLogic.Webservices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace Assets.GameLogic.Character
{
    /// <summary>
    /// When Start runs, the object must be parented under a tile whose name is "row,col". Manager,
    /// the three equipment slots and the UI references must be assigned before the coroutine and
    /// the stat methods read them.
    /// </summary>
    public class Character : MonoBehaviour
    {
        public string Name;
        public string ID;
        public string ImagePath;
        public int Rank;
        public int baseCharcter;

        /// <summary>
        /// Destination tile. Pathing steers toward its position, and its IRooms component and Enemy
        /// children decide when combat starts and ends.
        /// </summary>
        public GameObject AssignedTo;
        /// <summary>
        /// Current waypoint, a child named "PathPointCenter &lt;tile name&gt;" of some tile.
        /// Animate walks toward it and replaces it when the character arrives.
        /// </summary>
        public GameObject MoveTo;
        /// <summary>
        /// Waypoint the character counts as standing on. The name of its parent tile supplies the
        /// row and column used for neighbour lookups.
        /// </summary>
        public GameObject CurrentSpace;
        /// <summary>
        /// While true, Animate advances toward MoveTo. Animate clears it once the character reaches
        /// a waypoint on the assigned tile.
        /// </summary>
        public bool isMoveing = false;
        public bool Wandering = false;

        public bool InCombat = false;
        public bool InQuestCombat = false;
        /// <summary>
        /// Ensures a combat standing spot is rolled only once per combat. It is reset on every
        /// frame in which neither combat flag is set.
        /// </summary>
        private bool CombatPositionSet;

        public int health = 100;
        public bool isDead = false;

        public Manager Manager;
        public Equipment Weapons;
        public Equipment Armor;
        public Equipment MiscItem;
        public GameObject WeaponGameObject;
        public GameObject ArmorGameObject;
        public GameObject HairGameObject;
        public GameObject BaseWeaponGameObject;
        public GameObject BaseArmorGameObject;
        public GameObject BaseHairGameObject;
        /// <summary>
        /// Spell ID per slot. A 0 turns into the built-in "Hit" attack in GetSpells.
        /// </summary>
        public int[] Spells;

        /// <summary>
        /// Level-up indicator. It is shown when a level, an ability or a spell school is ready, and
        /// hidden again by click or addSpellExp.
        /// </summary>
        public GameObject LevelupGameObject;
        public int level = 0;
        public int currentEXP = 0;

        public int abillityStrength = 1;
        public int abillityPerception = 1;
        public int abillityEndurance = 1;
        public int abillitySpeech = 1;
        public int abillityIntelligence = 1;
        public int abillitySpeed = 1;
        public int abillityWillpower = 1;
        public int abillityAgility = 1;

        public int abillityAgilityExp = 0;
        public int abillitySpeechExp = 0;
        public int abillityIntelligenceExp = 0;
        public int abillityStrengthExp = 0;
        public int abillityPerceptionExp = 0;

        /// <summary>
        /// Experience per spell school, with all four schools starting at 0. Any school reaching
        /// StaticData.UnlockNewSpellAmount shows the level-up indicator.
        /// </summary>
        public Dictionary<Assets.GameLogic.Spells.Spells.SpellSchool, int> SpellExp = new Dictionary<Assets.GameLogic.Spells.Spells.SpellSchool, int> { { Assets.GameLogic.Spells.Spells.SpellSchool.Holy, 0 }, { Assets.GameLogic.Spells.Spells.SpellSchool.Mage, 0 }, { Assets.GameLogic.Spells.Spells.SpellSchool.Sneak, 0 }, { Assets.GameLogic.Spells.Spells.SpellSchool.Warrior, 0 } };
        public int RankExp = 0;


        /// <summary>
        /// Grows by 10 per level: level 0 gives 100 and level 3 gives 130.
        /// </summary>
        public int maxHealth { get { return 100 + level * 10; } }
        public Animator anim;
        /// <summary>
        /// Position on the previous frame. Comparing it with the current position gives the walk
        /// direction and tells whether the character is standing still.
        /// </summary>
        private Vector3 lastplace;
        /// <summary>
        /// Point the character drifts toward while idle or in combat. It is re-rolled around MoveTo
        /// when reached or when combat begins.
        /// </summary>
        private Vector2 wanderVector2;

        public Slider HealthSlider;
        public GameObject Health;

        public DateTime ExploreStartDateTime;
        public DateTime ExploreReturnDateTime;
        public DateTime ExploreLastupdateDateTime;
        public bool isReturning;
        public bool isExploring;
        public bool isQuesting;
        public int GoldEarnedExploring;
        public List<int> Events = new List<int>();
        public int RewardEarnedExploring;
        /// <summary>
        /// Pending ability level-ups. addSkillExp sets them, and click consumes them by raising the
        /// ability and clearing its experience.
        /// </summary>
        public bool agilLvUp = false;
        public bool speechLvUp = false;
        public bool intelLvUp = false;
        public bool percLvUp = false;
        public bool strengthLvUp = false;

        /// <summary>
        /// Attack value is the equipped weapon's attack plus a flat 25.
        /// </summary>
        public int Attack()
        {
            return Weapons.attack + 25;
        }

        /// <summary>
        /// Never ends on its own: each pass waits one frame, then moves the character, sets the
        /// animation, updates parenting and waypoints, handles idle drift and combat placement, and
        /// checks whether to enter or leave combat. Unity stops it only when the coroutine is
        /// stopped or the object is destroyed.
        /// </summary>
        public IEnumerator Animate()
        {
            while (true)
            {
                yield return null;
                // Walk speed is 0.5 units per second in the main game and 0.9 in a quest, except
                // during quest combat. In any other scene type the character does not walk toward
                // MoveTo.
                if (isMoveing && Manager.SceenType == SceenType.MainGame)
                {
                    this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, MoveTo.transform.position, Time.deltaTime * .5f);
                }
                else if (isMoveing && Manager.SceenType == SceenType.Quest && !InQuestCombat)
                {
                    this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, MoveTo.transform.position, Time.deltaTime * .9f);
                }

                // walkDir is 1 when moving down and 4 when moving up. The horizontal checks run
                // afterwards, so moving left (3) or right (2) overrides the vertical value when
                // both change.
                if (lastplace.y > this.gameObject.transform.position.y)
                {
                    anim.SetInteger("walkDir", 1);
                }
                else if (lastplace.y < this.gameObject.transform.position.y)
                {
                    anim.SetInteger("walkDir", 4);
                }
                if (lastplace.x > this.gameObject.transform.position.x)
                {
                    anim.SetInteger("walkDir", 3);
                }
                else if (lastplace.x < this.gameObject.transform.position.x)
                {
                    anim.SetInteger("walkDir", 2);
                }
                // A character that did not move this frame gets 8 in combat, 6 in quest combat and
                // 0 otherwise.
                if (lastplace == this.gameObject.transform.position)
                {
                    if (InCombat)
                    {
                        anim.SetInteger("walkDir", 8);
                    }
                    else if (InQuestCombat)
                    {
                        anim.SetInteger("walkDir", 6);
                    }
                    else
                    {
                        anim.SetInteger("walkDir", 0);
                    }

                }

                // Switches CurrentSpace and the parent tile with a 0.4 margin whose side depends
                // on direction. For example, with a distance of 0.5 to CurrentSpace and 0.3 to
                // MoveTo, a character moving down stays (0.5 < 0.7). Otherwise it switches (0.5 is
                // not < -0.1). So a downward walker changes tile late and any other walker changes
                // early.
                if (lastplace.y > this.gameObject.transform.position.y)
                {
                    if (Vector2.Distance(new Vector2(CurrentSpace.transform.position.x, CurrentSpace.transform.position.y),
                        new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y))
                    < Vector2.Distance(new Vector2(MoveTo.transform.position.x, MoveTo.transform.position.y),
                        new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y)) + .4f)
                    {
                        this.gameObject.transform.SetParent(CurrentSpace.transform.parent);

                    }
                    else
                    {
                        CurrentSpace = MoveTo;
                        this.gameObject.transform.SetParent(MoveTo.transform.parent);

                    }
                }
                else
                {

                    if (Vector2.Distance(new Vector2(CurrentSpace.transform.position.x, CurrentSpace.transform.position.y),
                        new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y))
                    < Vector2.Distance(new Vector2(MoveTo.transform.position.x, MoveTo.transform.position.y),
                        new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y)) - .4f)
                    {
                        this.gameObject.transform.SetParent(CurrentSpace.transform.parent);
                    }
                    else
                    {
                        CurrentSpace = MoveTo;
                        this.gameObject.transform.SetParent(MoveTo.transform.parent);
                    }
                }
                // Must be recorded after the direction and parenting checks, because those compare
                // against the previous frame.
                lastplace = this.gameObject.transform.position;








                // One step of pathing: within 0.1 of a waypoint that is not yet on the assigned
                // tile, choose the next neighbour. AssignedTo must be set for this branch, since
                // its position is read below.
                if (Vector2.Distance(new Vector2(MoveTo.transform.position.x, MoveTo.transform.position.y),
                    new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y)) < 0.1f
                            && MoveTo.transform.parent.gameObject != AssignedTo && !Wandering)
                {
                    // The parent tile name must be "row,col" with integers, or int.Parse throws
                    // and the coroutine ends.
                    var row = int.Parse(CurrentSpace.transform.parent.gameObject.name.Split(',')[0]);
                    var col = int.Parse(CurrentSpace.transform.parent.gameObject.name.Split(',')[1]);
                    GameObject[] findNextTile;
                    // Row offset depends on column parity. Tile "3,4" (even) checks "2,3", "2,5",
                    // "3,5" and "3,3", while tile "3,5" (odd) checks "4,4", "4,6", "3,6" and
                    // "3,4".
                    if (col % 2 == 0)
                    {
                        findNextTile = new GameObject[4];
                        findNextTile[0] = GameObject.Find((row - 1) + "," + (col - 1));
                        findNextTile[1] = GameObject.Find((row - 1) + "," + (col + 1));
                        findNextTile[2] = GameObject.Find(row + "," + (col + 1));
                        findNextTile[3] = GameObject.Find(row + "," + (col - 1));

                    }
                    else
                    {
                        findNextTile = new GameObject[4];

                        findNextTile[0] = GameObject.Find((row + 1) + "," + (col - 1));
                        findNextTile[1] = GameObject.Find((row + 1) + "," + (col + 1));
                        findNextTile[2] = GameObject.Find(row + "," + (col + 1));
                        findNextTile[3] = GameObject.Find(row + "," + (col - 1));
                    }

                    // Greedy choice: the non-Background neighbour closest to AssignedTo wins.
                    // Because the test is <=, a tie goes to the later candidate in the array.
                    var smallest = 100000f;
                    foreach (var nextTile in findNextTile)
                    {
                        // Names that GameObject.Find cannot resolve, such as tiles past the grid
                        // edge, are skipped.
                        if (nextTile == null) continue;

                        if (Vector2.Distance(new Vector2(nextTile.transform.position.x, nextTile.transform.position.y),
                            new Vector2(AssignedTo.transform.position.x, AssignedTo.transform.position.y)) <= smallest && nextTile.tag != "Background")
                        {
                            smallest = Vector2.Distance(new Vector2(nextTile.transform.position.x, nextTile.transform.position.y),
                                 new Vector2(AssignedTo.transform.position.x, AssignedTo.transform.position.y));
                            // Every tile must have a child named "PathPointCenter " plus the
                            // tile's own name, or .gameObject throws.
                            MoveTo = nextTile.transform.Find("PathPointCenter " + nextTile.name).gameObject;
                            // Moves the idle drift target to the new waypoint, so a character that
                            // stops here settles on its centre.
                            wanderVector2 = MoveTo.transform.position;

                        }

                    }

                }

                else if (Wandering && this.gameObject.transform.position == MoveTo.transform.position)
                {

                    // Wandering re-rolls only when the position exactly equals MoveTo, not when it
                    // is merely close, so the waypoint must be reached precisely.
                    var row = int.Parse(CurrentSpace.transform.parent.gameObject.name.Split(',')[0]);
                    var col = int.Parse(CurrentSpace.transform.parent.gameObject.name.Split(',')[1]);
                    GameObject[] findNextTile;
                    if (col % 2 == 0)
                    {
                        findNextTile = new GameObject[4];

                        // Background tiles are turned into null here, so the random pick below
                        // treats them like missing tiles.
                        findNextTile[0] = GameObject.Find((row - 1) + "," + (col - 1))?.tag == "Background" ? null : GameObject.Find((row - 1) + "," + (col - 1));
                        findNextTile[1] = GameObject.Find((row - 1) + "," + (col + 1))?.tag == "Background" ? null : GameObject.Find((row - 1) + "," + (col + 1));
                        findNextTile[2] = GameObject.Find(row + "," + (col + 1))?.tag == "Background" ? null : GameObject.Find(row + "," + (col + 1));
                        findNextTile[3] = GameObject.Find(row + "," + (col - 1))?.tag == "Background" ? null : GameObject.Find(row + "," + (col - 1));

                    }
                    else
                    {
                        findNextTile = new GameObject[4];

                        findNextTile[0] = GameObject.Find((row + 1) + "," + (col - 1))?.tag == "Background" ? null : GameObject.Find((row + 1) + "," + (col - 1));
                        findNextTile[1] = GameObject.Find((row + 1) + "," + (col + 1))?.tag == "Background" ? null : GameObject.Find((row + 1) + "," + (col + 1));
                        findNextTile[2] = GameObject.Find(row + "," + (col + 1))?.tag == "Background" ? null : GameObject.Find(row + "," + (col + 1));
                        findNextTile[3] = GameObject.Find(row + "," + (col - 1))?.tag == "Background" ? null : GameObject.Find(row + "," + (col - 1));

                    }

                    int findValidNewTile;
                    do
                    {
                        // Integer Range(0, 4) returns 0 to 3. The loop repeats until a non-null
                        // slot is hit. If all four are null, it exits after one draw and MoveTo
                        // stays unchanged.
                        findValidNewTile = UnityEngine.Random.Range(0, 4);

                        if (findNextTile[findValidNewTile] != null)
                        {
                            MoveTo = findNextTile[findValidNewTile].transform.Find("PathPointCenter " + findNextTile[findValidNewTile].name).gameObject;

                        }
                    } while (findNextTile[findValidNewTile] == null && findNextTile.Any(t => t != null));
                }
                else if (Vector2.Distance(new Vector2(MoveTo.transform.position.x, MoveTo.transform.position.y),
                    new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y)) < 0.1f
                            && AssignedTo != null && isMoveing)
                {

                    // Arriving within 0.1 of a waypoint on the assigned tile ends the walk. Idle
                    // drift then starts from that waypoint.
                    isMoveing = false;
                    wanderVector2 = MoveTo.transform.position;
                }


                // Idle drift at 0.35 units per second, used only when not walking, not wandering
                // and not in either combat.
                if (!isMoveing && !Wandering && !InCombat && !InQuestCombat)
                {
                    this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, new Vector3(wanderVector2.x, wanderVector2.y, this.gameObject.transform.position.z), Time.deltaTime * .35f);

                    if (Vector2.Distance(new Vector2(wanderVector2.x, wanderVector2.y), new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y)) < .01f)
                    {
                        if (Manager.SceenType == SceenType.MainGame)
						{
                        // In the main game, this wait pauses the whole loop for 2 seconds,
                        // including the combat checks below. In quests, a new drift point is
                        // chosen at once.
                        yield return new WaitForSeconds(2f);
						}
                        // New drift point around the waypoint: x shifted by -0.8 to 0.81, y by
                        // -0.4 to 0.5.
                        wanderVector2 = new Vector2(MoveTo.transform.position.x + UnityEngine.Random.Range(-.8f, .81f), MoveTo.transform.position.y + UnityEngine.Random.Range(-.4f, .5f));

                    }
                }
                // Room combat: moves at 0.8 units per second and keeps the health slider in step
                // with maxHealth and health every frame.
                if (InCombat && !InQuestCombat)
                {
                    this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, new Vector3(wanderVector2.x, wanderVector2.y, this.gameObject.transform.position.z), Time.deltaTime * .8f);

                    HealthSlider.maxValue = maxHealth;
                    HealthSlider.value = health;
                    if (!CombatPositionSet)
                    {
                        CombatPositionSet = true;
                        // Combat spot is rolled once, up and to the right of the waypoint: x plus
                        // 0 to 0.81, y plus 0 to 0.5.
                        wanderVector2 = new Vector2(MoveTo.transform.position.x + UnityEngine.Random.Range(0f, .81f), MoveTo.transform.position.y + UnityEngine.Random.Range(0, .5f));

                    }
                }
                else if (InQuestCombat)
                {
                    // Quest combat takes precedence here even if InCombat is also set.
                    this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, new Vector3(wanderVector2.x, wanderVector2.y, this.gameObject.transform.position.z), Time.deltaTime * .8f);

                    HealthSlider.maxValue = maxHealth;
                    HealthSlider.value = health;
                    if (!CombatPositionSet)
                    {
                        CombatPositionSet = true;
                        // Quest combat spot lies to the left of the waypoint: x minus 0.4 to 0.8,
                        // y minus -0.2 to 0.4.
                        wanderVector2 = new Vector2(MoveTo.transform.position.x - UnityEngine.Random.Range(0.4f, .8f), MoveTo.transform.position.y - UnityEngine.Random.Range(-0.2f, .4f));

                    }
                }
                else
                {
                    // Clearing the flag lets the next combat roll a fresh standing spot.
                    CombatPositionSet = false;
                }
                // && binds tighter than ||, so combat ends when either there is no Enemy child
                // under AssignedTo or the room's AssignedEnemys list is empty.
                if (InCombat && AssignedTo.GetComponentInChildren<Assets.GameLogic.Enemy.Enemy>() == null || InCombat && AssignedTo.GetComponent<IRooms>().AssignedEnemys.Count <= 0)
                {
                    Health.SetActive(false);
                    InCombat = false;
                }
                else if (AssignedTo != null
                    && AssignedTo.GetComponent<IRooms>().AssignedEnemys != null
                    && !InCombat
                    && !isMoveing
                    && AssignedTo.GetComponentInChildren<Assets.GameLogic.Enemy.Enemy>() != null)
                {
                    // Combat starts only when the character is standing still on an assigned room
                    // that has an AssignedEnemys list and at least one Enemy child. The health bar
                    // is shown with it.
                    Health.SetActive(true);
                    InCombat = true;
                }
                // Outside combat, health never stays at or below 0. It is raised to 1.
                if (!InCombat && health <= 0)
                {
                    health = 1;
                }
            }
        }



        /// <summary>
        /// Snaps the waypoint state to the starting tile before the coroutine begins. Because
        /// MoveTo equals CurrentSpace, the first frames do not walk anywhere.
        /// </summary>
        public void Start()
        {
            lastplace = this.gameObject.transform.position;
            anim = this.gameObject.GetComponent<Animator>();

            // Same "row,col" parsing as in Animate, here applied to the parent the object starts
            // under.
            var row = int.Parse(this.gameObject.transform.parent.gameObject.name.Split(',')[0]);
            var col = int.Parse(this.gameObject.transform.parent.gameObject.name.Split(',')[1]);
            var g = GameObject.Find(row + "," + col);

            CurrentSpace = g.transform.Find("PathPointCenter " + g.name).gameObject;

            MoveTo = CurrentSpace;
            StartCoroutine(Animate());

        }

        #region Stats

        /// <summary>
        /// Total ability is the base value plus the misc, weapon and armor bonuses. For example,
        /// base Strength 3 with bonuses 1, 2 and 0 gives 6.
        /// </summary>
        public int getSkill(Abilitys abilitys)
        {
            switch (abilitys)
            {
                case Abilitys.Agility:
                    return abillityAgility + MiscItem.abillityAgility + Weapons.abillityAgility + Armor.abillityAgility;
                case Abilitys.Speech:
                    return abillitySpeech + MiscItem.abillitySpeech + Weapons.abillitySpeech + Armor.abillitySpeech;
                case Abilitys.Endurance:
                    return abillityEndurance + MiscItem.abillityEndurance + Weapons.abillityEndurance + Armor.abillityEndurance;
                case Abilitys.Intelligence:
                    return abillityIntelligence + MiscItem.abillityIntelligence + Weapons.abillityIntelligence + Armor.abillityIntelligence;
                case Abilitys.Speed:
                    return abillitySpeed + MiscItem.abillitySpeed + Weapons.abillitySpeed + Armor.abillitySpeed;
                case Abilitys.Perception:
                    return abillityPerception + MiscItem.abillityPerception + Weapons.abillityPerception + Armor.abillityPerception;
                case Abilitys.Strength:
                    return abillityStrength + MiscItem.abillityStrength + Weapons.abillityStrength + Armor.abillityStrength;
                case Abilitys.Willpower:
                    return abillityWillpower + MiscItem.abillityWillpower + Weapons.abillityWillpower + Armor.abillityWillpower;
                // Ability values not listed above count as 1.
                default:
                    return 1;
            }

        }

        /// <summary>
        /// Base value only, without equipment. addSkillExp uses it for the level-up threshold.
        /// </summary>
        public int getBaseSkill(Abilitys abilitys)
        {
            switch (abilitys)
            {
                case Abilitys.Agility:
                    return abillityAgility;
                case Abilitys.Speech:
                    return abillitySpeech;
                case Abilitys.Endurance:
                    return abillityEndurance;
                case Abilitys.Intelligence:
                    return abillityIntelligence;
                case Abilitys.Speed:
                    return abillitySpeed;
                case Abilitys.Perception:
                    return abillityPerception;
                case Abilitys.Strength:
                    return abillityStrength;
                case Abilitys.Willpower:
                    return abillityWillpower;
                default:
                    return 1;
            }

        }


        /// <summary>
        /// Only five abilities track experience. Endurance, Speed and Willpower always report 0.
        /// </summary>
        public int getSkillExp(Abilitys abilitys)
        {
            switch (abilitys)
            {
                case Abilitys.Agility:
                    return abillityAgilityExp;
                case Abilitys.Speech:
                    return abillitySpeechExp;
                case Abilitys.Intelligence:
                    return abillityIntelligenceExp;
                case Abilitys.Perception:
                    return abillityPerceptionExp;
                case Abilitys.Strength:
                    return abillityStrengthExp;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// An ability becomes ready at 2400 times its base value, and only while the base is below
        /// 10. For example, Strength 3 needs 7200. This only flags and shows the indicator; click
        /// applies the increase.
        /// </summary>
        public void addSkillExp(Abilitys abilitys, int exp)
        {
            switch (abilitys)
            {
                case Abilitys.Agility:
                    abillityAgilityExp += exp;
                    if (abillityAgility < 10 && abillityAgilityExp >= 2400 * getBaseSkill(Abilitys.Agility))
                    {
                        LevelupGameObject.SetActive(true);
                        agilLvUp = true;

                    }
                    break;
                case Abilitys.Speech:
                    abillitySpeechExp += exp;
                    if (abillitySpeech < 10 && abillitySpeechExp >= 2400 * getBaseSkill(Abilitys.Speech))
                    {
                        LevelupGameObject.SetActive(true);
                        speechLvUp = true;

                    }
                    break;
                case Abilitys.Intelligence:
                    abillityIntelligenceExp += exp;
                    if (abillityIntelligence < 10 && abillityIntelligenceExp >= 2400 * getBaseSkill(Abilitys.Intelligence))
                    {
                        LevelupGameObject.SetActive(true);
                        intelLvUp = true;

                    }
                    break;
                case Abilitys.Perception:
                    abillityPerceptionExp += exp;
                    if (abillityPerception < 10 && abillityPerceptionExp >= 2400 * getBaseSkill(Abilitys.Perception))
                    {
                        LevelupGameObject.SetActive(true);
                        percLvUp = true;

                    }
                    break;
                case Abilitys.Strength:
                    abillityStrengthExp += exp;
                    if (abillityStrength < 10 && abillityStrengthExp >= 2400 * getBaseSkill(Abilitys.Strength))
                    {
                        LevelupGameObject.SetActive(true);
                        strengthLvUp = true;

                    }
                    break;
            }
            // Saves even when the ability has no experience track and nothing changed.
            updateSave();
        }
        /// <summary>
        /// Adds school experience and shows the indicator once the school reaches the unlock
        /// amount.
        /// </summary>
        public void addSpellExp(Assets.GameLogic.Spells.Spells.SpellSchool school, int exp)
        {
            // Rebuilds the four-school table if it was left null, so the indexer below finds the
            // key.
            if (SpellExp == null)
                SpellExp = new Dictionary<Assets.GameLogic.Spells.Spells.SpellSchool, int> { { Assets.GameLogic.Spells.Spells.SpellSchool.Holy, 0 }, { Assets.GameLogic.Spells.Spells.SpellSchool.Mage, 0 }, { Assets.GameLogic.Spells.Spells.SpellSchool.Sneak, 0 }, { Assets.GameLogic.Spells.Spells.SpellSchool.Warrior, 0 } };
            SpellExp[school] += exp;
            if (SpellExp[school] >= StaticData.UnlockNewSpellAmount)
            {
                LevelupGameObject.SetActive(true);
            }
            else if (!readyToLevel() && !agilLvUp && !speechLvUp && !intelLvUp && !percLvUp && !strengthLvUp && SpellExp.Values.All(v => v < StaticData.UnlockNewSpellAmount))
            {
                // The indicator is hidden only when nothing else is pending: no character level,
                // no ability flag and no school at the threshold.
                LevelupGameObject.SetActive(false);
            }
            updateSave();
        }



        #endregion

        /// <summary>
        /// Adds experience. If a level is ready and no indicator object exists, the level is
        /// applied at once through click; otherwise the indicator is shown and the save updated.
        /// </summary>
        public void addEXP(int exp)
        {
            currentEXP += exp;
            if (readyToLevel())
            {
                // Without an indicator there is nothing for the player to press, so the level-up
                // happens at once.
                if (LevelupGameObject == null)
                {
                    click();
                }
                else
                {
                    LevelupGameObject.SetActive(true);
                    updateSave();
                }
            }
        }

        /// <summary>
        /// Applies every pending gain in one call. A character level is applied if readyToLevel
        /// holds, and then each flagged ability is raised by one.
        /// </summary>
        public void click()
        {
            if (readyToLevel())
            {
                // Level-up effect is spawned as a child, one unit above the character's origin.
                var img = Instantiate(Manager.LevelUpFxGameObject, gameObject.transform);
                img.transform.localPosition = new Vector3(0, 1);
                level++;

                if (LevelupGameObject != null)
                    LevelupGameObject.SetActive(false);
                // Surplus experience is discarded. With 1300 experience at level 3 (threshold
                // 1200), level 4 starts from 0.
                currentEXP = 0;
                // Full heal uses the new level's maximum, so reaching level 4 sets health to 140.
                health = maxHealth;
                Manager.saveCharecter(this);
                Manager.Renown += 250;

                // Reports full progress on a fixed achievement at levels 5, 25 and 50, and ignores
                // the result callback.
                if (level == 5)
                {
                    Social.ReportProgress("CgkIrb-3wqUGEAIQDQ", 100, b => { });
                }
                if (level == 25)
                {
                    Social.ReportProgress("CgkIrb-3wqUGEAIQDg", 100, b => { });
                }
                if (level == 50)
                {
                    Social.ReportProgress("CgkIrb-3wqUGEAIQDw", 100, b => { });
                }
            }
            // Same lazy rebuild as in addSpellExp, so the loop below always has the four schools.
            if (SpellExp == null)
                SpellExp = new Dictionary<Assets.GameLogic.Spells.Spells.SpellSchool, int> { { Assets.GameLogic.Spells.Spells.SpellSchool.Holy, 0 }, { Assets.GameLogic.Spells.Spells.SpellSchool.Mage, 0 }, { Assets.GameLogic.Spells.Spells.SpellSchool.Sneak, 0 }, { Assets.GameLogic.Spells.Spells.SpellSchool.Warrior, 0 } };
            // Hides the indicator if any school has reached the unlock amount.
            foreach (var item in SpellExp)
            {

                if (item.Value >= StaticData.UnlockNewSpellAmount && LevelupGameObject != null)
                {
                    LevelupGameObject.SetActive(false);
                }
            }
            // Each pending ability is applied in turn: clear its flag, zero its experience, raise
            // the base value by 1 and save.
            if (strengthLvUp == true)
            {
                strengthLvUp = false;
                abillityStrengthExp = 0;
                LevelupGameObject.SetActive(false);
                abillityStrength++;
                updateSave();
            }
            if (percLvUp == true)
            {
                percLvUp = false;
                abillityPerceptionExp = 0;
                LevelupGameObject.SetActive(false);
                abillityPerception++;
                updateSave();
            }
            if (agilLvUp == true)
            {
                agilLvUp = false;
                abillityAgilityExp = 0;
                LevelupGameObject.SetActive(false);
                abillityAgility++;
                updateSave();
            }
            if (speechLvUp == true)
            {
                speechLvUp = false;
                abillitySpeechExp = 0;
                LevelupGameObject.SetActive(false);
                abillitySpeech++;
                updateSave();
            }
            if (intelLvUp == true)
            {
                intelLvUp = false;
                abillityIntelligenceExp = 0;
                LevelupGameObject.SetActive(false);
                abillityIntelligence++;
                updateSave();
            }
        }

        /// <summary>
        /// Equips an item into its slot, or empties the slot when the item's ID is 0. It returns
        /// the replaced item to the warehouse and takes the new one out. With IsLoading it skips
        /// saving and opening the details panel.
        /// </summary>
        public void SwapEquipment(Equipment equipment, bool IsLoading = false)
        {
            // ID of the item that was in the slot before the swap. It decides what goes back to
            // the warehouse.
            var SwapHax = 0;
            var hasGameObject = false;
            // Any exception from reading gameObject counts as having no game object, so only the
            // data is swapped and no visual is built.
            try
            {
                hasGameObject = gameObject == null ? false : true;
            }
            catch
            {
                hasGameObject = false;
            }
            // A nonzero ID equips that item. ID 0 clears the slot in the else branch below.
            if (equipment.ID != 0)
            {
                if (equipment.EquipType == Equipment.EquipmentType.Armor)
                {
                    SwapHax = Armor.ID;
                    Destroy(ArmorGameObject);

                    if (hasGameObject)
                    {
                        var g = Instantiate(BaseArmorGameObject, gameObject.transform, false);
                        // Sprite and texture come from Resources at ImagePath + "/" + ID: an item
                        // with ImagePath P and ID 12 loads "P/12".
                        g.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(equipment.ImagePath + "/" + equipment.ID);
                        g.GetComponent<SpriteSkinRPC>().newSprite = Resources.Load<Texture2D>(equipment.ImagePath + "/" + equipment.ID);
                        g.GetComponent<SpriteSkinRPC>().folderPath = equipment.ImagePath + "/";

                        ArmorGameObject = g;

                    }
                    Armor = equipment;

                }
                else if (equipment.EquipType == Equipment.EquipmentType.Weapon)
                {
                    SwapHax = Weapons.ID;
                    Destroy(WeaponGameObject);
                    if (hasGameObject)
                    {
                        var g = Instantiate(BaseWeaponGameObject, gameObject.transform, false);
                        g.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(equipment.ImagePath + "/" + equipment.ID);
                        g.GetComponent<SpriteSkinRPC>().newSprite = Resources.Load<Texture2D>(equipment.ImagePath + "/" + equipment.ID);
                        g.GetComponent<SpriteSkinRPC>().folderPath = equipment.ImagePath + "/";

                        WeaponGameObject = g;
                        // The weapon visual is created inactive.
                        WeaponGameObject.SetActive(false);
                    }
                    Weapons = equipment;

                }
                else if (equipment.EquipType == Equipment.EquipmentType.Misc)
                {
                    // Misc items change stats only and have no visual.
                    SwapHax = MiscItem.ID;
                    MiscItem = equipment;

                }

            }
            else
            {
                if (equipment.EquipType == Equipment.EquipmentType.Armor)
                {
                    SwapHax = Armor.ID;
                    // An emptied slot holds a default Equipment instead of the old item, so
                    // getSkill still has an object to read.
                    Armor = new Equipment();
                    Destroy(ArmorGameObject);

                }
                else if (equipment.EquipType == Equipment.EquipmentType.Weapon)
                {
                    SwapHax = Weapons.ID;
                    Weapons = new Equipment();
                    Destroy(WeaponGameObject);
                }
                else if (equipment.EquipType == Equipment.EquipmentType.Misc)
                {
                    SwapHax = MiscItem.ID;
                    MiscItem = new Equipment();
                }

            }
            // Works on a copy of the warehouse and writes it back only when it changes.
            List<int> data = SaveManager.GameSave.Warehouse.ToList();

            // Wearing armor 12 and equipping 30 from a warehouse of [30, 7] gives [7, 12].
            // Re-equipping the same ID changes nothing.
            if (SwapHax != equipment.ID && data.Contains(equipment.ID))
            {
                data.Remove(equipment.ID);
                SaveManager.GameSave.Warehouse = data;

            }
            // Only a real previous item, one with a nonzero ID, goes back into the warehouse.
            if (SwapHax != equipment.ID && SwapHax != 0)
            {
                data.Add(SwapHax);
                SaveManager.GameSave.Warehouse = data;


            }
            // Loading skips these steps, so restoring saved equipment neither writes the save back
            // nor opens the details panel.
            if (!IsLoading)
            {

                Manager.saveCharecter(this);
                Manager.CharacterDetailsHandle.openCharacterDetails(this);
            }


        }

        /// <summary>
        /// Puts a spell ID into the given slot. If the array was null it is created with 5 slots,
        /// so the index must be 0 to 4.
        /// </summary>
        public void AddSpell(int spellId, int SpellSlotToRemove)
        {
            if (Spells == null)
            {
                Spells = new int[5];
            }
            Spells[SpellSlotToRemove] = spellId;

        }
        /// <summary>
        /// Returns one spell per slot, in slot order.
        /// </summary>
        public List<Assets.GameLogic.Spells.Spells> GetSpells()
        {

            // A null or shorter array is replaced with 5 empty slots, and any IDs it held are
            // dropped.
            if (Spells == null || Spells.Length < 5)
            {
                Spells = new int[5];
            }
            var spells = new List<Assets.GameLogic.Spells.Spells>();
            foreach (int spell in Spells)
            {
                // Empty slot 0 becomes the default Warrior attack "Hit": amount 7, energy 10,
                // single target.
                if (spell == 0)
                {
                    spells.Add(new Assets.GameLogic.Spells.Spells()
                    {
                        amount = 7,
                        BuffAbilitys = Abilitys.Endurance,
                        Discription = "Hit them with whatever you have.",
                        energy = 10,
                        ID = 0,
                        Name = "Hit",
                        spellType = Assets.GameLogic.Spells.Spells.SpellType.Attack,
                        School = Assets.GameLogic.Spells.Spells.SpellSchool.Warrior,
                        targeting = Assets.GameLogic.Spells.Spells.Targeting.Singel
                    });
                }
                else
                {
                    // List.Find gives the type's default value when no spell has this ID, so the
                    // list can contain that default.
                    spells.Add(StaticData.ListOfSpellses.Find(e => e.ID == spell));

                }
            }

            return spells;
        }

        /// <summary>
        /// Threshold is 400 times the level, with the level capped at 10, and the experience must
        /// be strictly greater. Level 0 needs any positive amount, level 3 needs over 1200, and
        /// level 10 and above need over 4000.
        /// </summary>
        public bool readyToLevel()
        {
            return currentEXP > 400 * Mathf.Min(level, 10);
        }

        /// <summary>
        /// While the save manager is loading, nothing is written. Otherwise the character's data is
        /// removed and added again in the save's character list.
        /// </summary>
        public void updateSave()
        {
            if (!Manager.saveManager.isLoading)
            {
                SaveManager.GameSave.Charecters.Remove(Manager.characterToData(this));
                SaveManager.GameSave.Charecters.Add(Manager.characterToData(this));
            }
        }
    }
}
