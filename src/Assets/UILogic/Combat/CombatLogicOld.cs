/*
 * Runs a turn-based fight between a character and a quest enemy inside a dungeon room. Open sets
 * both stamina pools to 10 and shows the panel 2.5 seconds after the "Fight!" notice. Each Attack
 * or Defend press then resolves one exchange: it changes health and stamina, shows both attack
 * values and any damage label, and schedules closeUpResults to hide them after CloseSpeed seconds.
 * The player's bid is YourSlider's value, whose maximum follows the player's remaining stamina.
 * Victory destroys the enemy and clears it from the room; a character at zero health loads scene
 * 1.
 */
namespace Assets.UILogic.Combat
{
    using Assets.GameLogic.Base;
    using Assets.GameLogic.Character;
    using Assets.GameLogic.Enemy;
    using Assets.GameLogic.RoomInterfaces;
    using Assets.UILogic.Misc;
    using System;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    public class CombatLogicOld : MonoBehaviour
    {
        public Slider EnemySlider;

        public Slider YourSlider;
        public Character Character;

        public QuestEnemy Enemy;

        public PopUpNotification Notification;

        public Manager Manager;

        public Text YourHealthText;

        public Text EnemyHealthText;

        /// <summary>
        /// Player stamina, mirrored into YourSlider.maxValue; Attack keeps it at 2 or more, Defend
        /// keeps it at 10 or less.
        /// </summary>
        public float yourStamina;

        /// <summary>
        /// Enemy stamina, clamped to [2, 10] after every exchange and mirrored into
        /// EnemySlider.maxValue.
        /// </summary>
        public float enemyStamina;

        public Text yourDamage;
        public Text EnemyDamage;

        public Text YourAttack;
        public GameObject YourAttackGameObject;

        public Text EnemyAttack;
        public GameObject EnemyAttackGameObject;

        public iDungeonRoom Room;

        /// <summary>
        /// Seconds before closeUpResults hides the attack and damage labels.
        /// </summary>
        private float CloseSpeed = 2f;

        public void Open(Character character, QuestEnemy enemy, iDungeonRoom room)
        {
            this.Enemy = enemy;
            this.Character = character;
            this.Room = room;
            this.yourStamina = 10;
            this.enemyStamina = 10;
            this.YourSlider.maxValue = yourStamina;
            this.EnemySlider.maxValue = enemyStamina;
            this.YourHealthText.text = "Health \n" + character.health + "/" + character.maxHealth;
            this.EnemyHealthText.text = "Health \n" + enemy.health + "/" + enemy.maxHealth;
            this.Notification.open("Fight!", enemy.name);
            // Invoke looks the method up by name, so renaming setActive would silently stop the
            // panel from appearing.
            this.Invoke("setActive", 2.5f);
        }

        public void setActive()
        {
            this.gameObject.SetActive(true);
        }

        public void Attack()
        {
            // The enemy attacks only when a roll of 0-99 falls below AttackChance and it has more
            // than 3 stamina; e.g. AttackChance 40 gives a 40% chance. Otherwise it defends.
            if (UnityEngine.Random.Range(0, 100) < Enemy.AttackChance && enemyStamina > 3f)
            {
                // The enemy bids a random amount between 0 and its stamina, rounded to one
                // decimal, and pays that amount.
                var enemyAttackValue = (float)Math.Round(UnityEngine.Random.Range(0, enemyStamina), 1);

                this.enemyStamina -= enemyAttackValue;
                this.yourStamina -= (float)Math.Round(YourSlider.value, 1);

                // Ties go to the player. The loser of the exchange takes damage: the enemy takes
                // the character's Attack(), the player takes the enemy's strength.
                if (YourSlider.value >= enemyAttackValue)
                {
                    this.Enemy.health -= this.Character.Attack();
                    EnemyDamage.text = "-" + this.Character.Attack().ToString();
                    this.EnemyDamage.gameObject.SetActive(true);
                }
                else
                {
                    this.Character.health -= this.Enemy.strength;
                    yourDamage.text = "-" + this.Enemy.strength.ToString();
                    this.yourDamage.gameObject.SetActive(true);
                }

                EnemyAttack.text = enemyAttackValue.ToString();
                YourAttack.text = Math.Round(YourSlider.value, 1).ToString();
            }
            else
            {
                // When the enemy defends, it takes half the character's attack and regains 3
                // stamina, while the player still pays the slider value.
                this.Enemy.health -= this.Character.Attack() / 2;
                this.EnemyDamage.text = "-" + this.Character.Attack() / 2;
                this.EnemyDamage.gameObject.SetActive(true);
                this.EnemyAttack.text = "D";
                YourAttack.text = Math.Round(YourSlider.value, 1).ToString();
                this.enemyStamina += 3;
                this.yourStamina -= YourSlider.value;
            }

            // Victory is checked first, so if both sides reach zero in one exchange, the fight
            // counts as won.
            if (Enemy.health <= 0)
            {
                this.Notification.open("Victory!", string.Empty);
                UnityEngine.Object.Destroy(this.Enemy.gameObject); //destroys the enemy gameobject
                this.Character.InQuestCombat = false;
                this.gameObject.SetActive(false);
                this.Room.EnemysEnemy = null;
                // The labels are hidden at once here; the delayed call scheduled below still runs
                // later and has no further effect.
                this.closeUpResults();
            }
            else if (this.Character.health <= 0)
            {
                SceneManager.LoadScene(1); //defeated: the apprentice leaves the dungeon
            }

            YourAttackGameObject.SetActive(true);
            EnemyAttackGameObject.SetActive(true);

            this.Invoke("closeUpResults", CloseSpeed);

            this.YourHealthText.text = "Health \n" + this.Character.health + "/" + this.Character.maxHealth;
            this.EnemyHealthText.text = "Health \n" + this.Enemy.health + "/" + this.Enemy.maxHealth;

            // Raises the player's stamina to at least 2, so the slider never collapses; e.g.
            // bidding 9.5 from 10 leaves 0.5, which becomes 2. Attack sets no upper limit on it.
            yourStamina = Mathf.Max(2, yourStamina);
            YourSlider.maxValue = Mathf.Max(2, yourStamina);
            enemyStamina = Mathf.Min(10, Mathf.Max(2, enemyStamina));
            EnemySlider.maxValue = Mathf.Min(10, Mathf.Max(2, enemyStamina));
        }

        public void Defend()
        {
            // The enemy's bid is drawn from the slider maximum, which equals its stamina after the
            // last clamp.
            var enemyAttackValue = (float)Math.Round(UnityEngine.Random.Range(0, EnemySlider.maxValue), 1);

            // Defending always regains the player 3 stamina. If the enemy's roll succeeds, the
            // player takes half the enemy's strength and the enemy pays its bid; otherwise both
            // sides regain 3.
            if (UnityEngine.Random.Range(0, 100) < Enemy.AttackChance)
            {
                this.Character.health -= this.Enemy.strength / 2;
                this.yourDamage.text = "-" + Enemy.strength / 2;
                this.yourDamage.gameObject.SetActive(true);
                YourAttack.text = "D";
                this.yourStamina += 3;

                EnemyAttack.text = enemyAttackValue.ToString();

                this.enemyStamina -= enemyAttackValue;
            }
            else
            {
                YourAttack.text = "D";
                this.yourStamina += 3;
                EnemyAttack.text = "D";
                this.enemyStamina += 3;
            }

            if (this.Character.health <= 0)
            {
                SceneManager.LoadScene(1); //defeated: the apprentice leaves the dungeon
            }

            YourAttackGameObject.SetActive(true);
            EnemyAttackGameObject.SetActive(true);

            this.Invoke("closeUpResults", CloseSpeed);
            this.YourHealthText.text = "Health \n" + this.Character.health + "/" + this.Character.maxHealth;
            this.EnemyHealthText.text = "Health \n" + this.Enemy.health + "/" + this.Enemy.maxHealth;

            // Caps the player's stamina at 10; e.g. 9 + 3 = 12 becomes 10.
            yourStamina = Mathf.Min(10, yourStamina);
            YourSlider.maxValue = Mathf.Min(10, yourStamina);
            enemyStamina = Mathf.Min(10, Mathf.Max(2, enemyStamina));
            EnemySlider.maxValue = Mathf.Min(10, Mathf.Max(2, enemyStamina));
        }

        /// <summary>
        /// Hides both attack values and both damage labels. It is called directly on victory and
        /// through Invoke after each exchange.
        /// </summary>
        public void closeUpResults()
        {
            YourAttackGameObject.SetActive(false);
            EnemyAttackGameObject.SetActive(false);
            yourDamage.gameObject.SetActive(false);
            EnemyDamage.gameObject.SetActive(false);
        }
    }
}
