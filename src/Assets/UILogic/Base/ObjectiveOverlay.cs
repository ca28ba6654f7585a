using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.Base
{
    /// <summary>
    /// A short banner with the progress of an objective, it hides itself after a couple of seconds
    /// </summary>
    public class ObjectiveOverlay : MonoBehaviour
    {
        public Text MessageText;
        public GameObject PanelGameObject;

        public void open(string message)
        {
            MessageText.text = message;
            PanelGameObject.SetActive(true);
            CancelInvoke("close");
            Invoke("close", 2.5f);
        }

        public void close()
        {
            PanelGameObject.SetActive(false);
        }
    }
}
