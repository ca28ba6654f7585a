/*
 * Shows a two-line notification that widens horizontally from zero, fills in its text once fully
 * open, then closes itself and shrinks away. open resets the shared state and activates the
 * object. FixedUpdate drives the animation from startSize and growRate. close, scheduled by
 * FixedUpdate once the lines are full width, sets iscloasing so that later steps shrink the lines
 * instead of growing them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.Misc
{
    public class PopUpNotification : MonoBehaviour
    {
        public Text Line1Text;
        public Text Line2Text;
        public RectTransform Line1RectTransform;
        public RectTransform Line2RectTransform;

        public string line1;

        public string line2;

        public float growRate = 0.05f;

        public float startSize;

        public bool iscloasing = false;
        public void open(string line1, string line2)
        {
            Line1Text.text = string.Empty;
            Line2Text.text = string.Empty;
            this.line1 = line1;
            this.line2 = line2;
            Line1RectTransform.transform.localScale = new Vector3(0, 1, 1);
            Line2RectTransform.transform.localScale = new Vector3(0, 1, 1);
            startSize = 0;
            growRate = 0.05f;
            iscloasing = false;
            // Cancels a close still pending from an earlier showing, so reopening mid-display gets
            // its full visible time.
            this.CancelInvoke("close");

            this.gameObject.SetActive(true);
        }

        public void FixedUpdate()
        {
            if (iscloasing)
            {
                growRate = -0.1f;
            }
            // The scale uses the previous step's value. Growing by 0.05 takes 20 steps to reach 1,
            // and shrinking by 0.1 takes about ten steps to drop below 0.
            Line1RectTransform.transform.localScale = new Vector3(Mathf.Min(1, startSize), 1, 1);
            Line2RectTransform.transform.localScale = new Vector3(Mathf.Min(1, startSize), 1, 1);
            startSize = Mathf.Min(growRate + startSize, 1);
            if (startSize < 0)
            {
                this.gameObject.SetActive(false);
            }
            if (startSize >= 1)
            {
                Line1Text.text = this.line1;
                Line2Text.text = this.line2;
                this.Invoke("close", 1.4f);
            }
            if (growRate < 0 && startSize < .9f)
            {
                Line1Text.text = string.Empty;
                Line2Text.text = string.Empty;
            }
        }

        public void close()
        {
            iscloasing = true;
        }
    }
}
