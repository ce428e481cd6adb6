/*
 * Builds one T with its parameterless constructor when the class is first used, and shares it.
 */
using UnityEngine;
using System;

public class Singleton<T>
{
    static T mInstance = Activator.CreateInstance<T>();

    public static T Instance { get { return mInstance; } }
}
