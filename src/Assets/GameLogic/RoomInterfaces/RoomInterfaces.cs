/*
 * Declares an empty RoomExtension class and a RoomsList component holding an array of IRooms
 * values.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Enemy;
using Assets.GameLogic.QuestsAndExploring;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using UnityEngine;
using Assets.GameLogic;

namespace Assets.GameLogic.RoomInterfaces
{
    public class RoomExtension
    {
    }

    public class RoomsList : MonoBehaviour
    {
        public IRooms[] Rooms;
    }
}
