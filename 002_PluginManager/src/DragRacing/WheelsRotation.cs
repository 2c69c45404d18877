/*
 * Caches this object's transform and its parent's transform at start; Update has no body, so this
 * component moves nothing per frame.
 */
using UnityEngine;
namespace DragRacing
{
    public class WheelsRotation : MonoBehaviour
    {
        private Transform mytransform;
        public float rotation;
        private Transform parent;
        private Vector3 position;
        private Vector3 position1;
         private void Start()
         {
             this.mytransform = this.transform;
             this.parent = this.transform.parent;
         }

        private void Update()
        {
        }
    }
}
