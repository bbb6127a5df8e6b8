/// <summary>
/// Gives the current UTC time as whole Unix seconds, cast to int.
/// </summary>
public class ZButtonFunction
{
    // 現在的 Unix 時間(秒),放在每個送給伺服器的字串最後
    public static int GetNowTotalSeconds()
    {
        return (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
