/*
 * Wires a remove button to Manager.removeRoom.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.Webservices;

using Assets.TextData;

namespace Assets.UILogic.Base
{
    using UnityEngine;

    public class RemovePanel : MonoBehaviour
    {
        public Manager Manager;
        // Use this for initialization
        public void Start()
        {
            // Remove works only after this lookup, so Start must have run.
            this.Manager = FindObjectOfType<Manager>();
        }

        public void Remove()
        {
            this.Manager.removeRoom();
        }
    }
}
