/*
 * Starts a fight for a list of characters against a list of quest enemies in a dungeon room: Open
 * stores the participants and room, shows a "Fight!" notification, and reveals the combat panel
 * after a delay.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Enemy;
using Assets.GameLogic.Events;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Spells;
using Assets.GameLogic.Webservices;
using Assets.UILogic.Misc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.Combat
{
    public class CombatLogic : MonoBehaviour
    {
        public List<Character> Character;
        public List<QuestEnemy> Enemy;
        public PopUpNotification Notification;
        public Manager Manager;
        public Text YourHealthText;
        public Text EnemyHealthText;
        public iDungeonRoom Room;
        float CloseSpeed = 2.0f;

        public void Open(List<Character> character, List<QuestEnemy> enemy, iDungeonRoom room)
        {
            Enemy = enemy;
            Character = character;
            Room = room;
            Notification.open("Fight!", string.Empty);
            // Invoke looks the method up by name, so renaming setActive stops the panel from ever
            // appearing; the 2.5-second delay lets the notification show first.
            Invoke("setActive", 2.5f);
        }

        public void setActive()
        {
            gameObject.SetActive(true);
        }

        public void castSpell(Spells spell, QuestEnemy enemy)
        {

        }

        public void Attack()
        {

        }

        public void Defend()
        {

        }


        public void closeUpResults()
        {

        }
    }

}
