/*
 * BaseValue's type tag: a type's full name with dots as underscores. Stored as a number in the
 * settings file, so the order is fixed.
 */
public enum ValueType
{
    System_Int32 = 0,
    System_Single = 1,
    System_Boolean = 2,
    System_String = 3,
    System_Enum = 4,
    UnityEngine_Vector2 = 5,
    UnityEngine_Vector3 = 6,
}
