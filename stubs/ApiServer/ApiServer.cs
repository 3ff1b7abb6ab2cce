// Stand-in for the game's HTTP API (apibidabai): serves the files under dataDir/api and computes the time and phone answers,
// and the answers that belong to the player a request names, from the game server's state (socketplugin.GameServer).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;
using socketplugin;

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
        NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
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
            string phone = form["phone"] ?? context.Request.QueryString["phone"];
            body = Encoding.UTF8.GetBytes("ok:" + phone);
        }
        else if (Own(path, form, apiDir) is string own)
            body = Encoding.UTF8.GetBytes(own);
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

    // The player's own answers (null for the others): users in listuser, his mail, his missions, his row in a ranking.
    static string Own(string path, NameValueCollection form, string apiDir)
    {
        GameServer server = GameServer.Instance;
        string name = path.StartsWith("apibidabai/") ? path.Substring(11) : "";
        if (server == null || !new[] { "GetListUserInfo", "GetMail", "DeleteMail", "GetReward", "GetRank0", "GetRank1", "GetRank2" }.Contains(name))
            return null;
        int.TryParse(form["userid"], out int user);
        lock (server.state)
        {
            List<GameServer.Account> accounts = server.state.accounts;
            if (name == "GetListUserInfo")
            {
                string[] ids = (form["listuser"] ?? "").Split(',');
                return new JsonArray(accounts.Where(a => ids.Contains("" + a.userid)).Select(a => (JsonNode)new JsonObject
                {
                    ["userId"] = a.userid, ["name"] = a.name, ["uid"] = a.nick, ["avatar"] = a.avatar,
                    ["money"] = a.money, ["xp"] = a.xp, ["loginType"] = a.Login()
                }).ToArray()).ToJsonString();
            }
            if (name == "DeleteMail")
            {
                server.state.deleted.Add(user + "/" + form["id"]);
                server.Save();
                return "[\"ok\"]";
            }
            JsonArray list = JsonNode.Parse(File.ReadAllText(Path.Combine(apiDir, path + ".json"))).AsArray();
            if (name == "GetMail")
            {
                foreach (JsonNode mail in list.ToList())
                    if (((int)mail["userid"] != 0 && (int)mail["userid"] != user) || server.state.deleted.Contains(mail["userid"] + "/" + mail["id"]))
                        list.Remove(mail);
            }
            else if (name == "GetReward")
            {
                foreach (JsonNode mission in list)
                    if (server.state.claimed.Contains(user + "/" + (string)mission["manv"] + "/" + (string)mission["dateid"]))
                    {
                        mission["trangthai"] = 1;
                        mission["isreward"] = 1;
                    }
            }
            else
            {
                // the file holds {bonus, ranktime} then the listed rows; the own row goes first
                GameServer.Account me = accounts.Find(a => a.userid == user) ?? new GameServer.Account { userid = user };
                List<JsonNode> rows = list.Skip(1).ToList();
                JsonNode listed = rows.Find(r => (int)r["userId"] == user);
                long score = listed != null ? (long)listed["money"] : name == "GetRank0" ? me.money : 0;
                list.Insert(0, new JsonObject
                {
                    ["name"] = me.name, ["userId"] = user, ["xp"] = me.xp, ["score"] = score,
                    ["pos"] = listed != null ? (int)listed["id"] + 1 : 1 + rows.Count(r => (long)r["money"] > score),
                    ["achievement"] = listed != null ? (double)listed["achievement"] : 0
                });
            }
            return list.ToJsonString();
        }
    }

    static long Ms(DateTime time)
    {
        return (long)(time - new DateTime(1970, 1, 1)).TotalMilliseconds;
    }
}
