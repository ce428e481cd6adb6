/*
 * Shared helpers of the GALMETOR framework: items by field value, time text, the in-memory mixing
 * of numbers, waiting for queued resource loads, folders and save files, child components,
 * sprites from a URL, and lists to JSON-ready lists and back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace GALMETOR
{
    public static class Utils
    {
        static readonly int mixKey = new System.Random().Next(1, int.MaxValue);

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

        // Hundredths of a second as "mm:ss.hh".
        public static string GetTimeFormat(int hundredths)
        {
            return GetTimeFormat(hundredths / 100, "00:00") + "." + (hundredths % 100).ToString("00");
        }

        // Seconds in the format's units from the right: seconds, minutes, hours ("00:00" gives mm:ss).
        public static string GetTimeFormat(int seconds, string format)
        {
            string[] parts = format.Split(':');
            string text = string.Empty;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                int value = i == 0 ? seconds : seconds % 60;
                text = value.ToString(parts[i]) + (i == parts.Length - 1 ? string.Empty : ":") + text;
                seconds /= 60;
            }
            return text;
        }

        public static int MixNumber(int number)
        {
            return number ^ mixKey;
        }

        public static int RecoverOriginalNumber(int number)
        {
            return number ^ mixKey;
        }

        // Calls back once ResourcesManager has no queued or running asynchronous load.
        public static void WaitForResLoad(CallBack callBack)
        {
            if (!ResourcesManager.Instance.IsLoadingRes && ResourcesManager.Instance.ResidueResLoadCount == 0)
            {
                callBack();
                return;
            }
            TimerRunStript timer = null;
            timer = TimerCallBackUtility.SetTimerNoLimitRepeat(0f, () =>
            {
                if (ResourcesManager.Instance.IsLoadingRes || ResourcesManager.Instance.ResidueResLoadCount > 0)
                {
                    return;
                }
                timer.DestroyTimer();
                callBack();
            });
        }

        // Creates the folders above a file path.
        public static void CheckAndCreateFolderFullPath(string filePath)
        {
            string folder = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }

        public static List<T> GetComponentsInAllChildrens<T>(Transform trans)
        {
            return new List<T>(trans.GetComponentsInChildren<T>(true));
        }

        public static void LoadSpriteByWWW(string url, Image image)
        {
            HTTPService.Instance.StartCoroutine(LoadSprite(url, image));
        }

        static IEnumerator LoadSprite(string url, Image image)
        {
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error) && image != null)
            {
                Texture2D texture = www.texture;
                image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
        }

        // Classes become JsonUtility strings and enums their names, so MiniJSON can write the list.
        public static List<object> ListDataToJson<T>(List<T> datas)
        {
            List<object> list = new List<object>();
            foreach (T data in datas)
            {
                list.Add(typeof(T).IsEnum ? data.ToString() : JsonUtility.ToJson(data));
            }
            return list;
        }

        public static List<T> ListJsonToListData<T>(List<object> list)
        {
            List<T> datas = new List<T>();
            foreach (object item in list)
            {
                datas.Add(typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), item.ToString()) : JsonUtility.FromJson<T>(item.ToString()));
            }
            return datas;
        }

        public static string LoadSaveFile(string path)
        {
            return ResourcesManager.LoadSaveFile(path);
        }

        public static void CreateSaveFile(string path, string text)
        {
            ResourcesManager.CreateSaveToFile(path, text);
        }
    }
}
