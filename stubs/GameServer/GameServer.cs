// Stand-in for the game's server, which isn't rebuilt here: it answers the paths that the game asks
// (avgphp/avgtool2.php, jojomei/bin/avgtool.php) on a loopback port, in the game's own protocol (StringCode,
// used as it is), from one store kept in memory while it runs.
// Start: GameServer <port>
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Text;

public static class GameServer
{
    // The daily login bonus.
    public const int LoginBonus = 100;

    // A command answered with the error marker, as when the server fails; only a test sets it.
    public static string FailingCommand;

    // The kept values, by game, account and name.
    public static readonly ConcurrentDictionary<(string game, string account, string name), string> Store =
        new ConcurrentDictionary<(string, string, string), string>();

    public static void Main(string[] args) => Run(int.Parse(args[0]));

    public static void Run(int port)
    {
        StringCode.initcharrndtable();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        while (true)
        {
            var context = listener.GetContext();
            string url = context.Request.RawUrl;
            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(Answer(url.Substring(url.IndexOf('?') + 1))));
            context.Response.Close();
        }
    }

    // The request is StringCode.encodebase64str of command&game&account&name[&value]&time.
    static string Answer(string request)
    {
        string decoded = StringCode.decodebase64str(request);
        if (decoded == "nodata")
        {
            return string.Empty; // the game reads it as "nodata"
        }
        string[] part = decoded.Split('&');
        if (part[0] == FailingCommand)
        {
            return string.Empty;
        }
        var key = (part[1], part[2], part[3]);
        string value = string.Join("&", part[4..^1]);
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        Store.TryGetValue(key, out string kept);
        string answer;
        switch (part[0])
        {
            case "savevar": Store[key] = value; answer = "1"; break;
            case "loadvar": answer = kept ?? "沒有資料"; break;
            case "checkvar": answer = kept == null ? "-1" : kept == value ? "1" : "0"; break;
            case "checkloginbonus": answer = kept == today ? "1" : "0"; break;
            case "dologinbonus": Store[key] = today; answer = LoginBonus.ToString(); break;
            default: return string.Empty;
        }
        return StringCode.encodebase64str(answer);
    }
}
