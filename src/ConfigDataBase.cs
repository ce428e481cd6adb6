/*
 * This empty serializable base type is shared by config records such as TestConfig and
 * ConfigClassData.
 */
using UnityEngine;
[System.Serializable]
public class ConfigDataBase
{
}
