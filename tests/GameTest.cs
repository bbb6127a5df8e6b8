using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

// The engine and prefs are static: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example afresh at the login scene, with empty prefs, against the server's stand-in.
public abstract class GameTest
{
    static GameTest()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        new Thread(() => GameServer.Run(port)) { IsBackground = true }.Start();
        SpinWait.SpinUntil(() => Listening(port), 5000);
        Environment.SetEnvironmentVariable("UNITY_WWW_BASE_URL", "http://127.0.0.1:" + port);
    }

    static bool Listening(int port)
    {
        try
        {
            new TcpClient("127.0.0.1", port).Dispose();
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        GameServer.FailingCommand = null;
        Example.Begin();
    }

    // The screen after the last of the player's actions.
    protected static List<string> Act(params string[] actions)
    {
        List<string> screen = null;
        foreach (string action in actions)
        {
            screen = Example.Act(action);
        }
        return screen;
    }

    protected static string Kept(string account, string name) => GameServer.Store.GetValueOrDefault(("avg1", account, name));

    protected static void Keep(string account, string name, string value) => GameServer.Store[("avg1", account, name)] = value;
}
