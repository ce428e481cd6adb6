/*
 * Shared helpers of the GALMETOR framework.
 */
using System.Collections.Generic;

namespace GALMETOR
{
    public static class Utils
    {
        /// <summary>
        /// First item whose field's text equals value, or null.
        /// </summary>
        public static T GetItemFromFieldValue<T>(this List<T> list, string fieldName, string value)
        {
            System.Reflection.FieldInfo field = typeof(T).GetField(fieldName);
            foreach (T item in list)
            {
                if (System.Convert.ToString(field.GetValue(item)) == value)
                {
                    return item;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Every T on the transform and below it, inactive objects included.
        /// </summary>
        public static List<T> GetComponentsInAllChildrens<T>(UnityEngine.Transform trans)
        {
            return new List<T>(trans.GetComponentsInChildren<T>(true));
        }
    }
}
