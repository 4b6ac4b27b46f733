// Pans and zooms the level camera, suspended while locked.
using UnityEngine;

namespace ChartUtil.Demo
{
    public class CameraMovement : MonoBehaviour
    {
        public bool cameralocked;
        public float panSpeed = 10f;
        public float zoomSpeed = 2f;
        public float minZoom = 3f;
        public float maxZoom = 10f;

        /// <summary>
        /// The starting view is recorded in Start; ResetCamera returns to it.
        /// </summary>
        Vector3 homePosition;
        float homeZoom;

        void Start()
        {
            homePosition = Camera.main.transform.position;
            homeZoom = Camera.main.orthographicSize;
        }

        void Update()
        {
            if (cameralocked)
                return;
            Camera _camera = Camera.main;
            // Axis input is scaled by deltaTime so panning speed does not depend on frame rate.
            _camera.transform.position += new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0f) * panSpeed * Time.deltaTime;
            // Scrolling forward gives a positive axis value, which shrinks the orthographic size
            // and zooms in; the size is held between minZoom and maxZoom.
            _camera.orthographicSize = Mathf.Clamp(_camera.orthographicSize - Input.GetAxis("Mouse ScrollWheel") * zoomSpeed, minZoom, maxZoom);
        }

        public void ResetCamera()
        {
            Camera.main.transform.position = homePosition;
            Camera.main.orthographicSize = homeZoom;
        }

        public void ResumeCameraControl()
        {
            // Clears the lock that makes Update skip all input.
            cameralocked = false;
        }
    }
}
