/*
 * Wires a purchase prompt's button to Manager.OpenIAP, finding the Manager at Start.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.Webservices;

namespace Assets.UILogic.Base
{
    using UnityEngine;

    class SalesPitch : MonoBehaviour
    {
        public Manager Manager;
        // Use this for initialization
        public void Start()
        {
            this.Manager = FindObjectOfType<Manager>();
        }
        
        public void openIAP()
        {
            this.Manager.OpenIAP();
        }
    }
}
