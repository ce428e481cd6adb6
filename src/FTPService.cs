/*
 * Static FTP transfers that take host, user name and password from ServerURLConfig entries and
 * move whole files in fixed-size chunks. UploadFileInFTP uses the "ftpServer_us" entry and reports
 * the server's FtpStatusCode. UploadFtp and DownloadFtp use the "ftpServer" entry and return 0 on
 * success, or -2 after logging any exception. Each call builds its remote URL as the configured
 * URL, a slash and the given file name, and nothing is kept between calls.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Net;

public class FTPService{

    /// <summary>
    /// 上传文件
    /// </summary>
    /// <param name="filename">你上传到服务器后保存的文件名</param>
    public static FtpStatusCode UploadFileInFTP(string filename,string filePath)
    {
        Debug.Log("UploadFileInFTP");
        Stream reqStream = null;
        FileStream netStream = null;
        FtpWebResponse response = null;
        FtpWebRequest request = null;
        try
        {
            string host, user, pass;
            List<ServerURLConfig> cfgs = ConfigDataManager.GetConfig<ServerURLConfig>();
            ServerURLConfig cfg = GALMETOR.Utils.GetItemFromFieldValue<ServerURLConfig>(cfgs, "key", "ftpServer_us");
            // filename is appended as given: a configured URL U and "a.zip" give U + "/a.zip".
            // filePath is the separate local file that is sent.
            host = cfg.URL + "/" + filename;
            user = cfg.userName;
            pass = cfg.password;
            Debug.Log(host);
            Debug.Log(user);
            request = (FtpWebRequest)WebRequest.Create(host);
            request.Method = WebRequestMethods.Ftp.UploadFile;
            NetworkCredential nc = new NetworkCredential();
            nc.UserName = user;
            nc.Password = pass;

            request.Credentials = nc;
            // GetRequestStream opens the connection and logs in, so the method and credentials
            // must already be set at this point.
            reqStream = request.GetRequestStream();
            netStream = File.Open(filePath, FileMode.Open);
            // Copies 1 KB at a time until Read returns 0, writing only the bytes actually read; a
            // 2500-byte file goes out as 1024, 1024 and 452.
            byte[] fileBuffer = new byte[1024];
            while (true)
            {
                int read = netStream.Read(fileBuffer, 0, fileBuffer.Length);
                if (read == 0)
                    break;
                reqStream.Write(fileBuffer, 0, read);
            }
            // The request stream has to be closed before GetResponse, which waits for the server
            // to finish the upload and then carries its status code.
            reqStream.Close();
            response = (FtpWebResponse)request.GetResponse();
            return response.StatusCode;
        }
        catch (WebException ex)
        {
            Debug.LogError("FTP error : " + ex.ToString());
            // When the server sent a reply, its headers and body lines are logged line by line to
            // show why the transfer failed.
            if (ex.Response != null)
            {
                foreach (var item in ex.Response.Headers.AllKeys)
                {
                    Debug.Log(string.Empty + item + " : " + ex.Response.Headers[item]);
                }


                StreamReader reader = new StreamReader(ex.Response.GetResponseStream());
                try
                {
                    while (reader.Peek() != -1)
                    {
                        Debug.Log(reader.ReadLine());
                    }
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                    }
                }
            }
            if (response != null)
            {
                response.Close();
            }
            if (netStream != null)
            {
                netStream.Close();
            }
            if (reqStream != null)
            {
                reqStream.Close();
            }
        }
        finally
        {
            // finally runs on every path, including the successful return above, so the response
            // and both streams are closed here as well.
            if (response != null)
            {
                response.Close();
            }
            if (netStream != null)
            {
                netStream.Close();
            }
            if (reqStream != null)
            {
                reqStream.Close();
            }
        }
        // Reached only after a WebException has been caught; any other exception type still
        // propagates to the caller once finally has run.
        return FtpStatusCode.Undefined;
    }

	/// <summary>
	/// 使用FTP上传文件.
	/// </summary>
	/// <returns>是否上传成功.</returns>
	/// <param name="filename">文件名.</param>

	public static int UploadFtp(string filename) {

        FtpWebRequest reqFTP = null;
        try
        {
            string host, user, pass;
            // filename serves as both the local path and the remote name, so any folders in it
            // also end up in the URL; FileInfo supplies the length sent as ContentLength.
            FileInfo fileInf = new FileInfo(filename);
            List<ServerURLConfig> cfgs = ConfigDataManager.GetConfig<ServerURLConfig>();
            ServerURLConfig cfg = GALMETOR.Utils.GetItemFromFieldValue<ServerURLConfig>(cfgs, "key", "ftpServer");
            host = cfg.URL + "/" + filename;
            user = cfg.userName;
            pass = cfg.password;
            reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri(host));
            reqFTP.Credentials = new NetworkCredential(user, pass);
            // KeepAlive false closes the control connection after this request, and UseBinary
            // sends the bytes unchanged in binary mode.
            reqFTP.KeepAlive = false;
            reqFTP.Method = WebRequestMethods.Ftp.UploadFile;
            reqFTP.UseBinary = true;
            reqFTP.ContentLength = fileInf.Length;
            int buffLength = 2048;
            byte[] buff = new byte[buffLength];
            int contentLen;
            // FileShare.ReadWrite lets the file be read even while another handle has it open for
            // writing.
            FileStream fs = fileInf.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            Stream strm = reqFTP.GetRequestStream();
            contentLen = fs.Read(buff, 0, buffLength);
            while (contentLen != 0)
            {
                strm.Write(buff, 0, contentLen);
                contentLen = fs.Read(buff, 0, buffLength);
            }
            strm.Close();
            fs.Close();
            // Success means every byte was written; no server response is read before returning 0.
            return 0;
        }
        catch (Exception ex) {
            // Any failure aborts the pending request before -2 is returned.
            if (reqFTP != null)
            {
                reqFTP.Abort();
            }
            Debug.Log(ex.InnerException != null ? ex.InnerException.Message : ex.Message);
            return -2;
        }
    }

	/// <summary>
	/// 使用FTP下载文件
	/// </summary>
	/// <returns>是否下载成功.</returns>

	public static int DownloadFtp(string filename,string filePath) {
        try
        {
            string host, user, pass;
            List<ServerURLConfig> cfgs = ConfigDataManager.GetConfig<ServerURLConfig>();
            ServerURLConfig cfg = GALMETOR.Utils.GetItemFromFieldValue<ServerURLConfig>(cfgs, "key", "ftpServer");
            host = cfg.URL + "/" + filename;
            user = cfg.userName;
            pass = cfg.password;
            FtpWebRequest reqFTP;
            reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri(host));
            reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;
            reqFTP.UseBinary = true;
            reqFTP.KeepAlive = false;
            reqFTP.Credentials = new NetworkCredential(user, pass);
            // GetResponse starts the download, and the file content then arrives through the
            // response stream.
            FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
            Stream ftpStream = response.GetResponseStream();
            int bufferSize = 2048;
            int readCount;
            byte[] buffer = new byte[bufferSize];

            // The first chunk is read before the local file is opened, so a failure on that read
            // leaves no new file behind.
            readCount = ftpStream.Read(buffer, 0, bufferSize);
            GALMETOR.Utils.CheckAndCreateFolderFullPath(filePath);
            // FileMode.Create replaces any existing file at filePath.
            FileStream outputStream = new FileStream(filePath, FileMode.Create);
            // Writes chunks until Read returns 0, the end of the remote file.
            while (readCount > 0)
            {
                outputStream.Write(buffer, 0, readCount);
                readCount = ftpStream.Read(buffer, 0, bufferSize);
            }
            ftpStream.Close();
            outputStream.Close();
            response.Close();
            return 0;
        }
        catch (Exception ex) {
            Debug.Log(ex.ToString());
            return -2;
        }
    }
}
