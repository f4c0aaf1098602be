/*
 * Keeps this object turned the same way as a camera, using the main camera unless one is assigned.
 */
using UnityEngine;

namespace Utility.Health
{
    public class Billboard : MonoBehaviour
    {
        public Transform cam;

        void Awake()
        {
            if (cam == null)
            {
                cam = Camera.main.transform;
            }
        }

        void LateUpdate()
        {
            transform.LookAt(transform.position + cam.forward);
        }
    }
}
