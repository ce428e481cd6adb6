/*
 * How the on-screen joystick follows the touch.
 */
public enum JoystickInteractionMode
{
    dynamic
}
