/*
 * A Unity component whose only data is an integer ID.
 */
using Assets.GameLogic.Webservices;
using UnityEngine;

namespace Assets.GameLogic.Character
{
    public class Armor : MonoBehaviour
    {
        public int ID;
    }
}
