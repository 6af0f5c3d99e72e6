/*
 * Orbits the camera around the world origin as the user drags with the mouse or the first touch.
 * LateUpdate does nothing unless Cube.IsActive and IsFree are both true. A pending reset, flagged
 * by Reset, snaps the camera back to the angles read in Start, at _distance from the origin. Drag
 * start and end set and clear MainController's moveCamera. While Cub_hitted is set and moveCamera
 * is not, drag input is ignored.
 */
using Assets.CubeRube;
using Assets.CubeRube.Core;
using UnityEngine;

namespace Assets.CubeRube.Core
{
    public class CameraOrbit : MonoBehaviour
    {
        /// <summary>
        /// Pitch limit in degrees, applied only when a reset is snapped.
        /// </summary>
        private const int YMaxLimit = 90;

        private float _distance = 10.0f;
        private float _distanceMax = 15f;
        private float _distanceMin = 5f;

        private float _x;
        private float _y;

        /// <summary>
        /// Degrees turned per unit of input, scaled by distance over Cube.Size.
        /// </summary>
        private float _sensitivity;

        private Vector3 _position;
        private bool _reset;

        public bool IsFree = true;

        /// <summary>
        /// Yaw and pitch read from the transform at Start, restored on every reset.
        /// </summary>
        private float _startX;
        private float _startY;

        // Use this for initialization
        public void Start()
        {
            var angles = transform.eulerAngles;
            _x = angles.y;
            _y = angles.x;

            _startX = _x;
            _startY = _y;
        }

        /// <summary>
        /// Wraps at most once by 360, then clamps: -400 becomes -40, but -800 becomes -440 and
        /// clamps to min.
        /// </summary>
        public static float ClampAngle(float angle, float min, float max)
        {
            if (angle < -360)
            {
                angle += 360;
            }
            if (angle > 360)
            {
                angle -= 360;
            }
            return Mathf.Clamp(angle, min, max);
        }

        /// <summary>
        /// Only flags the reset; LateUpdate applies it. With Cube.Size 3, distance becomes 6.
        /// </summary>
        public void Reset()
        {
            _reset = true;
            _distanceMin = Cube.Size;
            _distance = _distanceMax = Cube.Size * 2;
        }

        private void LateUpdate()
        {
            if (!Cube.IsActive)
                return;

            if (IsFree)
            {
                if (_reset)
                {
                    _sensitivity = _distance / Cube.Size * Settings.MouseSensitivity;

                    _x = _startX;
                    _y = _startY;

                    _y = ClampAngle(_y, -YMaxLimit, YMaxLimit);

                    var rotation = Quaternion.Euler(_y, _x, 0);
                    // Rotating (0,0,-distance) places the camera distance units behind the origin,
                    // facing it.
                    Vector3 position = rotation * new Vector3(0.0f, 0.0f, -_distance) + Vector3.zero;

                    transform.rotation = rotation;
                    transform.position = position;
                }

                // Returns before _reset is cleared, so the snap repeats every frame while blocked.
                if(MainController.GetInstance().Cub_hitted && !MainController.GetInstance().moveCamera)
                    return;

                _reset = false;

                if (Input.touchCount > 0)
                {
                    Touch firstTouch = Input.GetTouch(0);

                    if (firstTouch.phase == TouchPhase.Began)
                    {
                        MainController.GetInstance().moveCamera = true;
                    }
                    else if (firstTouch.phase == TouchPhase.Moved)
                    {
                        // The touch rate is a quarter of the mouse rate. With distance 6, Size 3
                        // and sensitivity 1, the touch rate is 0.5 and the mouse rate is 2.
                        _sensitivity = _distance / Cube.Size * Settings.MouseSensitivity/4;
                        _x = Input.GetTouch(0).deltaPosition.x * _sensitivity;
                        _y = -Input.GetTouch(0).deltaPosition.y * _sensitivity;

                        // Both turns pivot on the origin, keeping the distance. Pitch is not
                        // clamped here.
                        transform.RotateAround(Vector3.zero, transform.up, _x);
                        transform.RotateAround(Vector3.zero, transform.right, _y);
                    }
                    else if (firstTouch.phase == TouchPhase.Ended || firstTouch.phase == TouchPhase.Canceled)
                    {
                        MainController.GetInstance().moveCamera = false;
                    }
                }
                else
                {
                    // Mouse input is read only when no touch is present.
                    if (Input.GetMouseButtonDown(0))
                    {
                        MainController.GetInstance().moveCamera = true;
                    }

                    if (Input.GetMouseButton(0))
                    {
                        _sensitivity = _distance / Cube.Size * Settings.MouseSensitivity;
                        _x = Input.GetAxis("Mouse X") * _sensitivity;
                        _y = -Input.GetAxis("Mouse Y") * _sensitivity;

                        transform.RotateAround(Vector3.zero, transform.up, _x);
                        transform.RotateAround(Vector3.zero, transform.right, _y);

                    }
                    if (Input.GetMouseButtonUp(0))
                    {
                        MainController.GetInstance().moveCamera = false;
                    }
                }
            }
        }
    }
}
