/*
 * Shows the collection menu when open is called.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Webservices;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.UILogic.Collection
{
    public class CollectionMenuHandel : MonoBehaviour
    {
        public void open()
        {
            gameObject.SetActive(true);
        }     
    }
}
