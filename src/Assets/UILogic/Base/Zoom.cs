using UnityEngine;

namespace Assets.UILogic.Base
{
    class Zoom : MonoBehaviour
    {
        /// <summary>
        /// These are the position bounds at orthographic size 10. At size 3, each bound widens by
        /// 7, so x spans -54 to -20.
        /// </summary>
        public float xMax = -27f;
        public float yMax = -13;
        public float xMin = -47f;
        public float yMin = -35f;

        // Update is called once per frame
        private void Update()
        {
            // The zoom only reacts to exactly two touches. One or three touches leave the camera
            // unchanged.
            if (Input.touchCount == 2)
            {
                // Store both touches.
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);

                // Find the position in the previous frame of each touch.
                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                // Find the magnitude of the vector (the distance) between the touches in each frame.
                float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                // Find the difference in the distances between each frame.
                float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
                // ... change the orthographic size based on the change in distance between the touches.
                float newOrtho = gameObject.GetComponent<Camera>().orthographicSize + (deltaMagnitudeDiff / 500);
                Camera C = gameObject.GetComponent<Camera>();
                
                // The size is clamped to the range 3 to 10.
                C.orthographicSize = Mathf.Min(Mathf.Max(newOrtho, 3f), 10f);
                float movex = Mathf.Max(Mathf.Min(C.transform.position.x, xMax + (10f - C.orthographicSize)), xMin - (10f - C.orthographicSize));
                float movey = Mathf.Max(Mathf.Min(C.transform.position.y, yMax + (10f - C.orthographicSize)), yMin - (10f - C.orthographicSize));
                // The camera's z is always reset to -10.
                C.transform.position = new Vector3(movex, movey, -10);
            }
        }
    }
}
