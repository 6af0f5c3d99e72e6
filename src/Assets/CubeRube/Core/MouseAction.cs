/*
 * Each frame, casts a ray from the pointer into the scene and remembers where it hits the cube and
 * which face normal it hits. When a press or touch starts, the current hit is saved as the drag
 * start. While the pointer is held over the cube, the hit point becomes a grid cell and a rotation
 * axis is chosen from how far the hit has moved since the drag start. On release, if the camera is
 * not being moved, that cell and axis go to Cube.Rotate. A shared MainController flag tells other
 * code whether the cube is being dragged.
 */
using UnityEngine;
using Assets.CubeRube.Model;

namespace Assets.CubeRube.Core
{
    public class MouseAction : MonoBehaviour
    {
        private Vector3 _mPos;
        public Camera Camera;
        /// <summary>
        /// These three are refreshed every frame from the raycast, so they always describe the
        /// latest hit, not the drag start.
        /// </summary>
        private RaycastHit _hit;
        private Vector3 _hP, _hN;
        private bool _hitted;
        /// <summary>
        /// Stays Vector3.zero until a drag crosses the half-unit threshold in CheckTouch, and is
        /// reset to zero after each release.
        /// </summary>
        private Vector3 _axis;
        /// <summary>
        /// Grid cell last touched during a drag, with each component in 0..Cube.Size-1.
        /// </summary>
        private Int3 _aCube;
        private bool moveCube = false;
        /// <summary>
        /// Hit saved when the press or touch began; CheckTouch measures the drag against it.
        /// </summary>
        RaycastHit hitInfo;
        private void Start()
        {

        }

        /// <summary>
        /// Touch input takes precedence: mouse buttons are only read when no finger is down.
        /// </summary>
        private void Update()
        {
            // While the cube is inactive or has queued work, no input is read and Cub_hitted keeps
            // its last value.
            if (!Cube.IsActive || Cube.IsQueue)
                return;
            _mPos = Input.mousePosition;

            var ray = Camera.ScreenPointToRay(_mPos); // 마우스 화면 위치에서 ray 를 보낸다.
            if (Physics.Raycast(ray, out _hit))
            { // ray가 충돌하는게 있으면
                _hitted = true;
                _hP = _hit.point;
                _hN = _hit.normal;
            }
            else
            {
                _hitted = false;
            }


            if (Input.touchCount > 0)
            {
                Touch myTouch = Input.GetTouch(0);
                if (myTouch.phase == TouchPhase.Began)
                { //드래그 시작
                    if (_hitted)
                        moveCube = true;
                    // Stored whether or not the ray hit, so a drag can start off the cube and
                    // still be measured once the pointer reaches it.
                    hitInfo = _hit;
                }
                else if (myTouch.phase == TouchPhase.Moved)
                {// 드래그 중
                    if (_hitted)
                    {
                        moveCube = true;
                        OnMove();
                    }

                }
                else if (myTouch.phase == TouchPhase.Ended)
                {// 드래그 끝
                    moveCube = false;
                    // A release that ended a camera move does not turn the cube.
                    if (MainController.GetInstance().moveCamera == false)
                    {
                        OnDown();
                        // Clearing the axis means a later tap without a new drag passes
                        // Vector3.zero to Cube.Rotate.
                        _axis = Vector3.zero;
                    }
                }
                else if (myTouch.phase == TouchPhase.Canceled)
                {// a cancelled touch turns nothing
                    // Unlike Ended, the axis is left as it was.
                    moveCube = false;
                }
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    if (_hitted)
                        moveCube = true;
                    hitInfo = _hit;
                }
                if (Input.GetMouseButton(0))
                {
                    if (_hitted)
                    {
                        moveCube = true;
                        OnMove();
                    }
                }

                if (Input.GetMouseButtonUp(0))
                {
                    moveCube = false;
                    if (MainController.GetInstance().moveCamera == false)
                    {
                        OnDown();
                        _axis = Vector3.zero;
                    }
                }
            }

            // Other code can read Cub_hitted to tell whether the pointer is dragging on the cube.
            if (moveCube == true)
            {
                MainController.GetInstance().Cub_hitted = true;
            }
            else
            {
                MainController.GetInstance().Cub_hitted = false;
            }

           
        }

