// Stand-in for the game's HTTP API (apibidabai): serves the files under dataDir/api and computes the time and phone answers.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public static class ApiServer
{
    public static string Start(string dataDir)
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(address);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                _ = Task.Run(() => Answer(context, Path.Combine(dataDir, "api"), address));
            }
        });
        return address;
    }

    static void Answer(HttpListenerContext context, string apiDir, string address)
    {
        string path = context.Request.Url.AbsolutePath.TrimStart('/');
        string type = "text/plain; charset=utf-8";
        byte[] body = null;
        DateTime now = DateTime.UtcNow;
        if (path == "apibidabai/GetTimeNow")
            body = Encoding.UTF8.GetBytes(Ms(now).ToString());
        else if (path == "apibidabai/GetTimeReset")
        {
            // daily reset at 00:00 Vietnam time (17:00 UTC), as Ranking_PanelPublic's 17:00 implies
            DateTime reset = now.Date.AddHours(17);
            body = Encoding.UTF8.GetBytes(Ms(reset > now ? reset : reset.AddDays(1)).ToString());
        }
        else if (path == "apibidabai/ChangePhone")
        {
            string form = new StreamReader(context.Request.InputStream).ReadToEnd();
            string phone = HttpUtility.ParseQueryString(form)["phone"] ?? context.Request.QueryString["phone"];
            body = Encoding.UTF8.GetBytes("ok:" + phone);
        }
        else
        {
            string file = Path.Combine(apiDir, path);
            if (!File.Exists(file))
                file += ".json";
            if (path != "" && File.Exists(file))
            {
                body = File.ReadAllBytes(file);
                string ext = Path.GetExtension(file);
                if (ext == ".png")
                    type = "image/png";
                else
                {
                    if (ext == ".json")
                        type = "application/json; charset=utf-8";
                    body = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(body).Replace("{api}", address));
                }
            }
        }
        HttpListenerResponse response = context.Response;
        if (body == null)
        {
            response.StatusCode = 404;
            body = Encoding.UTF8.GetBytes("not found");
        }
        response.ContentType = type;
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }

    static long Ms(DateTime time)
    {
        return (long)(time - new DateTime(1970, 1, 1)).TotalMilliseconds;
    }
}
