/*
 * Forwards a pointer click on this game object to the OnClick of the IRooms component on the same
 * object.
 */
using Assets.GameLogic.RoomInterfaces;
using UnityEngine;

namespace Assets.GameLogic.Base
{
    internal class Select : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
    {
        public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            gameObject.GetComponent<IRooms>().OnClick();
        }
    }
}
