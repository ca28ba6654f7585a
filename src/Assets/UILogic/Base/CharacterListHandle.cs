/*
 * Builds and toggles a scrollable list of the player's characters, and moves a character into or
 * out of a room. One of three open methods sets the mode and header text, then OpenPanleBase
 * either hides the visible panel or rebuilds one row per character from SaveManager.GameSave and
 * shows it. Each row's CharacterPanelMap gets a back reference to this handle, the Manager and the
 * details panel. In room mode the target room is kept in Room, so a row click can later call
 * Assigne, which updates the room lists on both sides, may evict an occupant and saves the result.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using Assets.TextData;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.UILogic.Base
{
    public class CharacterListHandle : MonoBehaviour
    {
        /// <summary>
        /// Row prefab; one copy is instantiated under ContenTransform for each listed character.
        /// </summary>
        public GameObject CharacterPanel;
        /// <summary>
        /// Parent of the rows; every child is destroyed before a rebuild, and its height is resized
        /// afterwards to fit the rows.
        /// </summary>
        public Transform ContenTransform;
        public CamControl CamControl;
        public Manager Manager;
        public CharacterDetailsHandle DetailsHandle;
        public Text CountText;
        public Text LevelText;
        /// <summary>
        /// Set by whichever open method ran last; it decides which characters are listed, how they
        /// are sorted and what the level column shows.
        /// </summary>
        public CharcterListMode mode = CharcterListMode.normal;
        /// <summary>
        /// Room the list was opened for; it is only read in selectForRoom mode, for skill sorting
        /// and by rows passing it on to Assigne.
        /// </summary>
        public GameObject Room;
        // Use this for initialization
        public void Start()
        {
            // Caches scene objects; OpenPanleBase looks them up again on every open, so they are
            // refreshed before any rows are built.
            CamControl = FindObjectOfType<CamControl>();
            Manager = FindObjectOfType<Manager>();
            DetailsHandle = FindObjectOfType<CharacterDetailsHandle>();
        }

        public void OpenPanleForRoom(GameObject room)
        {
            Room = room;
            mode = CharcterListMode.selectForRoom;
            // The header shows the room's ability name cut to its first four characters, so the
            // ability's ToString text must be at least four characters long.
            LevelText.text = "Skill - " +
                             room.GetComponent<IRooms>()
                                 .Ability.ToString()
                                 .Substring(0, 4);
            // Tutorial step 5 shows only once step 4 is done and step 5 is not; setting the flag
            // stops it repeating, and the tutorial's assign highlight is hidden.
            if (!SaveManager.GameSave.TutorialBools[5]
                && SaveManager.GameSave.TutorialBools[4])
            {
                FindObjectOfType<Manager>()
                    .HelpMenu.openHelp(Tutorial
                                           .english[5]);
                SaveManager.GameSave.TutorialBools[5] = true;
                FindObjectOfType<TabTutorial>().AssignGameObject
                            .SetActive(false);
            }

            // Like the other open methods, this sets the mode and header text before calling the
            // shared builder, which closes the panel instead if it is already showing.
            OpenPanleBase();
        }
        /// <summary>
        /// normal opening
        /// </summary>
        public void OpenPanle()
        {
           mode = CharcterListMode.normal;
            LevelText.text = "Level";
            OpenPanleBase();
        }

        /// <summary>
        /// opening for quest selection
        /// </summary>
        public void OpenPanleQuest()
        {
            mode = CharcterListMode.QuestSelect;
            LevelText.text = "Level";
            OpenPanleBase();
        }
        /// <summary>
        /// Works as a toggle: an inactive panel is rebuilt from the save and shown, and an active
        /// one is only hidden. Rows are placed by a counter j shared by both loops, so away
        /// characters (normal mode only) come first and home characters continue below them.
        /// </summary>
        public void OpenPanleBase()
        {

            CamControl = FindObjectOfType<CamControl>();
            Manager = FindObjectOfType<Manager>();
            DetailsHandle = FindObjectOfType<CharacterDetailsHandle>();
            if (!gameObject.active)
            {
                // The header count shows current characters against the save's cap, e.g. 3/8.
                CountText.text = Manager.NumberOfCharecters + "/" +  SaveManager.GameSave.MaxPeoples;
                SelectionUtility.clearMenus();
                // Old rows are cleared before the rebuild so that repeated opens don't stack
                // copies of the same rows.
                foreach (Transform item in ContenTransform)
                {
                    Destroy(item.gameObject);
                }

                int j = 0;
                IEnumerable<charecterData> QuestData;
                if (mode == CharcterListMode.normal)
                {
                    // Exploring and questing characters are listed only in normal mode; a null
                    // list in the save counts as empty, so Concat never receives null.
                    QuestData =
                        SaveManager.GameSave.CharectersExploring != null
                            ? SaveManager.GameSave.CharectersExploring
                            : new List<charecterData>();
                    var questCharData = SaveManager.GameSave.CharectersOnQuests != null
                                            ? SaveManager
                                                .GameSave
                                                .CharectersOnQuests
                                            : new List
                                                <charecterData
                                            >();
                    QuestData =
                        QuestData.Concat(questCharData);

                    foreach (var character in QuestData)
                    {

                        var content = Instantiate(CharacterPanel,
                                                  ContenTransform);
                        var rect = content.GetComponent<RectTransform>();
                        // Each row is stretched to the container's right edge and placed 75 units
                        // below the previous one, starting at -45: row 0 at -45, row 1 at -120,
                        // row 2 at -195.
                        rect.localScale = new Vector3(1, 1, 1);
                        rect.offsetMax = new Vector2(0, rect.offsetMax.y);
                        rect.anchoredPosition = new Vector3(0, -45 - 75 * j);
                        var panelMap = content.GetComponent<CharacterPanelMap>();
                        // A character below full health gets an injured tag; e.g. health 40 of
                        // maxHealth 50 gives the name followed by (injured).
                        panelMap.NameText.text = character.Name +
                                                 (character.health <
                                                  character.maxHealth
                                                     ? " (injured)"
                                                     : string.Empty);

                        panelMap.LevelText.text =
                            character.level.ToString();

                        // Rank is used as an index into the save's rank names, so it must lie
                        // within RankStrings.
                        panelMap.GuildRankText.text = SaveManager.GameSave.MetaData.RankStrings[character.Rank];

                        panelMap.BaseCharcter = character;
                        // Shows armour defence and weapon attack as "defence / attack". An ID of 0
                        // means nothing is equipped and prints 0; any other ID is looked up in
                        // StaticData.ListOfEquipment. E.g. armour with defence 12 and no weapon
                        // gives "12 / 0".
                        panelMap.ArmorAndWeaponText.text =
                            (character.ArmmorID == 0
                                ? "0"
                                : StaticData.ListOfEquipment.Find(e => e.ID == character.ArmmorID)
                                    .defence
                                    .ToString()) +
                            " / " +
                            (character.WeaponID == 0
                                ? "0"
                                : StaticData.ListOfEquipment.Find(e => e.ID == character.WeaponID)
                                    .attack
                                    .ToString());

                        // Away rows default to Exploring; returning characters are relabelled
                        // below by how much of their journey home is left.
                        panelMap.RoomText.text = "Exploring";
                        if (character
                                .isReturning)
                        {
                            // The trip home takes half the time spent out
                            // (ExploringReturnStartTime minus ExploringStartTime), capped at
                            // 900,000,000,000 ticks, which is 25 hours.
                            var returnTime =
                                character
                                    .ExploringReturnStartTime
                                    .Subtract
                                        (character
                                             .ExploringStartTime);
                            // The cap is checked against the halved value, so any trip out longer
                            // than 50 hours returns in 25.
                            if ((returnTime.Ticks / 2) >
                                9000000000 * 100)
                            {
                                returnTime =
                                    new System.TimeSpan(
                                        9000000000 * 100);
                            }
                            else
                            {
                                returnTime =
                                    new System.TimeSpan(
                                        returnTime
                                            .Ticks / 2);
                            }

                            // Time already spent returning is subtracted from the trip length.
                            // E.g. 4 hours out gives a 2 hour return; 30 minutes after the return
                            // started, 1.5 hours remain and the row reads Returning. At zero or
                            // below it reads Ready to collect.
                            var curretTime =
                                System.DateTime
                                    .Now
                                    .Subtract
                                        (character
                                             .ExploringReturnStartTime);
                            returnTime = returnTime.Subtract(curretTime);
                            if (returnTime.Ticks > 0)
                            {
                                panelMap.RoomText.text = "Returning";
                            }
                            else
                            {
                                panelMap.RoomText.text = "Ready to collect";
                            }
                        }

                        // The row gets this handle, the Manager and the details panel, so its
                        // click handler can close the list and open details.
                        panelMap.handel = this;
                        panelMap.Manager = Manager;
                        panelMap.CharacterDetailsHandle = DetailsHandle;
                        // Away rows always use the same green text colour as resting characters.
                        panelMap
                            .RoomText
                            .color =
                        new Color(0.529f,
                                  1,
                                  0.552f);
                        // Even-numbered rows hide their background image, which gives alternating
                        // row shading.
                        if (j % 2 == 0)
                        {
                            content.
                                GetComponent<Image>().enabled =
                            false;
                        }

                        j++;
                    }
                }

                // Home characters come from the save's main list, with null treated as empty;
                // entries with no ID are skipped in both sorting branches.
                IEnumerable<charecterData> CharData = SaveManager.GameSave.Charecters != null ? SaveManager.GameSave.Charecters : new List<charecterData>();
                if (mode == CharcterListMode.normal || mode == CharcterListMode.QuestSelect)
                {
                    // Normal mode and quest selection list the highest level first.
                    CharData =
                    CharData.
                        Where(r => !string.IsNullOrEmpty(r.ID)).OrderByDescending(r => r.level);
                }
                else if (mode == CharcterListMode.selectForRoom)
                {
                    // Room selection ranks characters by their skill in the room's ability,
                    // highest first, converting each record through Manager.DataToCharacter; the
                    // same conversion runs again for each row's level column.
                    CharData =
                    CharData.
                        Where(r => !string.IsNullOrEmpty(r.ID)).OrderByDescending(r => Manager.DataToCharacter(r).getSkill((Room.GetComponent<IRooms>().Ability)));
                }
                foreach (var character in CharData)
                {
                    var content = Instantiate(CharacterPanel,
                                              ContenTransform);
                    var rect = content.GetComponent<RectTransform>();
                    rect.localScale = new Vector3(1, 1, 1);
                    rect.offsetMax = new Vector2(0, rect.offsetMax.y);
                    rect.anchoredPosition = new Vector3(0, -45 - 75 * j);
                    var panelMap = content.GetComponent<CharacterPanelMap>();
                    panelMap.NameText.text = character.Name +
                                             (character.health <
                                              character.maxHealth
                                                 ? " (injured)"
                                                 : string.Empty);
                    // The column shows level in normal mode and the room skill in room mode; in
                    // QuestSelect mode it is left as the prefab has it.
                    if (mode == CharcterListMode.normal)
                    {
                        panelMap.LevelText.text = character.level.ToString();
                    }
                    else if (mode == CharcterListMode.selectForRoom)//from rooms
                    {
                        panelMap.LevelText.text = Manager.DataToCharacter(character).getSkill(Room.GetComponent<IRooms>().Ability).ToString();
                    }
                        
                    panelMap.GuildRankText.text = SaveManager.GameSave.MetaData.RankStrings[character.Rank];
                    panelMap.BaseCharcter = character;
                    panelMap.ArmorAndWeaponText.text =
                        (character.ArmmorID == 0
                            ? "0"
                            : StaticData.ListOfEquipment.Find(e => e.ID == character.ArmmorID)
                                .defence
                                .ToString()) +
                        " / " +
                        (character.WeaponID == 0
                            ? "0"
                            : StaticData.ListOfEquipment.Find(e => e.ID == character.WeaponID)
                                .attack
                                .ToString());
                    panelMap.handel = this;
                    panelMap.Manager = Manager;
                    panelMap.CharacterDetailsHandle = DetailsHandle;

                    //character.Assigned to room
                    if (!string.IsNullOrEmpty(character.assignedRoom))
                    {
                        panelMap
                            .RoomText
                            .color =
                        new Color(0.95f,
                                  0.83f,
                                  0.45f);
                        panelMap.RoomText.text = GameObject.Find(character.assignedRoom).GetComponent<IRooms>().Name;
                    }

                    else
                    {
                        panelMap
                            .RoomText
                            .color =
                        new Color(0.529f,
                                  1,
                                  0.552f);
                        panelMap.RoomText.text = "Resting";
                    }

                    if (j % 2 == 0)
                    {
                        content.
                            GetComponent<Image>().enabled =
                        false;
                    }

                    j++;
                }

                // The container height leaves one spare row; e.g. three rows give (3+1)*75 = 300.
                ContenTransform.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (j+1) * 75);
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// Modes set by the three open methods. normal lists away and home characters by level,
        /// selectForRoom lists home characters by skill for Room, and QuestSelect lists home
        /// characters by level.
        /// </summary>
        public enum CharcterListMode
        {
            normal,
            selectForRoom,
            QuestSelect
        }



        /// <summary>
        /// Moves a character onto selectedGameObject, or off any room when the target is dirt or
        /// background, keeping each affected room's AssignedCharacter list in step with
        /// character.AssignedTo. A target without a child named "PathPointCenter " plus its own
        /// name changes no assignment, but the character is still marked moving and saved, and the
        /// list still closes.
        /// </summary>
        public void Assigne(Character character,
            GameObject                         selectedGameObject)
        {
            // Clears any pending manager state and keeps the old room before AssignedTo is
            // overwritten, because both branches must take the character out of that room's list.
            Manager.State = state.none;
            var prevRoom = character.AssignedTo;

            // Removes the selection marker that CharacterPanelMap.find attaches to a clicked
            // character.
            if (GameObject.FindGameObjectWithTag("Select") != null)
            {
                Destroy(GameObject.FindGameObjectWithTag("Select"));
            }

            Manager.CharacterDetailsHandle.gameObject.SetActive(false);
            Manager.RoomData.gameObject.SetActive(false);
            if (selectedGameObject
                    .transform.Find("PathPointCenter " + selectedGameObject.name) != null)
            {
                IRooms currentRoom;

                // Dirt or background counts as unassigning, but only in the main game scene: the
                // character leaves its old room and wanders.
                if (selectedGameObject.tag == "Dirt" ||
                    selectedGameObject.tag == "Background")
                {
                    if (Manager.SceenType == SceenType.MainGame)
                    {
                        character.AssignedTo = null;

                        if (prevRoom != null)
                        {
                            currentRoom = prevRoom
                                              .gameObject
                                              .GetComponent<
                                                      IRooms>();
                            // A room's list may still be null, so it is created before use.
                            if (currentRoom.AssignedCharacter == null)
                            {
                                currentRoom.AssignedCharacter =
                                    new List<Character>();
                            }

                            if (currentRoom.AssignedCharacter.Contains(character))
                            {
                                currentRoom.AssignedCharacter.Remove(character);
                            }
                        }
                        character.Wandering = true;
                    }
                }
                
                // Any other target is treated as a room: the character leaves its previous room's
                // list and is added to the new one once.
                if (selectedGameObject.tag != "Dirt" &&
                    selectedGameObject.tag != "Background")
                {
                    character.AssignedTo = selectedGameObject;

                    if (prevRoom != null)
                    {
                        currentRoom = prevRoom.gameObject.GetComponent<IRooms>();
                        if (currentRoom.AssignedCharacter == null)
                        {
                            currentRoom.AssignedCharacter = new List<Character>();
                        }

                        if (currentRoom.AssignedCharacter.Contains(character))
                        {
                            currentRoom.AssignedCharacter.Remove(character);
                        }
                    }

                    var assignedToRoom = character
                        .AssignedTo
                        .GetComponent<IRooms>();

                    if (assignedToRoom.AssignedCharacter == null)
                    {
                        assignedToRoom.AssignedCharacter = new List<Character>();
                    }

                    if (!assignedToRoom
                            .AssignedCharacter
                            .Contains(character))
                    {
                        assignedToRoom
                            .AssignedCharacter.Add(character);
                    }

                    character.Wandering = false;

                    // Null entries are dropped before occupants are counted, so they don't take up
                    // a place.
                    assignedToRoom.AssignedCharacter =
                        assignedToRoom.AssignedCharacter.
                            FindAll(e => e != null);
                    // Rooms in the main game hold at most two. A third arrival evicts the occupant
                    // with the lowest skill in the room's ability, and never the newcomer; e.g.
                    // occupants A (skill 3) and B (skill 8) plus newcomer C means A is removed.
                    if (assignedToRoom.AssignedCharacter.Count >
                        2 &&
                        Manager.SceenType == SceenType.MainGame)
                    {
                        var charRemove =
                            assignedToRoom.AssignedCharacter.
                                OrderBy(e
                                            =>
                                            e.
                                                getSkill(assignedToRoom
                                                        .
                                                        Ability)).
                                First(e => e != character);
                        assignedToRoom.AssignedCharacter.Remove(charRemove);
                        // The evicted occupant swaps into the newcomer's previous room, and that
                        // room is saved; if the newcomer came from no room, the evicted one is
                        // left unassigned and wanders.
                        if (prevRoom == null)
                        {
                            charRemove.AssignedTo = null;
                            charRemove.Wandering = true;
                            charRemove.isMoveing = true;
                            Manager.saveCharecter(charRemove);
                        }
                        else
                        {
                            currentRoom =
                                prevRoom
                                    .gameObject
                                    .
                                    GetComponent<
                                        IRooms>();
                            charRemove.AssignedTo = prevRoom;
                            charRemove.isMoveing = true;
                            currentRoom.AssignedCharacter.
                                Add(charRemove);
                            Manager.saveGameRoom(prevRoom.gameObject,
                                currentRoom);
                            Manager.saveCharecter(charRemove);
                        }
                    }

                    // A room that is not a production, training, dungeon or spell school room
                    // triggers a warning that it produces nothing.
                    if (!(assignedToRoom is IProductionRoom
                          || assignedToRoom is ITrainingRoom
                          || assignedToRoom is iDungeonRoom
                          || assignedToRoom is ISpellSchool))
                    {
                        Manager.HelpMenu.
                        openHelp("The room you have assigned the apprentices to does not produce anything. The apprentices will relax here but you may want to put them in a different room.");
                    }

                    // The first assignment also shows a one-time tutorial message, guarded by
                    // tutorial flag 9.
                    if (!SaveManager.GameSave.TutorialBools[9])
                    {
                        SaveManager.GameSave.TutorialBools[9] = true;
                        Manager.HelpMenu.
                        openHelp("Excellent you have assigned your first apprentices, you can assign up to 2 apprentices to a room. You can drag recruits to new rooms.");
                    }
                }
            }

            // Saving runs in every case: the destination room if there is one, then the character,
            // and then the list closes.
            character.isMoveing = true;
            if (character.AssignedTo != null)
            {
                Manager.saveGameRoom(character.AssignedTo.gameObject,
                    character
                        .AssignedTo.gameObject.GetComponent<IRooms>());
            }

            Manager.saveCharecter(character);
            gameObject.SetActive(false);
        }
    }
}
