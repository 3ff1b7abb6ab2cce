public class GameConfig
{
    public static string pathAPI = "http://bida.oblerio.com/";
}
