/*
 * Builds the build menu and keeps it current. loadContent clears any old rows, makes a throwaway
 * instance of each room type id 1 to 26 except 21, and sorts them by unlockCost. It then
 * instantiates one row prefab per room and fills its BuildButtonDetails from that room.
 * UpdateState runs every frame and refreshes each row from the save and Manager.Gold. Step 2 of
 * the tutorial is shown once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.GameLogic.Base;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using Assets.TextData;
using UnityEngine;

namespace Assets.UILogic.Base
{
    /// <summary>
    /// The build menu: a row for every room that can be built in the village
    /// </summary>
    public class AddBuildButtons : MonoBehaviour
    {
        public GameObject BuildButtonGameObject;
        public GameObject ContentGameObject;
        public Manager Manager;
        /// <summary>
        /// rows and rooms are parallel lists, filled in the same loop: rows[i] is the row of
        /// rooms[i], and UpdateState pairs them by index.
        /// </summary>
        private List<BuildButtonDetails> rows = new List<BuildButtonDetails>();
        private List<IRooms> rooms = new List<IRooms>();

        public void loadContent()
        {
            Manager = FindObjectOfType<Manager>();
            foreach (Transform item in ContentGameObject.transform)
            {
                Destroy(item.gameObject);
            }
            rows.Clear();
            rooms.Clear();

            var buildable = new List<IRooms>();
            for (int id = 1; id <= 26; id++)
            {
                if (id != 21)
                {
                    buildable.Add((IRooms)Activator.CreateInstance(IDMap.getRoomType(id)));
                }
            }

            int i = 0;
            // OrderBy is a stable sort, so rooms with the same unlockCost keep their id order.
            foreach (IRooms room in buildable.OrderBy(r => r.unlockCost))
            {
                var content = Instantiate(BuildButtonGameObject, ContentGameObject.transform);
                content.name = "BuildRow" + room.ID;
                var rect = content.GetComponent<RectTransform>();
                rect.localScale = new Vector3(1, 1, 1);
                // Each row sits 170 units below the one before, starting at -90; the third row (i
                // = 2) lands at -90 - 340 = -430.
                rect.anchoredPosition = new Vector2(0, -90 - 170 * i);
                var details = content.GetComponent<BuildButtonDetails>();
                details.ID = room.ID;
                details.Gem = room.Gem;
                details.Manager = Manager;
                details.NameText.text = room.Name;
                details.DescriptionText.text = room.Description;
                // Takes the first asset loaded from the room's imageFolder as a texture and cuts a
                // 500 by 500 sprite from its lower-left corner, with its pivot at (0, 0).
                details.RoomImage.sprite = Sprite.Create((Texture2D)Resources.LoadAll(room.imageFolder)[0], new Rect(0, 0, 500, 500), new Vector2());
                rows.Add(details);
                rooms.Add(room);
                i++;
            }
            // The content height is 170 per row so the scroll area covers every row; 25 rows give
            // 4250.
            ContentGameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(ContentGameObject.GetComponent<RectTransform>().sizeDelta.x, 170 * i);

            // Step 2 is shown only after step 1 (the mission book) has been seen, and its flag is
            // set so it never shows again.
            if (!SaveManager.GameSave.TutorialBools[2] && SaveManager.GameSave.TutorialBools[1])
            {
                Manager.HelpMenu.openHelp(Tutorial.english[2]);
                SaveManager.GameSave.TutorialBools[2] = true;
            }
        }

        /// <summary>
        /// shows each room's count in the deck, its cost and whether it is unlocked; only a room that can be built now has its build button on
        /// </summary>
        public void UpdateState()
        {
            for (int i = 0; i < rows.Count; i++)
            {
                var details = rows[i];
                var room = rooms[i];
                int inDeck = SaveManager.GameSave.RoomsInDeck.Count(e => e == details.ID);
                // unlockCost is compared with the guild level, not with gold. With unlockCost 3
                // and level 2 the row is locked and reads "Unlocks at guild level 3".
                bool locked = room.unlockCost > SaveManager.GameSave.GuildLevel;
                details.DeckText.text = "In deck: " + inDeck;
                details.CostText.text = locked ? "Unlocks at guild level " + room.unlockCost : "Cost: " + room.BaseCost + " gold";
                details.LockedGameObject.SetActive(locked);
                // Build needs all three: the room is unlocked, at least one copy is in the deck,
                // and the gold covers BaseCost.
                details.BuildButton.interactable = !locked && inDeck > 0 && Manager.Gold >= room.BaseCost;
            }
        }

        /// <summary>
        /// keeps the rows right while the menu is open, as rooms are crafted
        /// </summary>
        public void Update()
        {
            // Runs every frame while the component is enabled; before loadContent has filled rows,
            // nothing is updated.
            UpdateState();
        }
    }
}
