using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.Collection;
using Assets.GameLogic.Character.Equipment;
using Assets.GameLogic.Character.Equipment.Items;
using Assets.GameLogic.Webservices;
using Assets.UILogic.Mission;
using UnityEngine.UI;
using UnityEngine;
using Assets.GameLogic.Character.Spells;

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
