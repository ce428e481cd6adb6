/*
 * Serializable data row giving an update URL for each named store.
 */
using System;

/// <summary>
/// 游戏配置表
/// </summary>
[Serializable]
public class StoreUpdateURLConfig : ConfigDataBase
{
    public string storeName;
    public string url;
} 
