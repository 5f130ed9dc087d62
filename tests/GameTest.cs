using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new run of the game: the engine's world and the scripts' statics are reset, and
/// the game's servers are answered by a listener on 127.0.0.1 through the WWW setting.
/// </summary>
public abstract class GameTest
{
    protected static readonly Dictionary<string, byte[]> Replies = new Dictionary<string, byte[]>();
    protected static readonly List<string> Requests = new List<string>();
    private static readonly HttpListener mListener = StartListener();

    public const string STATUS = "/admin/status_files/get_ads_visibility_status.php";
    public const string SCORE = "/score/TopTenScore.aspx";
    public const string PICTURES = "/projects/JigsawPuzzles/jigsaw_ganesha/jigsaw_ganesha.txt";

    protected GameTest()
    {
        NewRun();
    }

    /// <summary>A new run of the game on a new phone.</summary>
    protected static void NewRun()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
        EngineHost.Reset();
        foreach (KeyValuePair<FieldInfo, object> field in mInitialStatics)
        {
            field.Key.SetValue(null, field.Value);
        }
        lock (Replies)
        {
            Replies.Clear();
            Requests.Clear();
            Reply(STATUS, "1");
            Reply(SCORE, "Ann<br/>India<br/>42");
            Reply(PICTURES, string.Empty);
        }
    }

    /// <summary>A new run of the game on the same phone: its storage is kept.</summary>
    protected static void Restart()
    {
        string storage = Application.persistentDataPath;
        NewRun();
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", storage);
    }

    /// <summary>The scripts' and stand-ins' static fields as they are before any run.</summary>
    private static readonly Dictionary<FieldInfo, object> mInitialStatics = ReadStatics();

    private static Dictionary<FieldInfo, object> ReadStatics()
    {
        Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object>();
        foreach (Type type in typeof(GamePlayHandler).Assembly.GetTypes())
        {
            if ((type.Namespace ?? string.Empty).StartsWith("UnityEngine") || type.ContainsGenericParameters)
            {
                continue;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    values[field] = field.GetValue(null);
                }
            }
        }
        return values;
    }

    private static HttpListener StartListener()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
        new Thread(delegate ()
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                byte[] reply;
                lock (Replies)
                {
                    Requests.Add(context.Request.Url.PathAndQuery);
                    Replies.TryGetValue(context.Request.Url.AbsolutePath, out reply);
                }
                context.Response.StatusCode = reply == null ? 404 : 200;
                context.Response.OutputStream.Write(reply ?? new byte[0], 0, reply == null ? 0 : reply.Length);
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    protected static void Reply(string aPath, string aText) { Reply(aPath, Encoding.UTF8.GetBytes(aText)); }

    protected static void Reply(string aPath, byte[] aBytes)
    {
        lock (Replies)
        {
            Replies[aPath] = aBytes;
        }
    }

    protected static bool WasRequested(string aPart)
    {
        lock (Replies)
        {
            return Requests.Exists(delegate (string r) { return r.Contains(aPart); });
        }
    }

    protected static void Seconds(float aSeconds) { EngineHost.RunSeconds(aSeconds); }

    protected static GameObject Obj(string aName) { return EngineHost.FindAny(aName); }

    protected static bool Active(string aName) { return Obj(aName) != null && Obj(aName).activeInHierarchy; }

    protected static T Script<T>(string aName) { return Obj(aName).GetComponent<T>(); }

    /// <summary>The text shown on that object, or what is typed into it.</summary>
    protected static string TextOf(string aName)
    {
        InputField field;
        return Obj(aName).TryGetComponent(out field) ? field.text : Obj(aName).GetComponent<Text>().text;
    }

    protected static string PictureOf(string aName) { return Obj(aName).GetComponentInChildren<Image>().sprite.texture.name; }

    protected static bool Shown(string aPart)
    {
        return EngineHost.Printed.Exists(delegate (string p) { return p.Contains(aPart); });
    }

    protected static void Type(string aName, string aText) { Obj(aName).GetComponentInChildren<InputField>().text = aText; }

    /// <summary>From the start to the main menu, the entry dialog answered (Yes: with sound).</summary>
    protected static void ToMainMenu(bool aIsSound)
    {
        SceneTable.Start();
        Seconds(7.5f);
        Assert.True(Active("MainMenuCanvas"));
        Script<EntryExitDialogHandler>("EntryExitDialog").ButtonClicked(aIsSound ? 1 : 2);
        Script<RateUsHandler>("RateUsDialog").ButtonClicked(2);
        Seconds(0.5f);
    }

    /// <summary>From the start to the puzzle's mode screen.</summary>
    protected static GamePlayHandler ToPuzzle()
    {
        ToMainMenu(false);
        Script<MainMenuHandler>("MainMenuCanvas").ButtonClicked(8);
        Seconds(0.5f);
        Assert.True(Active("GameCanvas"));
        return Script<GamePlayHandler>("GameCanvas");
    }

    /// <summary>A round of that layout (1 classic, 2 switch, 3 slide), play mode (1 classic, 2 time, 3 moves) and grid, started and scattered.</summary>
    protected static GamePlayHandler StartRound(int aPattern, int aMode, int aGrid)
    {
        return Play(ToPuzzle(), aPattern, aMode, aGrid);
    }

    /// <summary>Sets up and starts a round, then lets the preview and scatter run (aSeconds).</summary>
    protected static GamePlayHandler Play(GamePlayHandler game, int aPattern, int aMode, int aGrid, float aSeconds = 3.5f)
    {
        game.GetPattern(aPattern);
        game.GetPattern(aPattern);
        game.OnModeValueChange(aMode);
        Script<Slider>("GridSlider").value = aGrid;
        game.OnGridValueChanged();
        game.PlayButtonClicked();
        Seconds(aSeconds);
        return game;
    }

    protected static void Until(System.Func<bool> aCondition)
    {
        for (int i = 0; i < 5000 && !aCondition(); i++)
        {
            EngineHost.RunFrame();
        }
    }

    /// <summary>The slot whose tile holds that image.</summary>
    protected static int SlotOf(string aImage, int aGrid)
    {
        for (int i = 0; i < aGrid * aGrid; i++)
        {
            if (Obj("Tile_" + i).GetComponent<BoxCollider2D>().bounds.Contains(Obj(aImage).transform.position))
            {
                return i;
            }
        }
        return -1;
    }

    protected static Vector3 TileAt(int aGrid, int aIndex) { return SceneTable.TilePosition(aGrid, aIndex); }

    /// <summary>The player drags that image and drops it at a point.</summary>
    protected static void Drag(GamePlayHandler aGame, string aImage, Vector3 aTo)
    {
        aGame.GetObjOnTouch(Obj(aImage));
        Input.mousePosition = aTo;
        aGame.MoveImage();
        aGame.ReleaseImage();
        EngineHost.RunFrame();
    }

    protected static void Solve(GamePlayHandler aGame, int aGrid)
    {
        for (int i = 0; i < aGrid * aGrid; i++)
        {
            Drag(aGame, "Img_" + i, TileAt(aGrid, i));
        }
    }
}
