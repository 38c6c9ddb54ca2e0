// Stand-in for Edy's Vehicle Physics' VehicleCameraController: the camera follows its target from behind and above.
using UnityEngine;

namespace EVP
{
    public class VehicleCameraController : MonoBehaviour
    {
        public enum Mode { AttachTo, SmoothFollow, MouseOrbit, LookAt, Free }

        public Mode mode = Mode.SmoothFollow;
        public Transform target;
        public float distance = 8f, height = 3f, followSpeed = 5f;

        void LateUpdate()
        {
            if (target == null) return;
            // MouseOrbit and Free fall through to the same follow-from-behind place as
            // SmoothFollow in this stub, with no mouse input read; in Edy's Vehicle Physics,
            // MouseOrbit turns the view round the target with the mouse.
            if (mode == Mode.LookAt) { transform.LookAt(target.position + Vector3.up); return; }
            Vector3 pos; Quaternion rot;
            Desired(out pos, out rot);
            float k = mode == Mode.AttachTo ? 1f : Mathf.Clamp01(followSpeed * Time.deltaTime);
            transform.position = Vector3.Lerp(transform.position, pos, k);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, k);
        }

        void Desired(out Vector3 pos, out Quaternion rot)
        {
            if (mode == Mode.AttachTo) { pos = target.position + target.up * 1.2f; rot = target.rotation; return; }
            Vector3 back = target.forward;
            back.y = 0;
            back = back.sqrMagnitude > 0 ? back.normalized : Vector3.forward;
            pos = target.position - back * distance + Vector3.up * height;
            rot = Quaternion.LookRotation(target.position + Vector3.up - pos, Vector3.up);
        }

        // Snaps the camera to its place behind the target.
        public void ResetCamera()
        {
            if (target == null) return;
            Vector3 pos; Quaternion rot;
            Desired(out pos, out rot);
            transform.position = pos;
            if (mode == Mode.LookAt) transform.LookAt(target.position + Vector3.up); else transform.rotation = rot;
        }

        public void NextCameraMode() { mode = mode == Mode.Free ? Mode.AttachTo : mode + 1; ResetCamera(); }
    }
}
