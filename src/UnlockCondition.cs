/*
 * A player part that a result unlocked: its kind and its config id.
 */
public class UnlockCondition
{
    public PlayerPartType playerPartType;
    public int id;
}
