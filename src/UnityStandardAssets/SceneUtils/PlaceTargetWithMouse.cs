/*
 * On each left-button press, casts a ray from the main camera through the cursor and, on a hit,
 * moves this object there and notifies setTargetOn through SetTarget.
 */
using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn;
        public float surfaceOffset = 1.5f;
        void Update()
        {

            if (!Input.GetMouseButtonDown(0))
            {
                return;
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (!Physics.Raycast(ray, out hit))
            {
                return;
            }


            // A floor hit at (0,0,0) with its normal pointing up gives (0,1.5,0).
            transform.position = hit.point + hit.normal * surfaceOffset;
            if (setTargetOn != null)
            {
                setTargetOn.SendMessage("SetTarget", transform);
            }
        }
    }
}
