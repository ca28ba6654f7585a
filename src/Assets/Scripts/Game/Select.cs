using Assets.GameLogic.RoomInterfaces;
using UnityEngine;

namespace Assets.GameLogic.Base
{
    internal class Select : MonoBehaviour
    {
        public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            gameObject.GetComponent<IRooms>().OnClick();
        }
    }
}
