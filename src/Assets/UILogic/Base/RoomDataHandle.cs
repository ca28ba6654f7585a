/*
 * Refreshes the selected room's info panel every frame with its name, assigned workers out of 2,
 * the first four letters of its ability, and a status line. For production rooms the status is the
 * remaining time or "Needs Worker", and the speed-up or warehouse button is chosen. For other
 * rooms the time is cleared and the quest button shows only for room ID 26. TimeButton reads the
 * status text Update wrote and either opens the character list for assigning or the boost panel.
 */
using Assets.Extensions;
using Assets.GameLogic.Base;
using Assets.GameLogic.Webservices;
using Assets.UILogic.Boost;
using Assets.GameLogic.Character;
using Assets.GameLogic.RoomInterfaces;
using System.Linq;
using System;
using UnityEngine.UI;
using Assets.TextData;


namespace Assets.UILogic.Base
{
    using UnityEngine;

    public class RoomDataHandle : MonoBehaviour
    {
        public Text RoomdatanameText;
        public Text RoomDataTimeText;
        public Text RoomDataAbilityText;
        public IRooms room;
        IProductionRoom proom;
        public GameObject RoomGameObject;
        public GameObject SpeedupGameObject;
        public GameObject PersonGameObject;
        public GameObject WarehouseGameObject;
        public GameObject StartQuestGameObject;
        public BoostHandel BoostHandel;
        public CharacterListHandle AssigneList;
        public Manager Manager;
        public void Update()
        {
            if (room != null)
            {
                this.RoomdatanameText.text = room.Name;
                // Substring(0, 4) needs an ability name of at least four characters.
                this.RoomDataAbilityText.text = room.AssignedCharacter.Count + "/2 - " + room.Ability.ToString().Substring(0, 4);

                // The production component is taken from RoomGameObject, not from room, and kept
                // in proom for boost.
                if (RoomGameObject.GetComponent<IProductionRoom>() != null)
                {
                    this.RoomDataTimeText.text = "Needs Worker";
                    StartQuestGameObject.SetActive(false);
                    try
                    {
                        proom = RoomGameObject.GetComponent<IProductionRoom>();
                        if (proom.AssignedCharacter.Count > 0)
                        {
                            // Remaining seconds are the points left divided by the workers' summed
                            // skill in the room's ability, capped at RoomExtensions.maxAdd; 600
                            // points left with skills 20 and 40 and a higher cap gives 10 seconds.
                            // A zero skill sum throws here, and the catch then skips the button
                            // updates for that frame.
                            TimeSpan TS = new TimeSpan(0, 0, (proom.NeededPoints - proom.pointsGained) / Mathf.Min(proom.AssignedCharacter.Select(s => s.getSkill(proom.Ability)).Sum(), RoomExtensions.maxAdd));
                            this.RoomDataTimeText.text = "T: " + TS.Hours + " : " + TS.Minutes + " : " + TS.Seconds;
                            // Once the points reach the goal, "Completed" replaces the countdown.
                            if (proom.pointsGained >= proom.NeededPoints)
                            {
                                this.RoomDataTimeText.text = "Completed";
                            }
                        }
                        // CanBoost sets the speed-up button first; the room ID check below then
                        // has the final word.
                        if (proom.CanBoost)
                        {
                            this.SpeedupGameObject.SetActive(true);
                            this.WarehouseGameObject.SetActive(false);
                        }
                        else
                        {
                            this.SpeedupGameObject.SetActive(false);
                        }
                        
                        // Room ID 6 shows the warehouse button and never the speed-up button.
                        if (proom.ID == 6)
                        {
                            this.WarehouseGameObject.SetActive(true);                            
                            this.SpeedupGameObject.SetActive(false);
                        }
                        else
                        {
                            this.WarehouseGameObject.SetActive(false);
                        }
                    }
                    catch
                    {

                    }
                }
                else if (RoomGameObject.GetComponent<IRooms>() != null)
                {
                    this.SpeedupGameObject.SetActive(false);
                    this.RoomDataTimeText.text = string.Empty;
                    if (room.ID == 26)
                    {
                        StartQuestGameObject.SetActive(true);
                    }
                    else
                    {
                        WarehouseGameObject.SetActive(false);
                        StartQuestGameObject.SetActive(false);
                    }
                }
            }
        }        

        public void AssigneFromList()
        {
            // Loads the CharacterPanel prefab into the Manager's canvas, inset 130 from the top
            // and 85 from the bottom, and opens it for this room.
            var go = Instantiate((GameObject)Resources.Load("CharacterPanel"), Manager.uiCanves.transform);
            go.GetComponent<RectTransform>().offsetMax = new Vector2(0, -130);
            go.GetComponent<RectTransform>().offsetMin = new Vector2(0, 85);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.GetComponentInChildren<CharacterListHandle>().OpenPanleForRoom(RoomGameObject);
        }

        public void boost()
        {
            // Uses proom as the last production-room refresh left it.
            BoostHandel.open(proom);
        }

        public void TimeButton()
        {
            // Chooses by the shown text, so this string must match the one Update writes.
            if (this.RoomDataTimeText.text == "Needs Worker")
            {
                AssigneFromList();
            }
            else
            {
                boost();
            }
        }
    }
}
