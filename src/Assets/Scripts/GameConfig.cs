/// <summary>
/// Base address that PoolAPI puts before every apibidabai request name.
/// </summary>
public class GameConfig
{
    public static string pathAPI = "https://bida.oblerio.com/";
}
