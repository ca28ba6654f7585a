/*
 * Only makes its own game object active when open is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.Quest
{
    public class QuestMenuHandel : MonoBehaviour
    {
        public void open()
        {
            this.gameObject.SetActive(true);
        }
    }
}
