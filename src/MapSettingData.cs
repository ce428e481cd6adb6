/*
 * Holds map boundary and size settings, plus a reflection-based serializer for objects that
 * JsonUtility cannot store directly. ScriptData records an object's type name and one ScriptValue
 * for each public field and each public instance property declared on that type. ScriptValue turns
 * each value into a string with flags that say how to read it back, and nests more ScriptData for
 * class values and lists. Reading goes the other way: ScriptValue.GetValue rebuilds a value from
 * its string and type name, and ScriptData.SetValue assigns the rebuilt values to an existing
 * object's members by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MapSettingData
{
    // 地图元素Y轴的 最小上移边界
    public float TopBoundary_Y;
    // 地图元素Y轴的 最大下移边界
    public float DownBoundary_Y;
    public Vector2 mapModelSize;
}
[Serializable]
public class ScriptData {
    public string ScriptName;
    /// <summary>
    /// One entry per recorded field or property; SetValue matches them by name and kind, not by
    /// position.
    /// </summary>
    public List<ScriptValue> scriptValues = new List<ScriptValue>();
    // The objects being read, outermost first: one met again (a root transform's root) is not read
    // again, or Initialize would recurse without end.
    private static List<object> readingObjs = new List<object>();
    public void Initialize(object classObj) {
        Type t = classObj.GetType();
        System.Reflection.FieldInfo[] finfos = t.GetFields();
        // The type name is set before the repeat check, so an object met again records its type
        // but no values.
        ScriptName = t.FullName;
        if (readingObjs.Contains(classObj)) {
            return;
        }
        readingObjs.Add(classObj);
        ScriptValue scriptValue = null;
        // Type.GetFields with no flags returns public fields, static ones included; each value is
        // read from classObj at this moment.
        for (int i = 0; i < finfos.Length; i++) {
            scriptValue = new ScriptValue(finfos[i].Name, VariableType.Field, finfos[i].FieldType, finfos[i].GetValue(classObj));
            scriptValues.Add(scriptValue);
        }
        //获取本类声明的公共实例属性集合
        System.Reflection.PropertyInfo[] proinfos = t.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);
        for (int i = 0; i < proinfos.Length; i++) {
            try
            {
                // A property whose getter throws, such as an indexer read with no index, is
                // skipped and leaves no record.
                scriptValue = new ScriptValue(proinfos[i].Name, VariableType.Property, proinfos[i].PropertyType, proinfos[i].GetValue(classObj, null));
                scriptValues.Add(scriptValue);
            }
            catch (System.Exception) {
            }
         
        }
        readingObjs.Remove(classObj);
    }
    public void SetValue(object classObj) {
        // Type.GetType with a bare full name finds only types in the calling assembly or the core
        // library, so ScriptName must name such a type.
        Type t = Type.GetType(ScriptName);
        System.Reflection.FieldInfo[] finfos = t.GetFields();
        for (int i = 0; i < finfos.Length; i++) {
            for (int j = 0; j < scriptValues.Count; j++) {
                // Values are matched by name and kind. If two values share a name, the later one
                // is assigned last and wins. A failed assignment is logged and the loop moves on
                // to the next field.
                if (scriptValues[j].variableType == VariableType.Field && finfos[i].Name == scriptValues[j].variableName) {
                    try
                    {
                        finfos[i].SetValue(classObj, scriptValues[j].GetValue());
                    }
                    catch (System.Exception ex) {
                        Debug.LogError(ex);
                    }
                }
            }
        }
        //获取本类声明的公共实例属性集合
        System.Reflection.PropertyInfo[] proinfos = t.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);

        for (int i = 0; i < proinfos.Length; i++)
        {
            // The try wraps the inner loop, so one failure is logged and ends the search for that
            // property only.
            try
            {
                for (int j = 0; j < scriptValues.Count; j++)
                {
                    if (scriptValues[j].variableType == VariableType.Property && proinfos[i].Name == scriptValues[j].variableName)
                    {
                        proinfos[i].SetValue(classObj, scriptValues[j].GetValue(), null);
                    }
                }

            }
            catch (System.Exception ex) {
                Debug.LogError(ex);
            }
           
        }
    }
}
[Serializable]
public class ScriptValue {
    public string variableName;
    public VariableType variableType;
    /// <summary>
    /// Private but marked for serialization, so JsonUtility writes it; it holds the value in the
    /// string form chosen by SetValue.
    /// </summary>
    [SerializeField]
    private string value = string.Empty;
    /// <summary>
    /// Holds the type's FullName, except for lists, where it holds the generic name List`1 and the
    /// flags decide how the value is read.
    /// </summary>
    public string variableValueType;
    public bool isClassList;
    public bool isValueList;
    public bool isClass;
    public bool isEnum;
    public ScriptValue(string variableName, VariableType variableType, Type variableValueType, object variableValue) {
        SetValue(variableName, variableType, variableValueType, variableValue);
    }
    public object GetValue() {
        object obj = null;
        // Only a record with neither a type name nor a value gives null. A value recorded as null
        // keeps its type name and an empty string, so it goes through the branches below.
        if (string.IsNullOrEmpty(variableValueType) && string.IsNullOrEmpty(value)) {
            return obj;
        }
        if (isEnum)
        {
            // Throws when the type is not found, and matches names without regard to case. An
            // empty value gives the member whose value is 0.
            Type t = Type.GetType(variableValueType, true, true);
            if (t == null)
            {
                Debug.LogError("variableValueType is null : " + variableValueType);
                return obj;
            }
            string enumName = value;
            if (string.IsNullOrEmpty(value)) {
                enumName = Enum.GetName(t, 0);
            }
            obj = Enum.Parse(t, enumName);
        }
        else  if (variableValueType == typeof(string).FullName) {
            obj = value;
        }
        else if (isClassList) {
            // value is a JSON array whose items are each a serialized ScriptData; the first item's
            // ScriptName sets the list's element type.
            List<object> list = GALMETOR.MiniJSON.Json.Deserialize(value) as List<object>;
            // An empty array leaves obj null, so an empty list comes back as null.
            if (list.Count > 0) {
                ScriptData data = JsonUtility.FromJson<ScriptData>(list[0].ToString());
                Type listType = typeof(List<>);
                Type vType = listType.MakeGenericType(Type.GetType( data.ScriptName) );
                obj = Activator.CreateInstance(vType);
                System.Reflection.MethodInfo adddMethod = obj.GetType().GetMethod("Add", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

                for (int i = 0; i < list.Count; i++)
                {
                    // Each element needs a public parameterless constructor; SetValue then fills
                    // its members from the recorded values.
                    data = JsonUtility.FromJson<ScriptData>(list[i].ToString());
                    //根据类名获取类设置数据
                    object item = Activator.CreateInstance(Type.GetType(data.ScriptName));
                    data.SetValue(item);
                    adddMethod.Invoke(obj, new object[] { item });
                }

            }

        }
        else if (isValueList) {
            // Here the items are serialized ScriptValue records. The first item's type name sets
            // the list's element type, and each item's GetValue gives the element.
            List<object> list = GALMETOR.MiniJSON.Json.Deserialize(value) as List<object>;
            if (list.Count > 0) {
                ScriptValue itemValue = JsonUtility.FromJson<ScriptValue>(list[0].ToString());
                Type listType = typeof(List<>);
                Type vType = listType.MakeGenericType(Type.GetType(itemValue.variableValueType));
                obj = Activator.CreateInstance(vType);
                System.Reflection.MethodInfo adddMethod = obj.GetType().GetMethod("Add", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

                for (int i = 0; i < list.Count; i++)
                {
                    itemValue = JsonUtility.FromJson<ScriptValue>(list[i].ToString());
                    adddMethod.Invoke(obj, new object[] { itemValue.GetValue() });

                }

            }
        }
        else if (isClass)
        {
            //class value 属性类json字符串
           ScriptData classData = JsonUtility.FromJson<ScriptData>(value);
            //根据类名获取类设置数据
            classData = JsonUtility.FromJson<ScriptData>(value);
            // The nested ScriptData names the class to create, which needs a parameterless
            // constructor, before its members are set.
            obj = Activator.CreateInstance(Type.GetType(classData.ScriptName));
            classData.SetValue(obj);
        }
        else {
            System.Reflection.MethodInfo methodInfo = null;

            //Vector2 Vector3的set方法报错
            if (variableValueType == typeof(Vector2).FullName || variableValueType == typeof(Vector3).FullName)
            {
                // Vector types live in the UnityEngine assembly, which Type.GetType with a bare
                // name does not search, so that assembly is loaded by name.
                System.Reflection.Assembly assembly = System.Reflection.Assembly.Load("UnityEngine");
                Type vectorType = assembly.GetType(variableValueType);
                if (string.IsNullOrEmpty(value))
                {
                    obj = Activator.CreateInstance(vectorType);
                }
                else {
                    string str = value.Replace("(", "");
                    str = str.Replace(")", "");
                    // For example, (1.5, -2) becomes 1.5 and -2 once the brackets are removed and
                    // the text is split on commas. float.Parse accepts the leading space. Two
                    // parts make a Vector2 and three make a Vector3.
                    string[] cuts = str.Split(',');
                    float[] values = new float[cuts.Length];
                    for (int i = 0; i < cuts.Length; i++)
                    {
                        values[i] = float.Parse(cuts[i]);
                    }
                    if (cuts.Length > 2)
                    {
                        obj = new Vector3(values[0], values[1], values[2]);
                    }
                    else
                    {
                        obj = new Vector2(values[0], values[1]);
                    }
                }
               
            }
            else
            {

                // Other types are looked up first in the calling assembly or core library, then in
                // UnityEngine, and read with their static Parse(string).
                Type t = Type.GetType(variableValueType) ?? System.Reflection.Assembly.Load("UnityEngine").GetType(variableValueType);
                methodInfo = t.GetMethod("Parse", new System.Type[] { typeof(string) });

                try
                {
                    // If Parse is missing or fails, as it does for an empty value, the default
                    // instance is used instead, for example 0 for an int.
                    obj = methodInfo.Invoke(null, new object[] { value });
                }
                catch (Exception)
                {
                    obj = Activator.CreateInstance(t);
                }
            }
           
           
        }
        return obj;
    }
    public void SetValue(string variableName, VariableType variableType, Type valueType, object variableValue) {
        this.variableName = variableName;
        this.variableType = variableType;
        Type variableValueType = valueType;
        // The type name is recorded before the null check, so a null value keeps its type and an
        // empty string.
        this.variableValueType  = variableValueType.FullName;
        if (variableValue == null) {
            return;
        }
        //如果对象是list类型需要处理 存储key list原值value需要序列化的值
        if (typeof(List<>).Name == variableValueType.Name)
        {
            // Any generic type named List`1 takes this branch; its items are read through the
            // Count property and the get_Item method.
            this.variableValueType = variableValueType.Name;
            Type genericType = variableValueType.GetGenericArguments()[0];
            System.Reflection.PropertyInfo countProperty = variableValueType.GetProperty("Count");
            int count = (int)countProperty.GetValue(variableValue, null);
            //通过get_后缀继续Get方法 Get（0）获取第一个值索引的值
            System.Reflection.MethodInfo getItemMethod = variableValueType.GetMethod("get_Item", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            List<object> arraySerializations = new List<object>();
            for (int i = 0; i < count; i++)
            {
                object item = getItemMethod.Invoke(variableValue, new object[] { i });
                // Class elements other than string become nested ScriptData JSON; all other
                // elements become ScriptValue JSON with an empty name. Each item is its own JSON
                // string, and MiniJSON joins them into one array.
                if (genericType.IsClass && genericType != typeof(string))
                {
                    ScriptData classData = new ScriptData();
                    classData.Initialize(item);
                    arraySerializations.Add(JsonUtility.ToJson(classData));
                }
                else
                {
                    ScriptValue varibleData = new ScriptValue(string.Empty, VariableType.Field, genericType, item);
                    arraySerializations.Add(JsonUtility.ToJson(varibleData));
                }
            }
            //json字符串集合
            this.value = GALMETOR.MiniJSON.Json.Serialize(arraySerializations);
            if (genericType.IsClass && genericType != typeof(string))
            {
                isClassList = true;
            }
            else {
                isValueList = true;

            }
        }
        else if (variableValueType == typeof(string)) {
            this.value = variableValue.ToString();
        }
        else if (variableValueType.IsClass && typeof(List<>).Name != variableValueType.Name)
        {
            isClass = true;
            ScriptData classData = new ScriptData();
            classData.Initialize(variableValue);
            value = JsonUtility.ToJson(classData);
        }
        else if (variableValueType.BaseType == typeof(System.Enum))
        {
            //enum类型在序列化时不会用data.variablevalue.ToString()而是返回一个0
            value = variableValue.ToString();
            isEnum = true;
        }
        else {
            // Other value types are stored with ToString and read back with their type's Parse. A
            // type that has no Parse able to read that text comes back as a default instance.
            this.value = variableValue.ToString();
            // Vectors print one decimal by default, so they are stored with every digit.
            if (variableValue is Vector3) {
                this.value = ((Vector3)variableValue).ToString("R");
            }
            else if (variableValue is Vector2) {
                this.value = ((Vector2)variableValue).ToString("R");
            }
        }
      
    }
}
/// <summary>
/// Serializable settings for a set of prefabs created under a named parent, with offset, speed and
/// spacing values; the hidden fields do not show in the inspector.
/// </summary>
[Serializable]
public class midSceneData {
    [HideInInspector]
    public Transform midCreatParent;
    public string CreatParentName=string.Empty;
    public float midStartOffset;
    [HideInInspector]
    public float midEndOffset;
    //和背景分开
    public mapStyle MapType;
    public List<string> midScencePerfabNameList = new List<string>();
    [HideInInspector]
    public List<GameObject> midScenceList = new List<GameObject>();
    public float midScenceSpeed = -0.1f;
    public float midScenceSpace = 5464f;
}
