/*
 * A sample config record holding numbers, a bool, strings, arrays and Unity vectors, for testing
 * config loading.
 */
using UnityEngine;

[System.Serializable]
public class TestConfig : ConfigDataBase
{
    public int id;
    public string name;

    public float TestNum;
    public bool TestBool;

    public int[] IntArray;
    public string[] StringArray;

    public Vector2 TestV2;
    public Vector3 TestV3;

    public Vector2[] Vector2Array;
    public Vector3[] Vector3Array;
}
