// Stand-in for the game's socket client (socketplugin): the shared session, player and flags the scripts read and write.
using System.Collections.Generic;
using System.Net;

namespace socketplugin
{
    public static class ShareNetWork
    {
        public static Session session = new Session();
        public static GameServer centersenddata;
        public static Player player;
        public static string channel = "1";
        public static bool islocktaikhoan, istryreconnect, isshowthongbao, isHuongdangameplay, isMusic;
        public static string messlocktaikhoan, messagethongbaohethong;

        internal static void Reset(GameServer server)
        {
            session = new Session();
            centersenddata = server;
            player = null;
            islocktaikhoan = istryreconnect = isshowthongbao = isHuongdangameplay = isMusic = false;
            messlocktaikhoan = messagethongbaohethong = null;
        }
    }

    // The connection: 0 none, 3 connected, 4 lost. CommonFunction.ConnectServer sets host and port, then calls ConnectUDP.
    public class Session
    {
        public Messenger itsMessenger = new Messenger();
        public int iconnectudp, ireceiveudp;
        public string hostname = "localhost";
        public string host;
        public int port;
        public IPAddress ipaddressipv4, ipaddressipv6;
        public bool ispause;
        public double timecheckipserver;

        public void ConnectUDP(bool reconnect)
        {
            UnityEngine.Host.Post(() =>
            {
                GameServer server = GameServer.Instance;
                iconnectudp = ireceiveudp = server != null && !server.down ? 3 : 4;
            });
        }

        public void disconnectUDP()
        {
            iconnectudp = ireceiveudp = 0;
        }

        internal bool Connected { get { return ireceiveudp == 3; } }
    }

    // Holds the listeners the server pushes to by itself.
    public class Messenger
    {
        internal khoataikhoanListener khoataikhoan;
        internal reconnectListener reconnect;
        internal danhsachnguoichoingoaiphongchoListener danhsach;

        public void setKhoataikhoanListener(khoataikhoanListener listener) { khoataikhoan = listener; }
        public void setReconnectListener(reconnectListener listener) { reconnect = listener; }
        public void setDanhsachplayngoaiphongcho(danhsachnguoichoingoaiphongchoListener listener) { danhsach = listener; }
    }

    public class Player
    {
        public int userid;
        public string name = "", nick = "", avatar = "", email = "", sdt = "", liststick = "";
        public long money, jewel, xp;
        public int vip, numspin, bigroomid;
        public long timevip; // ms since 1970 (UTC) when VIP ends
        public Table table;
        public List<Quangcao> liquangcao = new List<Quangcao>();
    }

    public class Table
    {
        public int icompleterecon;
    }

    public class Quangcao
    {
        public string idquangcao;
    }
}
