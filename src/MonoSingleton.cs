/*
 * Gives each MonoBehaviour type T one instance, created on first access as a new GameObject named
 * after T that carries the component.
 */
using UnityEngine;

/// <summary>
/// 继承自MonoBehaviour的单例模式,获得实例时,若单例不存在,则会自动创建一个GameObject添加该组件
/// </summary>
/// <typeparam name="T"></typeparam>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// 单例对象
    /// </summary>
    private static T mInstance;

    /// <summary>
    /// 获取单例实例
    /// </summary>
    public static T Instance
    {
        get
        {
            // Unity's null check also counts a destroyed instance as null, so a fresh object is
            // built in that case.
            if (MonoSingleton<T>.mInstance == null)
            {
                //若不存在则创建一个挂载单件的对象组件,并命名为该组件名
                GameObject singleObj = new GameObject("[" + typeof(T).Name + "]");
                MonoSingleton<T>.mInstance = singleObj.AddComponent<T>();
            }

            return MonoSingleton<T>.mInstance;
        }
    }
}
