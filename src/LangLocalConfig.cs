/*
 * One row of the localisation table: a key and its text in simplified Chinese, English and
 * traditional Chinese.
 */
using UnityEngine;

/// <summary>
/// 多语言本地化 表头   zh-CHS 简体中文/ zh-CHT 繁体中文/ en
/// </summary>
public class LangLocalConfig : ConfigDataBase
{
    public string key;
    //简体中文
    public string ChineseSimplified;
    //英文
    public string English;
    //中文 繁体
    public string ChineseTraditional;

}
