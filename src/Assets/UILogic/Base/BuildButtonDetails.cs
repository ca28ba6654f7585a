using Assets.GameLogic.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.Base
{
    /// <summary>
    /// One room of the build menu: build it from the deck or craft another into the deck
    /// </summary>
    public class BuildButtonDetails : MonoBehaviour
    {
        public Text NameText;
        public Text DescriptionText;
        public Text DeckText;
        public Text CostText;
        public Image RoomImage;
        public GameObject LockedGameObject;
        public Button BuildButton;
        /// <summary>
        /// Set from the room by AddBuildButtons. craft hands this whole row to the craft panel.
        /// </summary>
        public int Gem;
        public int ID;
        public Manager Manager;

        /// <summary>
        /// the build button: pick a dirt tile to build this room on
        /// </summary>
        public void build()
        {
            Manager.enterBuildMode(ID);
        }

        /// <summary>
        /// the craft button: trade gems for another of this room in the deck
        /// </summary>
        public void craft()
        {
            Manager.craftPannel.open(this);
        }
    }
}
