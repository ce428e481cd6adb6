/*
 * Where a move, rotate or scale tween starts: Form_To from `from` to `to`, To from the current value to `to`,
 * Form from `to` back to the current value.
 */
public enum MovementDrection
{
    Form_To,
    To,
    Form
}
