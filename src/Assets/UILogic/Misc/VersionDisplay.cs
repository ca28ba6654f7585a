/*
 * On start, shows the application version between a "V: " prefix and an " A" suffix.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.Misc
{
    public class VersionDisplay : MonoBehaviour
    {
        public Text versionText;

        public void Start()
        {
            versionText.text = "V: " + Application.version + " A";
        }
    }
}
