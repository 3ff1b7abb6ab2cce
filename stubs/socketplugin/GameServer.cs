// Stand-in for the game server (socketplugin): accounts from accounts.json; each call is answered next frame through the listener handed in.
// Its state (accounts, missions claimed, mail deleted) is kept in the player's data folder (server.json) and read back at the next start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace socketplugin
{
    public class GameServer
    {
        internal class Account : Player
        {
            public string username = "", password = "", device = "";
            public int room = -1; // the big room the player is in, -1 offline
            public bool waiting = false; // in a room's waiting room

            public Account Copy()
            {
                Account copy = (Account)MemberwiseClone();
                copy.liquangcao = new List<Quangcao>(liquangcao);
                return copy;
            }

            // 0 guest, 1 account, 2 Facebook
            public byte Login() { return (byte)(nick != "" ? 2 : username != "" ? 1 : 0); }
        }

        // What lasts from one start to the next.
        internal class State
        {
            public List<Account> accounts;
            public HashSet<string> claimed = new HashSet<string>(); // userid/manv/dateid
            public HashSet<string> deleted = new HashSet<string>(); // userid/mail id, as DeleteMail names them
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, ReadCommentHandling = JsonCommentHandling.Skip };

        public static GameServer Instance { get; private set; }
        public List<string> Log { get; } = new List<string>();

        internal bool down;
        readonly string dataDir, saved;
        internal readonly State state;
        readonly System.Random random = new System.Random();
        Account current;
        string updateLink;
        langngheloimoiListener inviteListener;
        Account inviter;
        long inviteBet;

        GameServer(string dataDir)
        {
            this.dataDir = dataDir;
            saved = Path.Combine(Application.persistentDataPath, "server.json");
            state = File.Exists(saved) ? JsonSerializer.Deserialize<State>(File.ReadAllText(saved), options)
                : new State { accounts = JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(Path.Combine(dataDir, "accounts.json")), options) };
        }

        public static GameServer Start(string dataDir)
        {
            Instance = new GameServer(dataDir);
            ShareNetWork.Reset(Instance);
            return Instance;
        }

        // ---- what the server does by itself
        public void Invite(int fromUserId, long bet)
        {
            Account from = state.accounts.Find(a => a.userid == fromUserId);
            langngheloimoiListener listener = inviteListener;
            if (from == null || listener == null)
            {
                return;
            }
            inviter = from;
            inviteBet = bet;
            Push(() => listener.loimoi(from.userid, from.nick, from.Login(), from.name, bet, from.avatar));
        }

        public void LockAccount(string message)
        {
            Push(() => ShareNetWork.session.itsMessenger.khoataikhoan?.donekhoataikhoan(message));
        }

        public void Notice(string message)
        {
            Push(() =>
            {
                ShareNetWork.messagethongbaohethong = message;
                ShareNetWork.isshowthongbao = true;
            });
        }

        public void DropConnection(bool stayDown)
        {
            down = stayDown;
            ShareNetWork.session.iconnectudp = ShareNetWork.session.ireceiveudp = 4;
        }

        public void Restore() { down = false; }

        public void UpdateVersion(string link) { updateLink = link; }

        // ---- log-in
        public void callsendloginguest(loginListener login, updateversionListener update, string device)
        {
            Call("callsendloginguest " + device, () => LogIn(login, update, null,
                () => state.accounts.Find(a => a.device == device && a.username == "" && a.nick == "") ?? New(new Account { device = device })));
        }

        public void callsendlogingstudio(loginListener login, updateversionListener update, string device, string username, string password)
        {
            Call("callsendlogingstudio " + username, () => LogIn(login, update, "Wrong user name or password",
                () => ByName(username) is Account a && a.password == password ? a : null));
        }

        public void callsendloginfacebook(loginListener login, updateversionListener update, string device, string nick, string name)
        {
            Call("callsendloginfacebook " + nick, () => LogIn(login, update, null,
                () => state.accounts.Find(a => a.nick == nick) ?? New(new Account { nick = nick, name = name })));
        }

        public void callsendregistergstudio(loginListener login, updateversionListener update, string device, string username, string password, string email)
        {
            Call("callsendregistergstudio " + username, () => LogIn(login, update, "This user name is already taken",
                () => ByName(username) == null ? New(new Account { username = username, password = password, email = email, name = username }) : null));
        }

        public void callsendlaylaimatkhaugstudio(loginListener login, updateversionListener update, string username, string email, string device)
        {
            Call("callsendlaylaimatkhaugstudio " + username + " " + email, () =>
            {
                Account a = ByName(username);
                if (a == null || !Same(a.email, email))
                {
                    login.exceptionlogin("User name and email do not match");
                    return;
                }
                a.password = random.Next(100000, 1000000).ToString();
                login.exceptionlogin("A new password was sent to " + a.email + ": " + a.password);
            });
        }

        public void calllogout(logoutListener listener)
        {
            Call("calllogout", () =>
            {
                current = null;
                listener.donelogout();
            });
        }

        public void callreconnect(string device)
        {
            Call("callreconnect " + device, () =>
            {
                reconnectListener listener = ShareNetWork.session.itsMessenger.reconnect;
                if (current != null) listener?.donereconnect();
                else listener?.exceptionreconnnect();
            });
        }

        // ---- rooms and invitations
        public void callsoluongonline(soluongonlineListener listener)
        {
            Call("callsoluongonline", () => listener.donesoluongonline(Enumerable.Range(0, 4).Select(r => state.accounts.Count(a => a.room == r)).ToArray()));
        }

        public void calldanhsachuserngoaiphongcho()
        {
            Call("calldanhsachuserngoaiphongcho", () => ShareNetWork.session.itsMessenger.danhsach?.donelaydanhsach(
                string.Join(",", state.accounts.Where(a => a.room >= 0 && !a.waiting && a != current).Select(a => a.userid))));
        }

        public void callmoichoi(string userids)
        {
            Console.WriteLine("Invitation sent to players " + userids);
            Log.Add("callmoichoi " + userids);
        }

        public void calllangngheloimoi(langngheloimoiListener listener)
        {
            Log.Add("calllangngheloimoi");
            inviteListener = listener;
        }

        public void callchapnhanloimoi(phanhoiloimoiListener reply, xinchoiListener join)
        {
            Call("callchapnhanloimoi", () =>
            {
                if (inviter == null)
                {
                    reply.exceptionphanhoiloimoi("The invitation is no longer valid");
                    return;
                }
                if (ShareNetWork.player.money < inviteBet)
                {
                    join.exceptionxinchoi("Not enough gold for this table");
                    return;
                }
                inviter = null;
                ShareNetWork.player.table = new Table { icompleterecon = 1 };
                join.donexinchoi();
            });
        }

        public void callhuyloimoi()
        {
            Log.Add("callhuyloimoi");
            inviter = null;
        }

        // ---- settings
        public void calldoimatkhau(settingListener listener, string oldPassword, string newPassword)
        {
            Call("calldoimatkhau", () =>
            {
                if (current.password != oldPassword)
                {
                    listener.exceptionsetting("Wrong password");
                    return;
                }
                current.password = newPassword;
                listener.donedoimatkhau("Your password has been changed");
            });
        }

        public void calldoiemail(settingListener listener, string password, string email)
        {
            Call("calldoiemail " + email, () =>
            {
                if (current.password != password)
                {
                    listener.exceptionsetting("Wrong password");
                    return;
                }
                Apply(p => p.email = email);
                listener.donedoiemail("Your email has been changed");
            });
        }

        // ---- rewards, lucky wheel, payment
        public void callnhanthuong(inboxListener listener, string manv, string dateid)
        {
            Call("callnhanthuong " + manv + " " + dateid, () =>
            {
                List<JsonElement> found = Items("GetReward.json").Where(e => Str(e, "manv") == manv && Str(e, "dateid") == dateid).ToList();
                if (found.Count == 0)
                {
                    listener.exceptionnhanthuong("No such mission");
                    return;
                }
                JsonElement m = found[0];
                if (Num(m, "kl") < Num(m, "tong"))
                {
                    listener.exceptionnhanthuong("This mission is not completed yet");
                    return;
                }
                if (Num(m, "isreward") > 0 || Num(m, "trangthai") > 0 || !state.claimed.Add(current.userid + "/" + manv + "/" + dateid))
                {
                    listener.exceptionnhanthuong("This reward has already been claimed");
                    return;
                }
                long reward = Num(m, "reward");
                bool gold = Num(m, "type") == 0;
                Apply(p => { if (gold) p.money += reward; else p.jewel += reward; });
                listener.donenhanthuong("You received " + reward + (gold ? " gold" : " diamonds"));
            });
        }

        public void callquayluckyboxnhanthuong(luckyboxListener listener)
        {
            Call("callquayluckyboxnhanthuong", () =>
            {
                List<JsonElement> slots = Items("GetLuckyBox.json");
                if (current.numspin <= 0 || slots.Count == 0)
                {
                    listener.exceptionquayluckybox(slots.Count == 0 ? "The lucky wheel is closed" : "You have no turns left");
                    return;
                }
                int i = random.Next(slots.Count);
                long money = Num(slots[i], "money"), jewel = Num(slots[i], "jewel"), cue = Num(slots[i], "cue");
                long vip = Num(slots[i], "vip"), wheel = Num(slots[i], "wheel");
                long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                Apply(p =>
                {
                    p.numspin--;
                    if (money > 0) p.money += money;
                    else if (jewel > 0) p.jewel += jewel;
                    else if (cue > 0) p.liststick += (p.liststick == "" ? "" : ":") + cue;
                    else if (vip > 0)
                    {
                        p.vip = Math.Max(p.vip, (int)vip);
                        p.timevip = Math.Max(now, p.timevip) + (vip == 1 ? 1 : vip == 2 ? 7 : 30) * 86400000L;
                    }
                    else p.numspin += (int)wheel;
                });
                if (money <= 0 && jewel <= 0 && cue > 0)
                {
                    listener.donerewardcue((int)cue);
                }
                listener.donequayluckybox(360 * 5 + i * 360f / slots.Count, i);
            });
        }

        public void callnapthecaomuagold(shopListener listener, string sku, string seri, string card)
        {
            Call("callnapthecaomuagold " + sku, () => listener.exceptionbuynapthecao("The card was not accepted: the payment service is unavailable"));
        }

        // ---- helpers
        // The state is saved after each answer; the API stand-in reads it from its own threads.
        void Call(string line, Action answer)
        {
            Log.Add(line);
            Push(() =>
            {
                lock (state)
                {
                    answer();
                    Save();
                }
            });
        }

        internal void Save()
        {
            lock (state) File.WriteAllText(saved, JsonSerializer.Serialize(state, options));
        }

        // Answers reach the client next frame, only over a live connection.
        void Push(Action answer)
        {
            if (ShareNetWork.session.Connected)
            {
                Host.Post(answer);
            }
        }

        void LogIn(loginListener login, updateversionListener update, string refusal, Func<Account> find)
        {
            if (updateLink != null)
            {
                string link = updateLink;
                updateLink = null;
                update.doneupdateversion(link);
                return;
            }
            Account a = find();
            if (a == null)
            {
                login.exceptionlogin(refusal);
                return;
            }
            current = a;
            ShareNetWork.player = a.Copy();
            login.doneloginvaomenu();
        }

        Account New(Account a)
        {
            a.userid = state.accounts.Max(x => x.userid) + 1;
            a.money = 50000;
            a.jewel = 10;
            a.numspin = 1;
            state.accounts.Add(a);
            return a;
        }

        Account ByName(string username)
        {
            return state.accounts.Find(a => a.username != "" && Same(a.username, username));
        }

        static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        void Apply(Action<Player> change)
        {
            change(current);
            if (ShareNetWork.player != null) change(ShareNetWork.player);
        }

        // The API data's list: the array itself, or the array inside it.
        List<JsonElement> Items(string file)
        {
            string path = Path.Combine(dataDir, "api", "apibidabai", file);
            if (!File.Exists(path)) return new List<JsonElement>();
            JsonElement root = JsonDocument.Parse(File.ReadAllText(path), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).RootElement;
            if (root.GetArrayLength() > 0 && root[0].ValueKind == JsonValueKind.Array) root = root[0];
            return root.EnumerateArray().ToList();
        }

        static string Str(JsonElement e, string key)
        {
            return e.TryGetProperty(key, out JsonElement v) ? v.ToString() : "";
        }

        static long Num(JsonElement e, string key)
        {
            if (!e.TryGetProperty(key, out JsonElement v) || v.ValueKind == JsonValueKind.False) return 0;
            if (v.ValueKind == JsonValueKind.True) return 1;
            double.TryParse(v.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d);
            return (long)d;
        }
    }
}
