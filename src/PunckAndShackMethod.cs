/*
 * What a punch or shake tween acts on.
 */
public enum PunckAndShackMethod
{
    Position,
    Rotation,
    Scale
}
