/*
 * Component that gives a scene object a numeric ID and holds no behaviour.
 */
using Assets.GameLogic.Webservices;
using UnityEngine;

namespace Assets.GameLogic.Character
{
    public class MiscItem : MonoBehaviour
    {
        public int ID;

    }
}
