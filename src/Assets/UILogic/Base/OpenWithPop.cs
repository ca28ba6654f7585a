/*
 * Shows a panel with a pop-in effect. Open hides other menus, resets the scale counter and
 * activates the object; FixedUpdate then grows it by 0.05 per step, capped at full size.
 */
using System.Linq;
using Assets.GameLogic.Base;
using Assets.GameLogic.Webservices;
using Assets.TextData;

namespace Assets.UILogic.Base
{
    using UnityEngine;

    public class OpenWithPop : MonoBehaviour
    {
        public float startSize = 0.05f;

        public void open()
        {
            SelectionUtility.clearMenus();
            this.startSize = 0.05f;
            this.gameObject.SetActive(true);
        }

        public void FixedUpdate()
        {
            this.gameObject.transform.localScale = new Vector3(Mathf.Min(1, this.startSize), Mathf.Min(1, this.startSize), Mathf.Min(1, this.startSize));
            this.startSize += 0.05f;
        }
    }
}
