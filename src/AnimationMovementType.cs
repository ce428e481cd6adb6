/*
 * The kinds of animation setting an AnimationItemData can hold.
 */
public enum AnimationMovementType
{
    Move,
    Rotate,
    Scale,
    Punch,
    Shake,
    Color
}
