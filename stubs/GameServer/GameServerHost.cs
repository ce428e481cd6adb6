/*
 * The game server stand-in, on loopback only. TCP (127.0.0.1 and ::1): '&'-framed text, each frame
 * EncryptionService-encrypted; a request is JSON with '&' written as <SCP:AND>, a reply is the same
 * and URL-escaped before encryption, as GALMETOR.NetworkManager reads it. Each reply carries the
 * receive head that protocolConfig.json pairs with the request's MC. HTTP (127.0.0.1): the server list, replay
 * upload and download, and the hot-update files served from a folder. What GameRules keeps goes to
 * the file named at start (none: memory only).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

/// <summary>
/// Start opens both TCP listeners and the HTTP listener, each served by a background loop; Stop
/// closes them, ending those loops, and closes every tracked client. Each accepted client gets a
/// Session and a reading task. That task carries text after the last '&amp;' over to the next read,
/// decrypts each complete frame and skips one that is not a JSON object. It passes the rest by MC
/// to GameRules.Handle, saves the rules after every frame and sends any reply under the head from
/// the embedded table. When the stream ends or an I/O error stops it, the session is dropped and
/// GameRules.Left runs.
/// </summary>
public class GameServerHost
{
    static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    readonly int httpPort;
    /// <summary>The hot-update files' folder (platform/version/file); tests may point it elsewhere.</summary>
    public string fileRoot;
    readonly TcpListener[] listeners;
    readonly HttpListener http = new HttpListener();
    readonly Dictionary<string, int> replyHeads = new Dictionary<string, int>();
    readonly List<Session> sessions = new List<Session>();
    public readonly GameRules rules;

    public GameServerHost(int ipv4Port, int ipv6Port, int httpPort, string fileRoot = null, string keptFile = null)
    {
        this.httpPort = httpPort;
        this.fileRoot = fileRoot ?? Path.Combine(AppContext.BaseDirectory, "files");
        listeners = new[] { new TcpListener(IPAddress.Loopback, ipv4Port), new TcpListener(IPAddress.IPv6Loopback, ipv6Port) };
        rules = new GameRules(keptFile);
        using (StreamReader reader = new StreamReader(typeof(GameServerHost).Assembly.GetManifestResourceStream("protocolConfig.json")))
        {
            foreach (JsonNode row in JsonNode.Parse(reader.ReadToEnd()).AsArray())
            {
                JsonNode data = JsonNode.Parse(row.GetValue<string>());
                replyHeads[(string)data["sendToServerHead"]] = int.Parse((string)data["receiveFromServerHead"]);
            }
        }
    }

    public void Start()
    {
        foreach (TcpListener listener in listeners)
        {
            listener.Start();
            Task.Run(() => Accept(listener));
        }
        http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
        http.Start();
        Task.Run(ServeHttp);
    }

    public void Stop()
    {
        foreach (TcpListener listener in listeners)
        {
            listener.Stop();
        }
        http.Close();
        lock (sessions)
        {
            foreach (Session session in sessions)
            {
                session.client.Close();
            }
        }
    }

    async Task Accept(TcpListener listener)
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            Session session = new Session(this, client);
            lock (sessions) sessions.Add(session);
            _ = Task.Run(() => Receive(session));
        }
    }

    void Receive(Session session)
    {
        NetworkStream stream = session.client.GetStream();
        byte[] buffer = new byte[65536];
        StringBuilder pending = new StringBuilder();
        try
        {
            int read;
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                pending.Append(Encoding.UTF8.GetString(buffer, 0, read));
                string text = pending.ToString();
                int end = text.LastIndexOf('&');
                if (end < 0) continue;
                pending.Clear().Append(text.Substring(end + 1));
                foreach (string frame in text.Substring(0, end).Split('&'))
                {
                    JsonObject request = Parse(frame);
                    if (request == null) continue;
                    string mc = request["MC"].ToString();
                    JsonObject reply = rules.Handle(session, int.Parse(mc), request);
                    rules.Save();
                    if (reply != null) session.Send(replyHeads[mc], reply);
                }
            }
        }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
        lock (sessions) sessions.Remove(session);
        rules.Left(session);
    }

    static JsonObject Parse(string frame)
    {
        try { return JsonNode.Parse(EncryptionService.Decrypt(frame).Replace("<SCP:AND>", "&")) as JsonObject; }
        catch (JsonException) { return null; }
    }

    /// <summary>One connected client; Send may be called from any thread.</summary>
    public class Session
    {
        readonly GameServerHost host;
        public readonly TcpClient client;
        public PlayerRecord player;

        public Session(GameServerHost host, TcpClient client)
        {
            this.host = host;
            this.client = client;
        }

        /// <summary>Sends a reply under the head the table pairs with the send head.</summary>
        public void Reply(int sendHead, JsonObject message)
        {
            Send(host.replyHeads[sendHead.ToString()], message);
        }

        public void Send(int head, JsonObject message)
        {
            message["MC"] = head;
            string text = message.ToJsonString(jsonOptions).Replace("&", "<SCP:AND>");
            byte[] data = Encoding.UTF8.GetBytes(EncryptionService.Encrypt(Uri.EscapeDataString(text)) + "&");
            lock (this)
            {
                try { client.GetStream().Write(data, 0, data.Length); }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) { }
            }
        }
    }

    async Task ServeHttp()
    {
        while (http.IsListening)
        {
            HttpListenerContext context;
            try { context = await http.GetContextAsync(); }
            catch (Exception) { return; }
            string path = context.Request.Url.AbsolutePath;
            byte[] body = null;
            if (path == "/serverList")
            {
                body = Encoding.UTF8.GetBytes("{\"serverList\":[{\"IPaddress\":\"127.0.0.1\",\"weight\":\"1\"},{\"IPaddress\":\"::1\",\"weight\":\"1\"}]}");
            }
            else if (path == "/replay/upload" && context.Request.HttpMethod == "POST")
            {
                SaveUpload(context.Request);
                body = Encoding.UTF8.GetBytes("ok");
            }
            else if (path.StartsWith("/replay/"))
            {
                body = rules.Download(Uri.UnescapeDataString(path.Substring("/replay/".Length)));
            }
            else if (path.StartsWith("/update/"))
            {
                string file = Path.Combine(fileRoot, Uri.UnescapeDataString(path.Substring("/update/".Length)));
                if (File.Exists(file)) body = File.ReadAllBytes(file);
            }
            context.Response.StatusCode = body == null ? 404 : 200;
            if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    /// <summary>Keeps the file part of HTTPService.Upload_Request2's multipart form under its file name.</summary>
    void SaveUpload(HttpListenerRequest request)
    {
        MemoryStream memory = new MemoryStream();
        request.InputStream.CopyTo(memory);
        byte[] data = memory.ToArray();
        string text = Encoding.Latin1.GetString(data);
        string boundary = "\r\n--" + request.ContentType.Substring(request.ContentType.IndexOf("boundary=") + "boundary=".Length);
        int name = text.IndexOf("filename=\"") + "filename=\"".Length;
        int start = text.IndexOf("\r\n\r\n", name) + 4;
        int end = text.IndexOf(boundary, start);
        string fileName = Encoding.UTF8.GetString(data, name, text.IndexOf('"', name) - name);
        rules.Upload(fileName, data.AsSpan(start, end - start).ToArray());
    }
}
