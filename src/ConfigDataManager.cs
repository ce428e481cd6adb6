/*
 * Loads config tables by class name: the ConfigClassData index gives each table's path, and a
 * table read once stays cached until ReleaseAll.
 */
using System;
using System.Collections.Generic;

public class ConfigDataManager
{
    const string configClassDataPath = "Configs/ConfigClassData.json";

    static Dictionary<Type, object> configs = new Dictionary<Type, object>();
    static List<string> loadedPaths = new List<string>();

    public static List<T> GetConfig<T>() where T : ConfigDataBase
    {
        object list;
        if (!configs.TryGetValue(typeof(T), out list))
        {
            ConfigClassData classData = GALMETOR.Utils.GetItemFromFieldValue(Load<ConfigClassData>(configClassDataPath), "configClassName", typeof(T).Name);
            list = Load<T>(classData.configPath);
            configs[typeof(T)] = list;
        }
        return (List<T>)list;
    }

    static List<T> Load<T>(string path)
    {
        loadedPaths.Add(path);
        return AssetDataUtils.LoadJsonFileToAssetData<T>(path);
    }

    /// <summary>
    /// Forgets every table and its cached file, so the next GetConfig reads the files again.
    /// </summary>
    public static void ReleaseAll()
    {
        foreach (string path in loadedPaths)
        {
            ResourcesManager.Instance.ReleaseAssets(path);
        }
        loadedPaths.Clear();
        configs.Clear();
    }
}
