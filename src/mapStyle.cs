/*
 * Background style of a map module; map data stores it as a number.
 */
public enum mapStyle
{
    None
}
