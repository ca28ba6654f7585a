/*
 * Two colour presets for an Image and the first Text found on it or its children. One gives an
 * opaque white background with black text; the other, a fully transparent background with white
 * text. Both are public and take no arguments, so UI events can call them.
 */
namespace Assets.UILogic.Misc
{
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(Image))]
    internal class ChangeColor : MonoBehaviour
    {
        public void blackWritingWhiteBackground()
        {
            Image Image = this.gameObject.GetComponent<Image>();
            Image.color = new Color(1, 1, 1, 1);
            Text text = this.gameObject.GetComponentInChildren<Text>();
            text.color = new Color(0, 0, 0);
        }

        public void whiteWritingTransparentBackground()
        {
            Image Image = this.gameObject.GetComponent<Image>();
            Image.color = new Color(0, 0, 0, 0);
            Text text = this.gameObject.GetComponentInChildren<Text>();
            text.color = new Color(1, 1, 1);
        }
    }
}
