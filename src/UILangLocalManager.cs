/*
 * Looks up localised strings by key. Initialize sets the language and loads the table rows into a
 * dictionary keyed by row key. GetText then picks, by reflection, the row field named after that
 * language, falls back to English and fills "{0}"-style placeholders. Until Initialize runs, every
 * key reports as not found.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILangLocalManager
{
    static Dictionary<string, LangLocalConfig> textDict = new Dictionary<string, LangLocalConfig>();

    /// <summary>
    /// 多语言类型
    /// </summary>
    static SystemLanguage langType = SystemLanguage.Chinese;

    public static void Initialize(SystemLanguage lType)
    {
        // Each call adds the rows again, so a second call logs a duplicate-key error for every
        // row; the language still changes.
        langType = lType;

        //载入数据到Dictionary
        List<LangLocalConfig> lsitConf = ConfigDataManager.GetConfig<LangLocalConfig>();
        for (int i = 0; i < lsitConf.Count; i++)
        {
            try
            {
                textDict.Add(lsitConf[i].key, lsitConf[i]);
            }
            catch (System.Exception e)
            {
                Debug.LogError("lsitConf[i].key :" + lsitConf[i].key + "    ||" + e);
            }
        }
    }


    /// <summary>
    /// 根据key查找对应的值
    /// </summary>
    /// <param name="key"></param>
    /// <param name="pars"></param>
    /// <returns></returns>
    public static string GetText(string key, params object[] paras)
    {
        string langContent = GetLangString(key);

        // A key that exists but has empty text is also reported as not found.
        if (langContent == string.Empty)
        {
            Debug.LogError("Key no find! key:" + key);
            return "Key no find! key:" + key;
        }

        // Placeholders are replaced by plain substitution, not string.Format, so stray braces
        // cause no error: "{0} of {1}" with 3 and 5 gives "3 of 5". A null argument whose
        // placeholder appears throws.
        if (paras == null || paras.Length == 0) return langContent;

        string result = langContent;
        for (int i = 0; i < paras.Length; i++)
        {
            string findString = "{" + i + "}";
            if (result.Contains(findString))
            {
                result = result.Replace(findString, paras[i].ToString());
            }
        }
        return result;
    }


    /// <summary>
    /// 查询多语言数据
    /// </summary>
    /// <param name="key">String × key--配置表第一行</param>
    /// <returns>string -- 多语言内容</returns>
    private static string GetLangString(string key)
    {

        string temp_str = string.Empty;

        if (textDict.ContainsKey(key))
        {
            LangLocalConfig conf = textDict[key];

            System.Reflection.FieldInfo[] fs = conf.GetType().GetFields();

            SystemLanguage now_type = langType;

            // Chinese is mapped to ChineseSimplified so that it matches a field name. Languages
            // with no matching field, such as Japanese, get the English text.
            if (langType == SystemLanguage.Chinese)
            {
                now_type = SystemLanguage.ChineseSimplified;
            }

            bool hasValue = false;
            for (int i = 0; i < fs.Length; i++)
            {
                if (fs[i].Name == now_type.ToString())
                {
                    temp_str = fs[i].GetValue(conf).ToString();
                    hasValue = true;
                    break;
                }
            }


            if (!hasValue)
            {
                temp_str = conf.English;
            }
        }

        return temp_str;
    }

}
