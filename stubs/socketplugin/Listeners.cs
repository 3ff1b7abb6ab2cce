// Stand-in for the game's socket client (socketplugin): the listener interfaces the server answers through.
namespace socketplugin
{
    public interface loginListener
    {
        void doneloginvaomenu();
        void donelogindoivaoban();
        void exceptionlogin(string message);
    }

    public interface updateversionListener { void doneupdateversion(string link); }

    public interface centersendmessageListener { void notificationcentersendmessage(int id, string message); }

    public interface khoataikhoanListener { void donekhoataikhoan(string message); }

    public interface reconnectListener
    {
        void donereconnect();
        void exceptionreconnnect();
    }

    public interface soluongonlineListener { void donesoluongonline(int[] soluong); }

    public interface logoutListener { void donelogout(); }

    public interface settingListener
    {
        void donedoimatkhau(string message);
        void donedoiemail(string message);
        void exceptionsetting(string message);
    }

    public interface inboxListener
    {
        void donenhanthuong(string message);
        void exceptionnhanthuong(string message);
    }

    public interface langngheloimoiListener
    {
        void loimoi(int userid, string nick, byte ilogin, string name, long muccuocla, string avatar);
    }

    public interface xinchoiListener
    {
        void donexinchoi();
        void exceptionxinchoi(string message);
        void danhsachnguoichoi(int idtable, Player[] liplayer);
    }

    public interface phanhoiloimoiListener { void exceptionphanhoiloimoi(string message); }

    public interface danhsachnguoichoingoaiphongchoListener { void donelaydanhsach(string liuser); }

    public interface luckyboxListener
    {
        void donequayluckybox(float gocquay, int vitrinhanduoc);
        void donerewardcue(int cue);
        void exceptionquayluckybox(string message);
        void donemualuotquay();
        void exceptionmualuotquay(string message);
    }

    public interface shopListener
    {
        void donemuagay();
        void exceptionmuagay(string message);
        void donesudunggay(int idstick);
        void exceptionsudunggay(string message);
        void donebuybilling(string message);
        void exceptionbuybilling(string message);
        void donebuynapthecao(string message);
        void exceptionbuynapthecao(string message);
    }
}
