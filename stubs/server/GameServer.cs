// Stands in for the game's web server (the studio's PHP pages): a small HTTP server on this machine.
// It answers the VIP club's checkVip.php and index.php?req=email here; GameServer.Scores.cs adds the
// world best scores' pages through RegisterScoreRoutes. The engine's UNITY_HOST_MAP setting sends
// the game's requests for the server's host name to it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public partial class GameServer
{
    /// <summary>Whether checkVip.php invites the player; the start sets it with GAME_SERVER_VIP=1, and no setting means no invitation.</summary>
    public bool VipInvites;

    /// <summary>The addresses the VIP club has sent, in order.</summary>
    public readonly List<string> VipEmails = new List<string>();

    /// <summary>
    /// Pages by file name ("checkVip.php"), or file name and request ("index.php?req=email") when the
    /// query has req. A handler gets the query and POST form fields together and returns the body.
    /// </summary>
    protected readonly Dictionary<string, Func<NameValueCollection, string>> routes = new Dictionary<string, Func<NameValueCollection, string>>();

    private HttpListener listener;
    private Thread thread;

    public GameServer() : this(Environment.GetEnvironmentVariable("GAME_SERVER_VIP") == "1")
    {
    }

    public GameServer(bool vipInvites)
    {
        VipInvites = vipInvites;
        routes["checkVip.php"] = fields => VipInvites ? "TRUE" : "FALSE";
        routes["index.php?req=email"] = KeepVipEmail;
        RegisterScoreRoutes();
    }

    partial void RegisterScoreRoutes();

    public void Start(int port)
    {
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
        thread.Start();
        Console.WriteLine("server: listening on 127.0.0.1:" + port);
    }

    public void Stop()
    {
        if (listener != null) {
            listener.Close();
            listener = null;
        }
    }

    private string KeepVipEmail(NameValueCollection fields)
    {
        string email = fields["email"];
        if (string.IsNullOrEmpty(email)) {
            return "<html><body>no email</body></html>";
        }
        lock (VipEmails) {
            VipEmails.Add(email);
        }
        Console.WriteLine("server: VIP email kept: " + email);
        return "<html><body>done</body></html>";
    }

    private void Serve()
    {
        HttpListener current = listener;
        while (current != null && current.IsListening) {
            HttpListenerContext context;
            try {
                context = current.GetContext();
            } catch (Exception) {
                return;
            }
            try {
                Answer(context);
            } catch (Exception e) {
                Console.WriteLine("server: " + e.Message);
            }
        }
    }

    private void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        NameValueCollection fields = new NameValueCollection(request.QueryString);
        if (request.HasEntityBody) {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) {
                fields.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
            }
        }
        string page = Path.GetFileName(request.Url.AbsolutePath);
        string req = request.QueryString["req"];
        Func<NameValueCollection, string> handler;
        if (!(req != null && routes.TryGetValue(page + "?req=" + req, out handler)) && !routes.TryGetValue(page, out handler)) {
            handler = null;
        }
        byte[] body = Encoding.UTF8.GetBytes(handler != null ? handler(fields) : "not found");
        context.Response.StatusCode = handler != null ? 200 : 404;
        context.Response.ContentType = "text/html; charset=utf-8";
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }
}
