using System;
using UnityEngine;

namespace ZALNOLOR.Views
{
    // The boss's tap area. The scene's event trigger calls OnPointerDown/OnPointerUp; the button hands them on to
    // the callbacks it was given, one finger at a time: a second finger going down while one is held is ignored,
    // and so is its lifting.
    public class LimitTapButton : MonoBehaviour
    {
        private Action _upCallback;
        private Action _downCallback;
        private bool _pressed;

        public void SetCallback(Action up, Action down)
        {
            _upCallback = up;
            _downCallback = down;
        }

        public void OnPointerDown()
        {
            if (_pressed)
            {
                return;
            }

            _pressed = true;
            if (_downCallback != null)
            {
                _downCallback();
            }
        }

        public void OnPointerUp()
        {
            if (!_pressed)
            {
                return;
            }

            _pressed = false;
            if (_upCallback != null)
            {
                _upCallback();
            }
        }
    }
}
