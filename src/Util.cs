/*
 * Static helpers for linear interpolation of floats and vectors and for writing and reading text
 * and binary files.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;


/// <summary>
/// 多用途工具类
/// 线性插值.以及文字文件的读取和写入
/// </summary>
public class Util
{
	
    static public Vector3 inQuad(Vector3 begin, Vector3 end, float time)
    {
        // Each axis is interpolated on its own with the same time.
        return new Vector3(inQuad(begin.x, end.x, time), inQuad(begin.y, end.y ,time) ,inQuad(begin.z ,end.z ,time));
    }
    //当前值是 begin + (end - begin)*time
    static public float inQuad(float begin, float end, float time)
    {
        // Linear: begin 2, end 6, time 0.25 gives 3. Time is not clamped, so 1.5 gives 8.
        float change = end - begin;
	    return begin + change*time;
    }
	/// <summary>
	/// 创建文件写入文字
	/// </summary>
	/// <param name="path">储存路径 地址"/n"为结尾！</param>
	/// <param name="content">写入内容</param>
	/// <param name="name">储存文件名  后缀 “.txt”等</param>
	public static void CreateFile(string path ,string name,string content)
	{
		StreamWriter sw;
		
		// Path and name are joined directly, so path must end in a separator. The directory must
		// already exist, CreateText replaces any existing file, and WriteLine adds a trailing
		// newline.
		FileInfo f = new FileInfo(path + name);
		
		sw = f.CreateText();
		sw.WriteLine(content);
		
		sw.Close();
		sw.Dispose();
	}

	/// <summary>
	/// 读取文本文字
	/// </summary>
	/// <returns>The text file.</returns>
	/// <param name="path">Path.</param>
	public static string readTextFile(string path)
	{
        if (!File.Exists(path))
        {
            Debug.Log("path dont exists ! : " + path);
            return string.Empty;
        }
		StreamReader sr = File.OpenText (path); 
		StringBuilder sb = new StringBuilder ();  
		string line = string.Empty;  
		// Lines are joined with no separator, so a file holding "a" and "b" on two lines reads
		// back as "ab".
		while( (line = sr.ReadLine()) != null )  
		{  
			sb.Append(line);  
		}
		sr.Close ();  
		sr.Dispose ();
        return sb.ToString();
	}

    public static void CreateFile(string path, byte[] byt)
    {
        try
        {
            string directoryName = Path.GetDirectoryName(path);

            // Missing parent directories are created and an existing file is overwritten. Failures
            // are logged rather than thrown, so callers such as the HTTPService download carry on.
            if (!Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }

            File.WriteAllBytes(path, byt);
        }
        catch (Exception e)
        {
            Debug.LogError("file creat fail! \n" + e.Message);
        }
    }
}
