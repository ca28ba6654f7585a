/*
 * Moves a map enemy over a grid of named tiles and handles its fights. Start places it on the tile
 * named by its parent ("x,y") and starts two coroutines: Amimate for movement, tile bookkeeping
 * and death, and Fight for the timed exchange of damage. The two coroutines share state only
 * through the IEnemy properties (MoveTo, CurrentSpace, InCombat, isMoveing, combatRounds, IsDead)
 * and through the AssignedEnemys list of the room above CurrentSpace, which holds at most two
 * fighting enemies. Fight sets IsDead, and Amimate then applies a last hit, reports a kill
 * objective and destroys the object. Update copies health into a slider every frame.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.GameLogic.Base;
using Assets.GameLogic.Events;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.GameLogic.Enemy
{
    /// <summary>
    /// The backing fields are public so the inspector can set them, and the properties expose them
    /// to the IEnemy extension methods below.
    /// </summary>
    public class Enemy : MonoBehaviour, IEnemy
    {

        public int _attack;
        public int _defence;
        public int _health;

        /// <summary>
        /// Counts combat rounds fought on the current tile. It goes back to 0 only when the enemy
        /// moves on to a new tile, and combat stops once it reaches roundsOfCombat.
        /// </summary>
        public int _combatRounds;

        public bool _inCombat;

        public GameObject _assignedTo;

        public GameObject _moveTo;

        public GameObject _currentSpace;

        public bool _isMoveing;

        public bool _wandering;

        public Animator _anim;

        public creatureType _type;

        public GameObject _gameObject;

        /// <summary>
        /// Position at the end of the previous Amimate frame; comparing it with the current
        /// position chooses the walk direction.
        /// </summary>
        public Vector3 _lastplace;

        /// <summary>
        /// Target point for the slow idle drift and for the stand-off spot taken during combat.
        /// </summary>
        public Vector2 _wanderVector2;

        public bool _isDead;

        public int _expForKill;

        public Slider HealthSlider;

        public GameObject Health;

        /// <summary>
        /// Only read, as the health slider's maximum.
        /// </summary>
        public int _startHealth;

        public GameObject _deathFx;

        public GameObject _attackFx;

        private int _id;

        public int attack
        {
            get { return _attack; }
            set { _attack = value; }
        }

        public int defence
        {
            get { return _defence; }
            set { _defence = value; }
        }

        public int health
        {
            get { return _health; }
            set { _health = value; }
        }

        public int combatRounds
        {
            get { return _combatRounds; }
            set { _combatRounds = value; }
        }

        public bool InCombat
        {
            get { return _inCombat; }
            set { _inCombat = value; }
        }

        public GameObject AssignedTo
        {
            get { return _assignedTo; }
            set { _assignedTo = value; }
        }

        public GameObject MoveTo
        {
            get { return _moveTo; }
            set { _moveTo = value; }
        }

        public GameObject CurrentSpace
        {
            get { return _currentSpace; }
            set { _currentSpace = value; }
        }

        public bool isMoveing
        {
            get { return _isMoveing; }
            set { _isMoveing = value; }
        }

        public bool Wandering
        {
            get { return _wandering; }
            set { _wandering = value; }
        }

        public Animator anim
        {
            get { return _anim; }
            set { _anim = value; }
        }

        public creatureType type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// This property hides Component.gameObject. Start assigns it, and the extension code
        /// moves, reparents and destroys whatever object it holds.
        /// </summary>
        public GameObject gameObject
        {
            get { return _gameObject; }
            set { _gameObject = value; }
        }

        public Vector3 lastplace
        {
            get { return _lastplace; }
            set { _lastplace = value; }
        }

        public Vector2 wanderVector2
        {
            get { return _wanderVector2; }
            set { _wanderVector2 = value; }
        }

        /// <summary>
        /// Enemies count as equal when their IDs match.
        /// </summary>
        public bool Equals(IEnemy obj)
        {
            return obj.ID == ID;
        }

        public bool IsDead
        {
            get { return _isDead; }
            set { _isDead = value; }
        }

        public int expForKill
        {
            get { return _expForKill; }
            set { _expForKill = value; }
        }

        public void Start()
        {
            // The right-hand side is the Animator component's own object, so an Animator must be
            // on this object or the call throws.
            gameObject = GetComponent<Animator>().gameObject;
            lastplace = gameObject.transform.position;
            anim = gameObject.GetComponent<Animator>();

            // The parent must be named "x,y". For example, a parent named "3,4" gives x=3 and y=4,
            // and the tile's centre is then its child "PathPointCenter 3,4".
            int x = int.Parse(gameObject.transform.parent.gameObject.name.Split(',')[0]);
            int y = int.Parse(gameObject.transform.parent.gameObject.name.Split(',')[1]);

            var space = GameObject.Find(x + "," + y);
            CurrentSpace = space.transform.Find(
                    "PathPointCenter " + space.name)
                .gameObject;
            // Setting MoveTo to the starting centre makes the enemy begin already at its target.
            MoveTo = CurrentSpace;


            // Both coroutines run on this component and stop when its object is disabled or
            // destroyed.
            StartCoroutine(this.Amimate());
            StartCoroutine(this.Fight());
        }

        public void Update()
        {

            HealthSlider.maxValue = startHealth;
            HealthSlider.value = health;
        }

        public int startHealth
        {
            get => _startHealth;
        }

        public GameObject deathFX
        {
            get => _deathFx;
            set => _deathFx = value;
        }

        public GameObject attackFX
        {
            get => _attackFx;
            set => _attackFx = value;
        }

        public int ID
        {
            get => _id;
            set => _id = value;
        }
    }

    public static class EnemyExtension
    {
        /// <summary>
        /// Runs once per frame until IsDead is set. Each frame it steps toward MoveTo, sets the
        /// walk animation, picks the next tile, drifts while idle, hands the enemy over between
        /// tiles and keeps the room's enemy list in step with combat.
        /// </summary>
        public static IEnumerator Amimate(this IEnemy enemy)
        {
            while (enemy.IsDead != true)
            {
                if (enemy.isMoveing)
                {
                    // Moves at 0.9 world units per second.
                    enemy.gameObject.transform.position = Vector3.MoveTowards(enemy.gameObject.transform.position,
                        enemy.MoveTo.transform.position, Time.deltaTime * 0.9f);
                }

                // walkDir is 1 when y fell and 4 when y rose. The x test runs afterwards (3 when x
                // fell, 2 when x rose), so horizontal movement wins on diagonal steps.
                if (enemy.lastplace.y > enemy.gameObject.transform.position.y) enemy.anim.SetInteger("walkDir", 1);
                else if (enemy.lastplace.y < enemy.gameObject.transform.position.y)
                    enemy.anim.SetInteger("walkDir", 4);

                if (enemy.lastplace.x > enemy.gameObject.transform.position.x) enemy.anim.SetInteger("walkDir", 3);
                else if (enemy.lastplace.x < enemy.gameObject.transform.position.x)
                    enemy.anim.SetInteger("walkDir", 2);

                // Unity's Vector3 equality allows a tiny tolerance. A still enemy shows 6 while it
                // still has combat rounds left, and 0 otherwise.
                if (enemy.lastplace == enemy.gameObject.transform.position)
                {
                    if (enemy.InCombat && enemy.combatRounds < roundsOfCombat)
                    {
                        enemy.anim.SetInteger("walkDir", 6);
                    }
                    else
                    {
                        enemy.anim.SetInteger("walkDir", 0);
                    }
                }

                enemy.lastplace = enemy.gameObject.transform.position;

                // Route branch: the enemy is within 0.1 of MoveTo, that tile is not yet the
                // AssignedTo object, and the enemy is neither wandering nor fighting.
                if (Vector2.Distance(
                    new Vector2(enemy.MoveTo.transform.position.x, enemy.MoveTo.transform.position.y),
                    new Vector2(enemy.gameObject.transform.position.x, enemy.gameObject.transform.position.y)) < 0.1f &&
                    enemy.MoveTo.transform.parent.gameObject != enemy.AssignedTo && !enemy.Wandering &&
                    !enemy.InCombat)
                {
                    int x = int.Parse(enemy.CurrentSpace.transform.parent.gameObject.name.Split(',')[0]);
                    int y = int.Parse(enemy.CurrentSpace.transform.parent.gameObject.name.Split(',')[1]);

                    GameObject[] pathToMove;

                    // Rows form an offset grid: even rows take neighbours in column x-1 and odd
                    // rows in column x+1, plus (x, y±1). For example, "3,4" gives "2,3", "2,5",
                    // "3,5" and "3,3", while "3,5" gives "4,4", "4,6", "3,6" and "3,4".
                    if (y % 2 == 0)
                    {
                        pathToMove = new[]
                        {
                            // Col 1
                            GameObject.Find(x - 1 + "," + (y - 1)),
                            GameObject.Find(x - 1 + "," + (y + 1)),
                            // Mid
                            GameObject.Find(x + "," + (y + 1)),
                            GameObject.Find(x + "," + (y - 1)),
                        };
                    }
                    else
                    {
                        pathToMove = new[]
                        {
                            // Col 1
                            GameObject.Find(x + 1 + "," + (y - 1)),
                            GameObject.Find(x + 1 + "," + (y + 1)),
                            // Mid
                            GameObject.Find(x + "," + (y + 1)),
                            GameObject.Find(x + "," + (y - 1)),
                        };
                    }

                    // The large starting distance lets the first neighbour found win. Tiles that
                    // GameObject.Find does not find are skipped, and if none is found MoveTo stays
                    // unchanged.
                    float Distance = 100000f;

                    foreach (var pathPos in pathToMove)
                    {
                        if (pathPos == null) continue;
                        if (Vector2.Distance(new Vector2(pathPos.transform.position.x, pathPos.transform.position.y),
                            new Vector2(enemy.AssignedTo.transform.position.x,
                                enemy.AssignedTo.transform.position.y)) < Distance)
                        {
                            Distance = Vector2.Distance(
                                new Vector2(pathPos.transform.position.x, pathPos.transform.position.y),
                                new Vector2(enemy.AssignedTo.transform.position.x,
                                    enemy.AssignedTo.transform.position.y));

                            // Distance is measured from each tile object to AssignedTo, but MoveTo
                            // is set to that tile's centre child.
                            enemy.MoveTo = pathPos.transform.Find("PathPointCenter " + pathPos.name).gameObject;
                        }
                    }
                }
                else if (enemy.Wandering && enemy.gameObject.transform.position == enemy.MoveTo.transform.position &&
                         !enemy.InCombat)
                {
                    // Wandering branch: it needs exact arrival at MoveTo and uses the same
                    // neighbour rule, but tiles tagged Background are left out.
                    int x = int.Parse(enemy.CurrentSpace.transform.parent.gameObject.name.Split(',')[0]);
                    int y = int.Parse(enemy.CurrentSpace.transform.parent.gameObject.name.Split(',')[1]);

                    GameObject[] pathToMove;

                    if (y % 2 == 0)
                    {
                        pathToMove = new[]
                        {
                            // Col 1

                            GameObject.Find(x - 1 + "," + (y - 1))?.tag != "Background"
                                ? GameObject.Find(x - 1 + "," + (y - 1))
                                : null,
                            GameObject.Find(x - 1 + "," + (y + 1))?.tag != "Background"
                                ? GameObject.Find(x - 1 + "," + (y + 1))
                                : null,
                            // Mid
                            GameObject.Find(x + "," + (y + 1))?.tag != "Background"
                                ? GameObject.Find(x + "," + (y + 1))
                                : null,

                            GameObject.Find(x + "," + (y - 1))?.tag != "Background"
                                ? GameObject.Find(x + "," + (y - 1))
                                : null,
                        };
                    }
                    else
                    {
                        pathToMove = new[]
                        {
                            // Col 1

                            GameObject.Find(x + 1 + "," + (y - 1))?.tag != "Background"
                                ? GameObject.Find(x + 1 + "," + (y - 1))
                                : null,
                            GameObject.Find(x + 1 + "," + (y + 1))?.tag != "Background"
                                ? GameObject.Find(x + 1 + "," + (y + 1))
                                : null,
                            // Mid
                            GameObject.Find(x + "," + (y + 1))?.tag != "Background"
                                ? GameObject.Find(x + "," + (y + 1))
                                : null,

                            GameObject.Find(x + "," + (y - 1))?.tag != "Background"
                                ? GameObject.Find(x + "," + (y - 1))
                                : null,
                        };
                    }

                    int rand;

                    // Draws again until it hits a non-null tile. If all four are null, the
                    // condition fails after one draw and MoveTo stays unchanged.
                    do
                    {
                        rand = Random.Range(0, 4);
                        if (pathToMove[rand] != null)
                            enemy.MoveTo = pathToMove[rand].transform.Find("PathPointCenter " + pathToMove[rand].name)
                                .gameObject;
                    } while (pathToMove[rand] == null && System.Array.Exists(pathToMove, p => p != null));
                }
                else if (Vector2.Distance(
                             new Vector2(enemy.MoveTo.transform.position.x, enemy.MoveTo.transform.position.y),
                             new Vector2(enemy.gameObject.transform.position.x,
                                 enemy.gameObject.transform.position.y)) < 0.1f && enemy.isMoveing)
                {
                    // Reached when the enemy arrives while moving but neither branch above
                    // matched, for example when MoveTo lies on the AssignedTo tile. If that target
                    // is a Background object, the enemy is destroyed at the end of the frame.
                    if (enemy.AssignedTo.tag == "Background")
                    {
                        Object.Destroy(enemy.gameObject);
                    }

                    // A random Background-tagged object becomes the next target, so a later
                    // arrival in this branch removes the enemy.
                    enemy.AssignedTo = GameObject.FindGameObjectsWithTag("Background")[
                        Random.Range(0, GameObject.FindGameObjectsWithTag("Background").Length)];
                }

                // Idle drift at 0.2 units per second when the enemy is neither moving, wandering
                // nor fighting.
                if (!enemy.isMoveing && !enemy.Wandering && !enemy.InCombat)
                {
                    enemy.gameObject.transform.position = Vector3.MoveTowards(enemy.gameObject.transform.position,
                        new Vector3(enemy.wanderVector2.x, enemy.wanderVector2.y,
                            enemy.gameObject.transform.position.z), Time.deltaTime * 0.2f);
                    if (Vector2.Distance(new Vector2(enemy.wanderVector2.x, enemy.wanderVector2.y),
                            new Vector2(enemy.gameObject.transform.position.x, enemy.gameObject.transform.position.y)) <
                        0.01f)
                    {
                        // A new point is picked around MoveTo with an x offset of -0.8 to 0.81 and
                        // a y offset of -0.4 to 0.5.
                        enemy.wanderVector2 = new Vector2(
                            enemy.MoveTo.transform.position.x + Random.Range(-0.8f, 0.81f),
                            enemy.MoveTo.transform.position.y + Random.Range(-0.4f, 0.5f));
                    }
                }

                // The enemy stays on CurrentSpace until it is at least 0.5 farther from that tile
                // than from MoveTo. For example, 0.3 from the current tile and 0.9 from MoveTo
                // gives 0.3 < 1.4, so it stays.
                if (Vector2.Distance(
                        new Vector2(enemy.CurrentSpace.transform.position.x,
                            enemy.CurrentSpace.transform.position.y),
                        new Vector2(enemy.gameObject.transform.position.x, enemy.gameObject.transform.position.y)) <
                    Vector2.Distance(
                        new Vector2(enemy.MoveTo.transform.position.x,
                            enemy.MoveTo.transform.position.y),
                        new Vector2(enemy.gameObject.transform.position.x,
                            enemy.gameObject.transform.position.y)) + 0.5f)
                {
                    enemy.gameObject.transform.SetParent(enemy.CurrentSpace.transform.parent);
                    // Combat starts when the room has at least one assigned character and fewer
                    // than two enemies.
                    if (enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedCharacter != null &&
                        enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedCharacter.Count > 0 &&
                        enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys.Count < 2)
                    {
                        enemy.InCombat = true;
                    }
                }
                else
                {
                    // Moving on to the MoveTo tile resets combatRounds, so each new tile allows a
                    // full set of rounds.
                    enemy.CurrentSpace = enemy.MoveTo;
                    enemy.gameObject.transform.SetParent(enemy.MoveTo.transform.parent);
                    enemy.combatRounds = 0;
                }

                // While the enemy fights with rounds left, it joins the room's list, which is
                // created with capacity 2 if it is missing.
                if (enemy.InCombat && enemy.combatRounds < roundsOfCombat)
                {
                    if (enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys == null)
                    {
                        enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys =
                            new List<IEnemy>(2);
                    }

                    // Only listed enemies take position. On the first frame after joining,
                    // isMoveing is still true, so the enemy stops and picks a spot left of and
                    // below the centre, then closes in at 0.8 units per second.
                    if (enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys.Contains(enemy))
                    {
                        if (enemy.isMoveing)
                        {
                            enemy.isMoveing = false;
                            enemy.wanderVector2 = new Vector2(
                                enemy.MoveTo.transform.position.x + Random.Range(-0.8f, -0.0f),
                                enemy.MoveTo.transform.position.y + Random.Range(-0.4f, 0.0f));
                        }

                        enemy.gameObject.transform.position = Vector3.MoveTowards(enemy.gameObject.transform.position,
                            new Vector3(enemy.wanderVector2.x, enemy.wanderVector2.y,
                                enemy.gameObject.transform.position.z), Time.deltaTime * 0.8f);
                    }

                    // The join comes after the membership test, so the approach starts on the next
                    // frame. A third enemy is not added.
                    if (enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys.Count < 2 &&
                        !enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys
                            .Contains(enemy))
                    {
                        enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys.Add(enemy);
                    }
                }
                else
                {
                    // Outside combat, or once its rounds are used up, the enemy leaves the list
                    // and starts moving again. combatRounds stays at the limit until the tile
                    // changes, so the InCombat set at 622 has no effect on that tile.
                    if (enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys == null)
                    {
                        enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys =
                            new List<IEnemy>(2);
                    }

                    if (enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys.Contains(enemy))
                    {
                        enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys.Remove(enemy);
                    }

                    enemy.InCombat = false;
                    enemy.isMoveing = true;
                }

                yield return null;
            }

            // Death handling runs once, after Fight has set IsDead.
            if (enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys == null)
            {
                enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys =
                    new List<IEnemy>(2);
            }

            if (enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys.Contains(enemy))
            {
                foreach (var character in enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>()
                    .AssignedCharacter)
                {
                    // A listed enemy hits every character in the room one last time. A character
                    // brought to 0 or below is set to 10% of maxHealth, truncated, so 25 becomes
                    // 2.
                    character.health -= enemy.attack;
                    if (character.health <= 0)
                    {
                        character.health = (int)(0.1f * character.maxHealth);
                    }
                }
            }

            if (enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys.Contains(enemy))
            {
                enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys.Remove(enemy);
            }

            // Reports one kill to the objectives, using the Manager found on the object named
            // "Manager".
            GameEvents.eventTrigered(Objective.objectiveType.Kills, 1,
                GameObject.Find("Manager").GetComponent<Manager>());

            // The enemy is destroyed half a second after its death is handled.
            yield return new WaitForSeconds(0.5f);
            Object.Destroy(enemy.gameObject);
        }

        /// <summary>
        /// Plays one combat round every 1.5 seconds while the enemy is in combat with rounds left,
        /// until IsDead is set.
        /// </summary>
        public static IEnumerator Fight(this IEnemy enemy)
        {
            while (enemy.IsDead != true)
            {
                if (enemy.InCombat && enemy.combatRounds < roundsOfCombat)
                {
                    if (enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys == null)
                    {
                        enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys =
                            new List<IEnemy>(2);
                    }

                    if (enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys.Contains(enemy))
                    {
                        // For each character, the enemy hits first. A character at 0 or below
                        // stays at 0 and costs its Manager 10 gold. Random.Range(0,4) gives 0 to
                        // 3, so the attack effect spawns on a 1-in-4 roll, offset by up to 2, 2.5
                        // and 2. The character then hits back, and if the enemy dies that
                        // character gets the experience while the rest skip the round.
                        foreach (var character in enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>()
                            .AssignedCharacter)
                        {
                            character.health -= enemy.attack;
                            if (character.health <= 0)
                            {
                                character.health = 0;
                                character.Manager.Gold -= 10;
                            }

                            if (Random.Range(0, 4) == 2)
                            {
                                GameObject.Instantiate(enemy.attackFX, new Vector3(
                                    enemy.gameObject.transform.position.x + Random.Range(0f, 2f),
                                    enemy.gameObject.transform.position.y + Random.Range(0f, 2.5f),
                                    enemy.gameObject.transform.position.z + Random.Range(0f, 2f)), new Quaternion()
                                ).SetActive(true);
                            }

                            enemy.health -= character.Attack();
                            if (enemy.health <= 0)
                            {
                                character.addEXP(enemy.expForKill);
                                enemy.IsDead = true;
                                break;
                            }
                        }

                        // At 1.5 seconds per round, five rounds last about 7.5 seconds.
                        enemy.combatRounds++;
                        yield return new WaitForSeconds(1.5f);
                    }
                    else
                    {
                        // An enemy that is not in the list, because the room's two places were
                        // taken, leaves combat.
                        enemy.InCombat = false;
                    }
                }
                else if (enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys.Contains(enemy))
                {
                    // Clears a place still held after combat ends.
                    enemy.CurrentSpace.GetComponentInParent<RoomInterfaces.IRooms>().AssignedEnemys.Remove(enemy);
                }

                yield return null;
            }
        }

        /// <summary>
        /// A static field shared by every enemy and by both coroutines, so changing it affects all
        /// fights.
        /// </summary>
        public static int roundsOfCombat = 5;
    }
}
