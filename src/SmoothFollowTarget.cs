using UnityEngine;

public class SmoothFollowTarget : MonoBehaviour
{
        // The target we are following
        public Transform target;
        // The distance in the x-z plane to the target
        public float distance = 10.0f;
        // the height we want the camera to be above the target
        public float height = 5.0f;
        /// <summary>
        /// Lerp factor per frame. Example: 2 × 0.02 s = 0.04 closes 4% of the gap each frame. A
        /// larger value follows faster.
        /// </summary>
        public float heightDamping = 2.0f;
        public float rotationDamping = 3.0f;

        /// <summary>
        /// LateUpdate runs after the target has moved this frame, so the camera does not lag a
        /// frame.
        /// </summary>
        void LateUpdate()
        {
                // Early out if we don't have a target
                if (!target)
                        return;

                // Only yaw is followed, so the target's pitch and roll never tilt the camera
                // orbit.
                float wantedRotationAngle = target.eulerAngles.y;
                float wantedHeight = target.position.y + height;

                // LerpAngle below takes the short way across 0/360. Example: 350 toward 10 passes
                // through 0.
                float currentRotationAngle = transform.eulerAngles.y;
                float currentHeight = transform.position.y;

                // Damp the rotation around the y-axis
                currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

                // Damp the height
                currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

                // Convert the angle into a rotation
                Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

                // Set the position of the camera on the x-z plane to:
                // distance meters behind the target
                transform.position = target.position;
                // The x-z offset is rebuilt every frame from the damped angle. Only height and yaw
                // are smoothed.
                transform.position -= currentRotation * Vector3.forward * distance;

                // Set the height of the camera
                transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

                // Always look at the target

                transform.LookAt(target);
                
        }
}
