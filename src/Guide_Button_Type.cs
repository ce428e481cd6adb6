/*
 * The tutorial's on-screen buttons; the values index the guide's button lists.
 */
public enum Guide_Button_Type
{
    move,
    fire,
    jump,
    enternextLevel
}
