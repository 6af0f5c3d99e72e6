// A stand-in for Unity's input: the host sets the mouse, one finger and the keys before a frame, and
// the scripts read them during it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static Vector2 _mouse, _lastMouse, _mouseDelta;
        private static bool _held, _wasHeld, _down, _up;
        private static Touch? _touch, _nextTouch;
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _keysBefore = new HashSet<KeyCode>(), _released = new HashSet<KeyCode>();

        /// <summary>On a touch screen the mouse position follows the first finger.</summary>
        public static Vector3 mousePosition => _touch?.position ?? _mouse;
        public static int touchCount => _touch.HasValue ? 1 : 0;

        public static Touch GetTouch(int index) => _touch.Value;
        public static bool GetMouseButtonDown(int button) => _down;
        public static bool GetMouseButton(int button) => _held;
        public static bool GetMouseButtonUp(int button) => _up;
        public static bool GetKeyUp(KeyCode key) => _released.Contains(key);

        /// <summary>"Mouse X" and "Mouse Y": the mouse's move since the last frame, at Unity's default sensitivity of 0.1.</summary>
        public static float GetAxis(string axis) => (axis == "Mouse X" ? _mouseDelta.x : _mouseDelta.y) * 0.1f;

        public static void SetMouse(Vector2 position, bool held)
        {
            _mouse = position;
            _held = held;
        }

        /// <summary>One finger for the next frame; its move is measured from where it was the frame before.</summary>
        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            var delta = _touch.HasValue && phase != TouchPhase.Began ? position - _touch.Value.position : new Vector2();
            _nextTouch = new Touch { position = position, deltaPosition = delta, phase = phase };
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Held.Add(key); else Held.Remove(key);
        }

        internal static void NextFrame()
        {
            _down = _held && !_wasHeld;
            _up = !_held && _wasHeld;
            _wasHeld = _held;
            _mouseDelta = _mouse - _lastMouse;
            _lastMouse = _mouse;
            _touch = _nextTouch ?? (_touch is Touch t && t.phase != TouchPhase.Ended
                ? new Touch { position = t.position, phase = TouchPhase.Stationary }
                : null);
            _nextTouch = null;
            _released = new HashSet<KeyCode>(_keysBefore.Except(Held));
            _keysBefore = new HashSet<KeyCode>(Held);
        }
    }
}
