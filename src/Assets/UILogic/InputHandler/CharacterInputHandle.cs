/*
 * Handles pointer input on a character. A click that isn't part of a drag collects from the
 * character's production room if it is ready; otherwise it levels the character up if ready, or
 * else opens its details. Dragging shows a silhouette under the pointer and, in the main town,
 * sets an edge-scroll offset that Update applies to the camera every frame. Ending the drag
 * assigns the character to the room under the pointer and keeps each room's AssignedCharacter list
 * in step with AssignedTo. It then saves both through the Manager. In quest scenes the target is
 * narrowed to one neighbouring grid room.
 */
namespace Assets.UILogic.InputHandler
{
    using Assets.GameLogic.Base;
    using Assets.GameLogic.Character;
    using Assets.GameLogic.RoomInterfaces;
    using Assets.GameLogic.Webservices;
    using Assets.UILogic.Base;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.SceneManagement;

#pragma warning disable CC0021 // Use nameof

    [RequireComponent(typeof(Character))]
    internal class CharacterInputHandle : MonoBehaviour, IBeginDragHandler, IPointerClickHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Cached in Start; RequireComponent makes sure the component exists.
        /// </summary>
        private Character character;

        public Manager manager;

        /// <summary>
        /// Per-frame camera offsets set by OnDrag and applied by Update. OnDrag only fires when the
        /// pointer moves, so a pointer held still at a screen edge keeps scrolling until OnEndDrag
        /// resets them.
        /// </summary>
        private float xadd = 0f;

        private float yadd = 0f;

        /// <summary>
        /// Bounds at orthographic size 10, widened in Update by (10 - orthographicSize) as in the
        /// room input handler.
        /// </summary>
        public float xMax = -27f;

        public float yMax = -13f;

        public float xMin = -47f;

        public float yMin = -35f;

        // Use this for initialization
        public void Start()
        {
            this.character = this.gameObject.GetComponent<Character>();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Starting a drag always ends build mode, and the state stays dragCharecter until
            // OnEndDrag resets it to none.
            this.manager.endBuildMode();
            this.manager.State = state.dragCharecter;
            Debug.Log("Drag begin");
        }

