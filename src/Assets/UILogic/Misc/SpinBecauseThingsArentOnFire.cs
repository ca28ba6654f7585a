/*
 * Rotates the image about z every frame. The first frame uses the inspector's rot; after that, rot
 * stays at -2 degrees per frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.Misc
{
    public class SpinBecauseThingsArentOnFire : MonoBehaviour
    {

        public Image img;
        public float rot;

        // Update is called once per frame 
        public void Update()
        {

            img.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, rot));
            rot = -2;
        }
    }
}