        /// <summary>
        /// Picks the axis from the hit-point displacement since the drag began and the face
        /// currently under the pointer. Example: start at x=0.2 on the front face and now at x=0.8,
        /// so the difference is 0.6 and the axis is Vector3.right.
        /// </summary>
        private void CheckTouch()
        {
            Vector3 point = _hit.point - hitInfo.point;
            Vector3 normal = _hit.normal - hitInfo.normal;

            // Axes are tested in the order x, y, z, so the first one that moved at least 0.5 wins.
            // If that axis does not fit the current face, _axis keeps its old value.
            if (Mathf.Abs(point.x) >= 0.5f)
            {
                if (_hN == Vector3.down)
                { // 아래
                    if (point.x > 0) // x가 커지면
                    {
                        _axis = Vector3.forward;
                    }
                    else
                    { // x가 작아지면
                        _axis = Vector3.back;
                    }
                }
                else if (_hN == Vector3.forward)
                { // 앞
                    if (point.x > 0) // x가 커지면
                    {
                        _axis = Vector3.right;
                    }
                    else
                    { // x가 작아지면
                        _axis = Vector3.left;
                    }
                }
                else if (_hN == Vector3.back)
                { // 뒤
                    if (point.x > 0) // x가 커지면
                    {
                        _axis = Vector3.left;
                    }
                    else
                    { // x가 작아지면
                        _axis = Vector3.right;
                    }
                }
                else if (_hN == Vector3.right)
                { // 오른쪽면
                    if (point.x > 0) // x가 커지면
                    {
                        _axis = Vector3.up;
                    }
                    else
                    { // x가 작아지면
                        _axis = Vector3.down;
                    }
                }
                else if (_hN == Vector3.up)
                { // 위면
                    if (point.x > 0) // x가 커지면
                    {
                        _axis = Vector3.back;
                    }
                    else
                    { // x가 작아지면
                        _axis = Vector3.forward;
                    }
                }
            }
            else if (Mathf.Abs(point.y) >= 0.5f)
            {
                if (_hN == Vector3.left)
                { // 왼쪽면
                    if (point.y > 0) // y가 커지면
                    {
                        _axis = Vector3.back;
                    }
                    else
                    { // y가 작아지면
                        _axis = Vector3.forward;
                    }
                }
                else if (_hN == Vector3.right)
                { // 오른쪽면
                    if (point.y > 0) // y가 커지면
                    {
                        _axis = Vector3.forward;
                    }
                    else
                    { // y가 작아지면
                        _axis = Vector3.back;
                    }
                }
                else if (_hN == Vector3.forward)
                { // 앞면.
                    if (point.y > 0) // y가 커지면
                    {
                        _axis = Vector3.down;
                    }
                    else
                    { // y가 작아지면
                        _axis = Vector3.up;
                    }
                }
                else if (_hN == Vector3.back)
                { // 뒷면.
                    if (point.y > 0) // y가 커지면
                    {
                        _axis = Vector3.up;
                    }
                    else
                    { // y가 작아지면
                        _axis = Vector3.down;
                    }
                }
            }
            else if (Mathf.Abs(point.z) >= 0.5f)
            {
                // Reached only when neither x nor y has moved half a unit.
                if (_hN == Vector3.left)
                { // 왼쪽면
                    if (point.z > 0) // z가 커지면
                    {
                        _axis = Vector3.right;
                    }
                    else
                    { // z가 작아지면
                        _axis = Vector3.left;
                    }
                }
                else if (_hN == Vector3.right)
                { //  오른쪽면.
                    if (point.z > 0) // z가 커지면
                    {
                        _axis = Vector3.left;
                    }
                    else
                    { // z가 작아지면
                        _axis = Vector3.right;
                    }
                }
                else if (_hN == Vector3.down)
                { //  아래면.
                    if (point.z > 0) // z가 커지면
                    {
                        _axis = Vector3.down;
                    }
                    else
                    { // z가 작아지면
                        _axis = Vector3.up;
                    }
                }
                else if (_hN == Vector3.up)
                { //  위면.
                    if (point.z > 0) // z가 커지면
                    {
                        _axis = Vector3.up;
                    }
                    else
                    { // z가 작아지면
                        _axis = Vector3.down;
                    }
                }
            }

        }

        /// <summary>
        /// Maps the world hit point to a cell, assuming the cube is centred at the origin with unit
        /// spacing.
        /// </summary>
        private void OnMove()
        {
            var size = Cube.Size;
            var half = 0.5f * (size - 1);

            // With size 3, half is 1, so a hit at x=0.6 gives Round(1.6)=2. Clamping keeps points
            // on the outer surface inside the grid.
            var x = (int)Mathf.Clamp(Mathf.Round(_hP.x + half), 0, size - 1);
            var y = (int)Mathf.Clamp(Mathf.Round(_hP.y + half), 0, size - 1);
            var z = (int)Mathf.Clamp(Mathf.Round(_hP.z + half), 0, size - 1);

            _aCube = new Int3(x, y, z);

            CheckTouch();
        }

        /// <summary>
        /// Uses the cell and axis left by the last OnMove call.
        /// </summary>
        private void OnDown()
        {
            Cube.Rotate(_aCube, _axis);
        }
    }
}
