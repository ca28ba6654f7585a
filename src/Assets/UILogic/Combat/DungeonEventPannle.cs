/*
 * Fills a dungeon event panel from a DungeonRoomEvent. open copies the description and both option
 * texts into the UI, and keeps the event, the character and the two option skill types in public
 * fields. The Manager is looked up from the scene each time the panel opens.
 */
namespace Assets.UILogic.Combat
{
    using Assets.GameLogic.Base;
    using Assets.GameLogic.Character;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class DungeonEventPannle : MonoBehaviour
    {
        public Manager Manager;

        public Text MainDescriptionText;

        public Text Option1Text;

        public Text Option2Text;

        public Abilitys SkillTypeOption1;

        public Abilitys SkillTypeOption2;

        public Character Character;

        public DungeonRoomEvent DungeonRoomEvent;

        public void open(DungeonRoomEvent eDungeonRoomEvent, Character character)
        {
            this.DungeonRoomEvent = eDungeonRoomEvent;
            // This replaces any Manager assigned in the inspector with the first one found in the
            // loaded scene.
            Manager = UnityEngine.Object.FindObjectOfType<Manager>(); //grabs the manager form the scene
            Character = character;
            this.MainDescriptionText.text = eDungeonRoomEvent.Discription;
            this.Option1Text.text = eDungeonRoomEvent.Option1Description;
            this.Option2Text.text = eDungeonRoomEvent.Option2Description;
            this.SkillTypeOption1 = eDungeonRoomEvent.Option1SkillType;
            this.SkillTypeOption2 = eDungeonRoomEvent.Option2SkillType;
        }
    }
}
