/*
 * Stores one named setting as text together with a ValueType tag taken from the value's runtime
 * type. GetValue turns that text back into a typed object. Enums keep their full type name so they
 * can be resolved again. Strings are returned as stored. Vector2 and Vector3 are rebuilt from
 * their printed form, and other types use their static Parse method. Any text that cannot be
 * parsed falls back to a default value instead of throwing.
 */
using System;
using UnityEngine;
using System.Reflection;

public class BaseValue
{
    public ValueType valueType;

    public string valueName = string.Empty;
    public string value = string.Empty;
    public string enumType = string.Empty;
    public string description = string.Empty;

    public BaseValue(string valueName, object m_value)
    {
        SetValue(valueName, m_value);
    }

    public void SetValue(string valueName, object m_value)
    {
        this.valueName = valueName;
        // The value is kept as ToString text. A null m_value throws NullReferenceException here.
        value = m_value.ToString();
        // Vectors print one decimal by default, so they are stored with every digit.
        if (m_value is Vector3)
        {
            value = ((Vector3)m_value).ToString("R");
        }
        else if (m_value is Vector2)
        {
            value = ((Vector2)m_value).ToString("R");
        }

        Type type = m_value.GetType();
        if (type.IsEnum)
        {
            valueType = ValueType.System_Enum;
            // Type.GetType with only a full name searches the executing assembly and mscorlib, so
            // the enum must be found there to be read back.
            enumType = type.FullName;
        }
        else
        {
            // The dots of the type name become underscores; for example, System.Int32 becomes the
            // name System_Int32, which must exist in ValueType or Enum.Parse throws.
            valueType = (ValueType)Enum.Parse(typeof(ValueType), type.FullName.Replace('.', '_'));
        }
    }

    public object GetValue()
    {
        object value = null;
        if (valueType == ValueType.System_Enum)
        {
            Type type = Type.GetType(enumType);
            try
            {
                if (string.IsNullOrEmpty(this.value))
                {
                    // Empty text gives the enum's 0 value.
                    value = Enum.ToObject(type, 0);
                }
                else
                {
                    value = Enum.Parse(type, this.value);
                }
            }
            catch (Exception e)
            {
                // A stored name that is no longer in the enum falls back to its first declared
                // name.
                string[] newEnums = Enum.GetNames(type);
                if (newEnums.Length > 0)
                {
                    value = Enum.Parse(type, newEnums[0]);
                }
            }
        }
        else if (valueType == ValueType.System_String)
        {
            value = this.value;
        }
        else
        {
            MethodInfo method = null;
            // The tag name is turned back into a type name, for example System_Int32 to
            // System.Int32.
            Type type = Type.GetType(valueType.ToString().Replace('_', '.'));
            if (valueType == ValueType.UnityEngine_Vector3 || valueType == ValueType.UnityEngine_Vector2)
            {
                // Vector types live in the UnityEngine assembly, so they are looked up there
                // instead.
                var assembly = Assembly.Load("UnityEngine");
                type = assembly.GetType(valueType.ToString().Replace('_', '.'));
                if (string.IsNullOrEmpty(this.value))
                {
                    value = Activator.CreateInstance(type);
                }
                else
                {
                    try
                    {

                        // The printed form is parsed back into numbers, for example "(1.0, 2.5)"
                        // becomes "1.0, 2.5", then the parts 1.0 and 2.5, then Set(1.0f, 2.5f).
                        string tempValue = this.value.Replace("(", string.Empty);
                        tempValue = tempValue.Replace(")", string.Empty);
                        var strs = tempValue.Split(',');
                        object[] parameters = new object[strs.Length];
                        for (int i = 0; i < strs.Length; i++)
                        {
                            parameters[i] = float.Parse(strs[i]);
                        }

                        value = Activator.CreateInstance(type);
                        method = type.GetMethod("Set", BindingFlags.Public | BindingFlags.Instance);
                        method.Invoke(value, parameters);
                    }
                    catch (Exception e)
                    {
                        // If parsing fails, the vector is a zero vector.
                        value = Activator.CreateInstance(type);
                    }
                }
            }
            else
            {
                method = type.GetMethod("Parse", new Type[] { typeof(string) });
                try
                {
                    // For example, "42" is passed to Int32.Parse and gives 42. Bad text gives the
                    // type's default, such as 0 or false.
                    value = method.Invoke(null, new object[] { this.value });
                }
                catch(Exception e)
                {
                    value = Activator.CreateInstance(type);
                }
            }
        }

        return value;
    }
}
