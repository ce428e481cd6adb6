/*
 * What a pickup gives: score coins or a diamond.
 */
public enum coinType
{
    score,
    diamond
}
