/*
 * Singleton holding combat input state: a joystick on/off switch, the aim joystick's touch vector,
 * and a game camera taken from Camera.main.
 */
using UnityEngine;

namespace BeldeVia
{
    public class InputManager : Singleton<InputManager>
    {
        public class Joystick
        {
            public Vector2 JoystickTouch;
        }

        private bool mEnableJoystick;
        private Joystick mAimJoystick = new Joystick();
        private Camera mGameCamera;

        public bool EnableJoystick
        {
            get { return mEnableJoystick; }
            set
            {
                mEnableJoystick = value;
                // Turning the joystick off zeroes the aim touch, so no stale aim direction is left
                // behind.
                if (!value)
                {
                    mAimJoystick.JoystickTouch = Vector2.zero;
                }
            }
        }

        public Joystick AimJoystick
        {
            get { return mAimJoystick; }
        }

        public void BindGameCamera()
        {
            // Camera.main is read only when this is called, so it must be called again after the
            // main camera changes.
            mGameCamera = Camera.main;
        }
    }
}
