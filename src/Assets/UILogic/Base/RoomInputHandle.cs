/*
 * Handles pointer input on a room object. A click in the main town clears the previous selection
 * and menus, selects this room unless it is Dirt, Background or a raid is running, then runs the
 * room's own click behaviour and any active spell at the room's position. Dragging on a room pans
 * the shared camera instead, clamped to bounds that widen as the camera zooms in. Both paths stop
 * the camera from following its target before doing anything else.
 */
namespace Assets.UILogic.Base
{
    using Assets.GameLogic.Base;
    using Assets.GameLogic.RoomInterfaces;
    using UnityEngine;
    using UnityEngine.EventSystems;

    internal class RoomInputHandle : MonoBehaviour, IBeginDragHandler, IPointerClickHandler, IDragHandler, IEndDragHandler
    {
        public Manager manager;

        /// <summary>
        /// Screen position of the previous drag event; each OnDrag moves the camera by the
        /// difference from it and then stores the new position, so the movement is incremental.
        /// </summary>
        private Vector2 lastPointVector2;
        /// <summary>
        /// World units moved per screen pixel dragged; e.g. a 100 pixel drag moves the camera 2
        /// units.
        /// </summary>
        private float camSpeed = 0.02f;


        /// <summary>
        /// The four bounds hold at orthographic size 10; OnDrag widens them by (10 -
        /// orthographicSize).
        /// </summary>
        public float xMax = -27f;

        public float yMax = -13f;

        public float xMin = -47f;

        public float yMin = -35f;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (this.manager.SceenType == SceenType.MainGame) //Means in main town
            {
                SelectionUtility.clearRoomData();
                SelectionUtility.clearMenus();
                this.manager.CamControl.stopFollowing();
                // Removes the highlight left by the previous selection before a new one can be
                // made.
                if (GameObject.FindGameObjectWithTag("Select") != null)
                {
                    Destroy(GameObject.FindGameObjectWithTag("Select"));
                }

                IRooms room;
                if (this.gameObject.GetComponent<IRooms>() != null)
                {
                    room = this.gameObject.GetComponent<IRooms>();
                    // Dirt and Background can't be selected, and nothing can be selected during a
                    // raid; the room details panel is hidden instead.
                    if (room.Name != "Dirt" && room.Name != "Background" && !manager.Raid.isInRaid)
                    {
                        this.manager.RoomData.room = room;
                        this.manager.RoomData.RoomGameObject = this.gameObject;
                        // Parented to the room with worldPositionStays false, so the highlight
                        // sits at the room's local origin and moves with it.
                        GameObject myGameObject = Instantiate(this.manager.SelectObject, this.gameObject.transform, false);
                        myGameObject.tag = "Select";
                        this.manager.RoomData.gameObject.SetActive(true);
                    }
                    else
                    {
                        this.manager.RoomData.gameObject.SetActive(false);
                    }

                }
                else
                {
                    // Objects without an IRooms component ignore the click; returning here also
                    // keeps room.OnClick from running on an unassigned variable.
                    return;
                }


                // Runs even for Dirt, Background or during a raid, since only the selection was
                // skipped above.
                room.OnClick();

                if (this.manager.SpellManager != null)
                {
                    this.manager.SpellManager.Run(this.gameObject.transform.position);
                }

                // A click made while exactly two touches are down does not end build mode.
                if (this.manager.State == state.buildMode && Input.touchCount != 2)
                {
                    this.manager.endBuildMode();
                }
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            this.manager.CamControl.stopFollowing();
            this.lastPointVector2 = eventData.position;
            SelectionUtility.clearRoomData();
            SelectionUtility.clearMenus();
        }

        public void OnDrag(PointerEventData eventData)
        {
            this.manager.CamControl.stopFollowing();
            if (GameObject.FindGameObjectWithTag("Select") != null)
            {
                Destroy(GameObject.FindGameObjectWithTag("Select"));
            }

            // Panning is skipped while two touches are down.
            if (Input.touchCount != 2)
            {
                // The delta is last minus current, so the camera moves opposite to the finger. At
                // size 10, X is clamped to [-47, -27]; at size 5, to [-52, -22].
                var X = Mathf.Max(Mathf.Min(this.manager.camera.transform.position.x + ((this.lastPointVector2.x - eventData.position.x) * this.camSpeed), xMax + (10 - manager.camera.orthographicSize)), xMin - (10 - manager.camera.orthographicSize));
                var Y = Mathf.Max(Mathf.Min(this.manager.camera.transform.position.y + ((this.lastPointVector2.y - eventData.position.y) * this.camSpeed), yMax + (10 - manager.camera.orthographicSize)), yMin - (10 - manager.camera.orthographicSize));
                // z is reset to -10 on every move.
                manager.camera.transform.position = new Vector3(X, Y, -10);
                this.lastPointVector2 = eventData.position;
            }

        }

        public void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
