/*
 * Shows a help popup: openHelp sets the message and activates the panel, replacing any message
 * already shown.
 */
namespace Assets.UILogic.Misc
{
    using UnityEngine;
    using UnityEngine.UI;

    public class HelpMenu : MonoBehaviour
    {
        public Text MessageText;

        public void openHelp(string Message)
        {
            this.MessageText.text = Message;
            this.gameObject.SetActive(true);
        }
    }
}
