/*
 * Shows a room card from a BuildButtonDetails and lets the player buy another copy into
 * RoomsInDeck for its gem cost, or remove one copy for a reduced refund. open must run before
 * Craft or Deconstruct, because both read the stored details.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.GameLogic.Webservices;
using Assets.GameLogic.Base;
using System.Collections.Generic;

namespace Assets.UILogic.Base
{
    public class CraftPannel : MonoBehaviour
    {
        public Text Description;
        public GameObject DeconstructGameObject;
        public Image ImageSprite;
        public Text DeconstructText;
        public Text CrafText;
        public BuildButtonDetails _details;
        public Manager manager;
        public void open(BuildButtonDetails details)
        {
            _details = details;
            Description.text = details.DescriptionText.text;
            ImageSprite.sprite = details.RoomImage.sprite;
            // The deconstruct option appears only when at least one copy of this room is already
            // in the deck.
            if (SaveManager.GameSave.RoomsInDeck.FindAll(e => e == _details.ID).Count > 0)
            {
                DeconstructGameObject.SetActive(true);
            }
            else
            {
                DeconstructGameObject.SetActive(false);
            }

            DeconstructText.text = "gems: " + details.Gem / StaticData.markdownOnGemsInDeconstructRooms;
            CrafText.text = "gems: " + details.Gem;
            gameObject.SetActive(true);
        }

        public void Craft()
        {
            // A craft the player can't afford changes nothing, but the panel still closes.
            if (manager.ManaStones >= _details.Gem)
            {
                manager.ManaStones -= _details.Gem;
                SaveManager.GameSave.RoomsInDeck.Add(_details.ID);
            }
            gameObject.SetActive(false);
        }

        public void Deconstruct()
        {
            manager.ManaStones += _details.Gem / StaticData.markdownOnGemsInDeconstructRooms;
            // Removes one matching entry; the refund is Gem divided by the shared markdown value.
            SaveManager.GameSave.RoomsInDeck.Remove(_details.ID);
            gameObject.SetActive(false);
        }
    }
}
