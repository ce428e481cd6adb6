using UnityEngine;
using System.Collections;
using System.Text;
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using System.Collections.Specialized;
using GALMETOR;


public class HTTPService : MonoBehaviour
{
    private static HTTPService instance;
    public static HTTPService Instance
    {
        set { instance = value; }
        get
        {
            // The first read while no instance exists creates a GameObject named "[HTTPService]"
            // carrying this component, so the coroutines below always have a host; Unity's
            // overloaded == also treats a destroyed instance as null and recreates it.
            if (instance == null)
            {
                //new gameobject and set script
                instance = new GameObject().AddComponent<HTTPService>();
                //set script_parent's name
                instance.name = "[HTTPService]";
            }

            return instance;
        }
    }

    //buffer
    static private int messageLength = 1024;

    //default code mode
    static readonly Encoding DEFAULTENCODE = Encoding.UTF8;

    //up_Request
    static public void Upload_Request( string fileNamePath , string saveName )
	{
        List<ServerURLConfig> urlConfs = ConfigDataManager.GetConfig<ServerURLConfig>();
        // Picks the configuration entry whose "key" field equals this string; its URL is the
        // upload endpoint.
        ServerURLConfig urlConf = urlConfs.GetItemFromFieldValue<ServerURLConfig>( "key" , "HTTPservice_upLoad" );

        Debug.Log( urlConf.URL );

        Debug.Log( fileNamePath );

        // The upload is synchronous, so the calling thread waits for the whole file transfer and
        // the server reply, which is only logged.
        Debug.Log( Upload_Request2( urlConf.URL , fileNamePath ) );
        
    }


    public void DownLoad_Rqueset( string fileNamePath , string saveName , CallBack callback )
	{
        // StartCoroutine needs a live component, so callers go through Instance.
        StartCoroutine( downLoad( fileNamePath , saveName , callback ) );
    }

    public void DownLoadFile_Rqueset( string url , CallBack<string> callback )
    {
        StartCoroutine( downLoadFile( url , callback ) );
    }

    IEnumerator downLoad ( string fileNamePath , string saveName , CallBack callback )
    {

        List<ServerURLConfig> urlConfs = ConfigDataManager.GetConfig<ServerURLConfig>();
        ServerURLConfig urlConf = urlConfs.GetItemFromFieldValue<ServerURLConfig>("key", "HTTPservice_downLoad");

        Debug.Log("URL: " + urlConf.URL + saveName);
        // The base URL and saveName are joined with no separator, so the configured URL must end
        // in one; for example ".../files/" plus "a.bin" requests ".../files/a.bin".
        WWW www = new WWW( urlConf.URL +saveName );



        // Each frame while the request is pending, the progress value between 0 and 1 is sent as a
        // downLoadProgress event; yield return 1 waits one frame.
        while (!www.isDone)
        {
            GlobalEvent.DispatchEvent(EventEnum.downLoadProgress, www.progress);
            yield return 1;
        }
        yield return www;

        if (www.error != null)
        {
            Debug.LogError("copy : " + www.error);
        }

        else
        {
            Util.CreateFile(fileNamePath,www.bytes);
        }

        // The callback runs after both success and failure; only success writes the file, so
        // callers must check the file to tell the two apart.
        callback();
    }

    IEnumerator downLoadFile(string url, CallBack<string> callback)
    {

        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            Debug.LogError("downLoadFile : " + www.error);
            // A failure gives an empty string, which an empty response also gives.
            callback(string.Empty);
        }

        else
        {
            callback(www.text);
        }
    }

    //set upload
    static public string Upload_Request2(string url, string file)
    {
        NameValueCollection nvc = new NameValueCollection();
        // Sends one file with no extra form fields, encoding the part headers as UTF-8.
        return Upload_Request2(url, new string[] { file }, nvc,DEFAULTENCODE);
    }

    static public string Upload_Request2(string url, string[] files, NameValueCollection data, Encoding encoding)
    {
        // The boundary is dashes followed by the current tick count in hex. Each part starts with
        // CRLF, "--", the boundary and CRLF, and the body ends with the same boundary followed by
        // "--".
        String strBoundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
        byte[] boundarybytes = Encoding.ASCII.GetBytes("\r\n--" + strBoundary + "\r\n");
        byte[] endbytes = Encoding.ASCII.GetBytes("\r\n--" + strBoundary + "--\r\n");
        HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url);
        webrequest.ContentType = "multipart/form-data; boundary=" + strBoundary;
        webrequest.Method = "POST";
        webrequest.KeepAlive = true;
        webrequest.Credentials = System.Net.CredentialCache.DefaultCredentials;
        webrequest.Expect = null;
        Stream requestStream = webrequest.GetRequestStream();
        try
        {
            //Write data object
            string formdataTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";
            if (data != null)
            {
                // Each form field becomes its own part: a boundary, a Content-Disposition header
                // naming the key, a blank line, then the value in the given encoding.
                foreach (string key in data.Keys)
                {
                    requestStream.Write(boundarybytes, 0, boundarybytes.Length);
                    string formitem = string.Format(formdataTemplate, key, data[key]);
                    byte[] formitembytes = encoding.GetBytes(formitem);
                    requestStream.Write(formitembytes, 0, formitembytes.Length);
                }
            }
            //file data
            string headerTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: text/plain\r\n\r\n";
            byte[] buffer = new byte[1024 * 4];
            int bytesRead = 0;
            // Every file is sent under the field name "file" with its directory stripped and is
            // labelled text/plain whatever it holds. It is streamed in 4 KB chunks rather than
            // loaded whole.
            for (int i = 0; i < files.Length; i++)
            {
                requestStream.Write(boundarybytes, 0, boundarybytes.Length);
                string header = string.Format(headerTemplate, "file", Path.GetFileName(files[i]));
                byte[] headerbytes = encoding.GetBytes(header);
                requestStream.Write(headerbytes, 0, headerbytes.Length);
                using (FileStream fileStream = new FileStream(files[i], FileMode.Open, FileAccess.Read))
                {
                    while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        requestStream.Write(buffer, 0, bytesRead);
                    }
                }
            }
            //endbytes
            requestStream.Write(endbytes, 0, endbytes.Length);
        }
        finally
        {
            // The request stream is closed even when a file cannot be opened; the exception still
            // propagates before any response is read.
            requestStream.Close();
            requestStream.Dispose();
        }

        //read response
        HttpWebResponse httpWebResponse = (HttpWebResponse)webrequest.GetResponse();
        using (StreamReader httpStreamReader = new StreamReader(httpWebResponse.GetResponseStream()))
        {
            return httpStreamReader.ReadToEnd();
        }
    }
}
