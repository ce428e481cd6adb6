/*
 * Drives HTTPService's download calls and pumps the engine loop until each callback fires. A
 * served body comes back as text and a 404 as an empty string. A failed replay download still
 * calls back and leaves the file already saved at its target path unchanged.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class HTTPServiceTests : EngineTest
{
    [Fact]
    public void DownloadFileGivesTheServedTextOrEmptyOnError()
    {
        // A listener bound to port 0 gets a free port from the OS. That port is read, then
        // released for the HttpListener.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using (HttpListener listener = new HttpListener())
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(async () =>
            {
                // Exactly two requests are served, one for each Download call. The same body is
                // written for both, so an empty result for /missing can only come from its 404
                // status.
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext context = await listener.GetContextAsync();
                    byte[] body = Encoding.UTF8.GetBytes("{\"serverList\":[]}");
                    context.Response.StatusCode = context.Request.Url.AbsolutePath == "/list" ? 200 : 404;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            Assert.Equal("{\"serverList\":[]}", Download("http://127.0.0.1:" + port + "/list"));
            Assert.Equal(string.Empty, Download("http://127.0.0.1:" + port + "/missing"));
        }
    }

    [Fact]
    public void AFailedReplayDownloadKeepsTheSavedFile()
    {
        string path = Path.Combine(Application.persistentDataPath, "PlayerPlayBackDatas", "missionModel_3.record");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, "saved");
        bool done = false;
        HTTPService.Instance.DownLoad_Rqueset(path, "missing-" + Guid.NewGuid().ToString("N") + ".record", () => done = true);
        // Gives the request at most 500 engine steps.
        for (int i = 0; i < 500 && !done; i++)
        {
            EngineHost.Step();
            Thread.Sleep(5);
        }
        Assert.True(done);
        Assert.Equal("saved", File.ReadAllText(path));
    }

    static string Download(string url)
    {
        string got = null;
        HTTPService.Instance.DownLoadFile_Rqueset(url, text => got = text);
        for (int i = 0; i < 500 && got == null; i++)
        {
            EngineHost.Step();
            Thread.Sleep(5);
        }
        return got;
    }
}
