/*
 * Static helpers that hide UI by tag: clearMenus hides build buttons and every active Menu object,
 * and clearRoomData hides build buttons and RoomData panels.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.Webservices;

using Assets.TextData;

namespace Assets.UILogic.Base
{
    using UnityEngine;

    class SelectionUtility : MonoBehaviour
    {
        public static void clearMenus()
        {

            clearBuildButtons();
            // FindGameObjectsWithTag finds only active objects. The equipment list is cleared once
            // per open menu, and not at all when no menu is open.
            GameObject[] menus = GameObject.FindGameObjectsWithTag("Menu");
            for (int i = 0; i < menus.Length; i++)
            {
                FindObjectOfType<Manager>().EquipmentOptionsLoader.ClearContent();
                menus[i].SetActive(false);
            }
        }

        public static void clearBuildButtons()
        {

            GameObject[] menus = GameObject.FindGameObjectsWithTag("BuildItemButton");
            for (int i = 0; i < menus.Length; i++)
            {
                menus[i].SetActive(false);
            }
        }

        public static void clearRoomData()
        {

            clearBuildButtons();
            GameObject[] menus = GameObject.FindGameObjectsWithTag("RoomData");
            for (int i = 0; i < menus.Length; i++)
            {
                menus[i].SetActive(false);
            }
        }
    }
}
