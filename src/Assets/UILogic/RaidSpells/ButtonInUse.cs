/*
 * Marks the spell button whose action is currently pending in RaidSpellManager. Each frame, its
 * Image is shown only while the manager's action equals this Action.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.RaidSpells
{
    public class ButtonInUse : MonoBehaviour
    {
        public RaidSpellManager.RaidSpellAction Action;
        public RaidSpellManager SpellManager;
        public Image Image;
        public void Start()
        {
            Image = this.gameObject.GetComponent<Image>();
        }

        public void Update()
        {
            if (SpellManager.action == Action)
            {
                Image.enabled = true;
            }
            else
            {
                Image.enabled = false;
            }
        }

    }
}
