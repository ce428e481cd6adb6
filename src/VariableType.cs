/*
 * Whether a ScriptValue was read from a field or from a property.
 */
public enum VariableType
{
    Field,
    Property
}