        // Update is called once per frame
        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Every character carrying this component checks for Escape, and the first one to
                // see it loads scene 0.
                SceneManager.LoadScene(0);
            }

            if (xadd != 0 || yadd != 0)
            {
                // Same clamp as room panning; e.g. at size 5 X stays within [-52, -22].
                var X = Mathf.Max(Mathf.Min(manager.camera.transform.position.x + xadd, xMax + (10 - manager.camera.orthographicSize)), xMin - (10 - manager.camera.orthographicSize));
                var Y = Mathf.Max(Mathf.Min(manager.camera.transform.position.y + yadd, yMax + (10 - manager.camera.orthographicSize)), yMin - (10 - manager.camera.orthographicSize));
                manager.camera.transform.position = new Vector3(X, Y, -10);
                
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Pointer release at the end of a drag also raises a click; this check ignores it.
            if (!eventData.dragging)
            {
                if(GameObject.FindGameObjectWithTag("Select") != null)
                {
                    Destroy(GameObject.FindGameObjectWithTag("Select"));
                }

                manager.RoomData.gameObject.SetActive(false);

                // Collection comes first, then level-up, and the details panel opens only when
                // neither applies.
                if (this.character.AssignedTo != null && this.character.AssignedTo.GetComponent<IProductionRoom>() != null
                    && this.character.AssignedTo.GetComponent<IProductionRoom>().isReadyForColection)
                {
                    Assets.UILogic.Base.SelectionUtility.clearMenus();
                    this.character.AssignedTo.GetComponent<IProductionRoom>().OnClick();
                }
                else if (this.character.readyToLevel())
                {
                    SelectionUtility.clearMenus();
                    GameObject myGameObject = Instantiate(this.manager.SelectCharObject, this.gameObject.transform, false);
                    myGameObject.tag = "Select";
                    this.character.click();
                    manager.AudioSource.clip = manager.CharcterLevelUpAudioClip;
                    manager.AudioSource.Play();
                    // Tutorial flag 7 in the save makes the level-up help appear only once per
                    // save.
                    if (!SaveManager.GameSave.TutorialBools[7])
                    {
                        SaveManager.GameSave.TutorialBools[7] = true;
                        manager.HelpMenu.openHelp(@"One of your characters has leveled up, their health has increased so they will be of more use in combat. Characters gain more experience in rooms they have a high skill at working.");
                    }

                }
                else
                {
                    GameObject myGameObject = Instantiate(this.manager.SelectCharObject, this.gameObject.transform,false);
                    myGameObject.tag = "Select";
                    this.character.click();
                    manager.CharacterDetailsHandle.openCharacterDetails(this.character);
                }
            }
           
        }

        public void OnDrag(PointerEventData eventData)
        {
            
            if (manager.SceenType == SceenType.MainGame)
            {
                xadd = 0f;
                yadd = 0f;
                // 120 pixel bands along each screen edge scroll the camera at 5 units per second;
                // e.g. on a 1920 pixel wide screen, x above 1800 scrolls right.
                if(eventData.position.x > Screen.width - 120)
                {
                    xadd = 5f * Time.deltaTime;
                }
                else if (eventData.position.x < 120f)
                {
                    xadd = -5f * Time.deltaTime;
                }

                if (eventData.position.y > Screen.height - 120)
                {
                    yadd = (5f * Time.deltaTime);
                }
                else if (eventData.position.y < 120f)
                {
                    yadd = (-5f * Time.deltaTime);
                }
            }
                
            // The silhouette follows the pointer in every scene, at z 0, though edge scrolling
            // happens only in the main town.
            manager.CharacterSiloet.gameObject.SetActive(true);
            this.manager.CharacterSiloet.gameObject.transform.position =
                new Vector3(manager.camera.ScreenToWorldPoint(eventData.position).x, manager.camera.ScreenToWorldPoint(eventData.position).y, 0);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            xadd = 0f;
            yadd = 0f;

            this.manager.CharacterSiloet.gameObject.SetActive(false);
            this.manager.State = state.none;
            // Captured before any reassignment so the character can later be removed from this
            // room's list, or a displaced character sent here.
            GameObject oldRoom = this.character.AssignedTo;
            if (GameObject.FindGameObjectWithTag("Select") != null)
            {
                Destroy(GameObject.FindGameObjectWithTag("Select"));
            }

            this.manager.CharacterDetailsHandle.gameObject.SetActive(false);
            this.manager.RoomData.gameObject.SetActive(false);

            IRooms assignedRoom;
            GameObject assignedGameObject;

            // A drop on part of another character, whose parent holds a Character, targets that
            // character's room, which may be null.
            if (eventData.pointerCurrentRaycast.gameObject != null && eventData.pointerCurrentRaycast.gameObject.transform.parent != null
                && eventData.pointerCurrentRaycast.gameObject.transform.parent.gameObject.GetComponent<Character>() != null)
            {
                assignedGameObject = eventData.pointerCurrentRaycast.gameObject.transform.parent.gameObject.GetComponent<Character>().AssignedTo;
            }
            else
            {
                assignedGameObject = eventData.pointerCurrentRaycast.gameObject;
            }




            // In a quest, a drop while the character is still moving is ignored. It returns before
            // saving, though the state was already reset and the silhouette hidden.
            if (this.manager.SceenType == SceenType.Quest && this.character.isMoveing)
            {
                return;
            }

            else if (this.manager.SceenType == SceenType.Quest)
            {
                // Room names are "x,y", and oldRoom must be non-null and named that way, or the
                // lookup or Parse throws. Neighbours depend on row parity: from "4,3" they are N
                // "4,4", S "5,2", W "4,2", E "5,4"; from "4,2" they are N "3,3", S "4,1", W "3,1",
                // E "4,3".
                int RoomX = int.Parse(oldRoom.name.Split(',')[0]);
                int RoomY = int.Parse(oldRoom.name.Split(',')[1]);
                int odd = (RoomY) % 2;
                string Nname = (RoomX - (1 - odd)) + "," + (RoomY + 1);
                odd = (RoomY - 1) % 2;
                string Sname = (RoomX + (1 - odd)) + "," + (RoomY - 1);
                odd = (RoomY) % 2;
                string Wname = (RoomX - (1 - odd)) + "," + (RoomY - 1);
                odd = (RoomY) % 2;
                string Ename = (RoomX + (odd)) + "," + (RoomY + 1);

                // A target that isn't a direct neighbour is replaced by the one neighbour in its
                // direction, using odd = RoomY % 2 as last set. E.g. from "4,3" toward "9,9": 4 >
                // 9 fails and 3 > 9 fails, so E "5,4" is chosen. GameObject.Find returns null when
                // no room has that name.
                if (assignedGameObject != null && assignedGameObject.name != Nname && assignedGameObject.name != Sname && assignedGameObject.name != Wname && assignedGameObject.name != Ename)
                {
                    if (RoomX > int.Parse(assignedGameObject.name.Split(',')[0]) - (1 - odd))
                    {
                        if (RoomY > int.Parse(assignedGameObject.name.Split(',')[1]))
                        {
                            Debug.Log("Up");
                            assignedGameObject = GameObject.Find(Wname);
                        }
                        else
                        {
                            Debug.Log("Right");
                            assignedGameObject = GameObject.Find(Nname);
                        }
                    }
                    else
                    {
                        if (RoomY > int.Parse(assignedGameObject.name.Split(',')[1]))
                        {
                            Debug.Log("Left");
                            assignedGameObject = GameObject.Find(Sname);
                        }
                        else
                        {
                            Debug.Log("Down");
                            assignedGameObject = GameObject.Find(Ename);
                        }

                    }
                }
            }

            // Only objects with a child named "PathPointCenter " plus their own name count as
            // rooms. Any other drop leaves the assignment unchanged, but still marks the character
            // moving and saves it.
            if (assignedGameObject != null && assignedGameObject.transform.Find("PathPointCenter " + assignedGameObject.name) != null)
            {
                // In the main town, dropping on Dirt or Background unassigns the character,
                // removes it from its old room and sets it wandering; in a quest, nothing happens.
                if (assignedGameObject.tag == "Dirt" || assignedGameObject.tag == "Background")
                {
                    if (this.manager.SceenType == SceenType.MainGame)
                    {
                        this.character.AssignedTo = null;
                        if (oldRoom != null)
                        {
                            assignedRoom = oldRoom.gameObject.GetComponent<IRooms>();
                            if (assignedRoom.AssignedCharacter == null)
                            {
                                // Rooms create their character list on first use.
                                assignedRoom.AssignedCharacter = new List<Character>();
                            }

                            if (assignedRoom.AssignedCharacter.Contains(this.character))
                            {
                                assignedRoom.AssignedCharacter.Remove(this.character);
                            }
                        }

                        this.character.Wandering = true;
                    }
                }

                // Removing before adding, with Contains on both sides, keeps the character in at
                // most one list. Dropping on its own room removes it and adds it back.
                if (assignedGameObject.tag != "Dirt" && assignedGameObject.tag != "Background")
                {
                    this.character.AssignedTo = assignedGameObject;
                    if (oldRoom != null)
                    {
                        assignedRoom = oldRoom.gameObject.GetComponent<IRooms>();
                        if (assignedRoom.AssignedCharacter == null)
                        {
                            assignedRoom.AssignedCharacter = new List<Character>();
                        }

                        if (assignedRoom.AssignedCharacter.Contains(this.character))
                        {
                            assignedRoom.AssignedCharacter.Remove(this.character);
                        }
                    }

                    // The target is assumed to carry an IRooms component.
                    assignedRoom = this.character.AssignedTo.GetComponent<IRooms>();
                    if (assignedRoom.AssignedCharacter == null)
                    {
                        assignedRoom.AssignedCharacter = new List<Character>();
                    }

                    if (!assignedRoom.AssignedCharacter.Contains(this.character))
                    {
                        assignedRoom.AssignedCharacter.Add(this.character);
                    }

                    this.character.Wandering = false;

                    // A main town room holds at most two characters. When a third arrives, the
                    // member with the lowest skill in the room's Ability, other than the dragged
                    // character, is displaced. It moves to the dragged character's old room, or
                    // wanders if there was none.
                    if (assignedRoom.AssignedCharacter.Count > 2 && manager.SceenType == SceenType.MainGame)
                    {
                        var removeMembre = assignedRoom.AssignedCharacter.OrderBy(e => e.getSkill(assignedRoom.Ability)).Where(e => e != this.character).First();
                        assignedRoom.AssignedCharacter.Remove(removeMembre);
                        if (oldRoom == null)
                        {
                            removeMembre.AssignedTo = null;
                            removeMembre.Wandering = true;
                            removeMembre.isMoveing = true;
                            manager.saveCharecter(removeMembre);
                        }
                        else
                        {
                            IRooms oldAssignedRoom = oldRoom.gameObject.GetComponent<IRooms>();
                            removeMembre.AssignedTo = oldRoom;
                            removeMembre.isMoveing = true;
                            oldAssignedRoom.AssignedCharacter.Add(removeMembre);
                            manager.saveGameRoom(oldRoom.gameObject, oldAssignedRoom);
                            manager.saveCharecter(removeMembre);
                        }
                        
                    }

                    // Shown on every drop into a room that is none of production, training,
                    // dungeon or spell school.
                    if(!(assignedRoom is IProductionRoom) && !(assignedRoom is ITrainingRoom) 
                        && !(assignedRoom is iDungeonRoom) && !(assignedRoom is ISpellSchool) )
                    {
                        manager.HelpMenu.openHelp(@"The room you have assigned the apprentices to does not produce anything. The apprentices will relax here but you may want to put them in a different room.");
                    }
                }
            }

            // Every drop that gets this far marks the character as moving, even when its room
            // didn't change.
            this.character.isMoveing = true;

            if (this.character.AssignedTo != null)
            {
                manager.saveGameRoom(this.character.AssignedTo.gameObject, this.character.AssignedTo.gameObject.GetComponent<IRooms>());
            }
            manager.saveCharecter(this.character);
        }
    }
}
