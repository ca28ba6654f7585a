/*
 * Lets the player spend one daily boost to complete a production room's current cycle at once,
 * then saves the game.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using Assets.UILogic.Misc;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
namespace Assets.UILogic.Boost
{
    public class BoostHandel : MonoBehaviour
    {
        public IProductionRoom Room;
        public Text Text;

        /// <summary>
        /// Shows the boosts left and remembers which room confirm will act on; open must run first.
        /// </summary>
        public void open(IProductionRoom room)
        {
            Text.text = "Boosts left today: " + SaveManager.GameSave.Boosts;
            Room = room;
            gameObject.SetActive(true);
        }

        public void confirm()
        {
            if (SaveManager.GameSave.Boosts > 0)
            {
                // Filling the points before OnClick makes the room see its cycle as finished.
                Room.pointsGained = Room.NeededPoints;
                Room.OnClick();
                SaveManager.GameSave.Boosts--;
                // Saves right after the decrement so the spent boost persists.
                Room.manager.DoSave();
            }
            else
            {
                Room.manager.HelpMenu.openHelp("Out of boosts for today you will get 5 more tomorrow.");
            }
        }
    }
}
