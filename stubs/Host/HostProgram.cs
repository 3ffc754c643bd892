// Stand-in for the Unity player and the native Android app that host the scripts (neither is rebuilt): loads the
// scene, runs the player loop, and sends the native app's messages to the scene as typed commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using com.solbedex.veervr.unity;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Start builds the host (settings, server, scene); Command runs one command and Frames runs
/// frames, both on the caller's thread. Main does the same with a ~60 fps loop and commands read
/// from stdin.
/// </summary>
public class HostProgram
{
    public const string Usage = "commands: PlayContent <file> | PlayLocalContent <file> | OnGetRecommendVideoList <file> | "
        + "OnGetRecommendPhotoList <file> | OnShareFinished <file> | OnLoginFinished <text> | UnityTaskCallback <id,bool,json> | "
        + "tap <object> | drag <dx> <dy> | look <yaw> <pitch> | gaze <object>|none | back | quit";

    public HostServer Server { get; private set; }
    public bool bQuit { get; private set; }

    private bool _bBackPressed;
    private GazeInputModule _Gaze;
    /// <summary>Changes of the Input state to make after the coming frames, one a frame (a drag's moves).</summary>
    private readonly Queue<Action> _InputSteps = new Queue<Action>();

    public static HostProgram Start(string settingsPath)
    {
        HostProgram host = new HostProgram();
        HostSettings settings = HostSettings.Load(settingsPath);
        Environment.SetEnvironmentVariable("ZENDEBEX_DATA_PATH", settings.DataPath);
        Environment.SetEnvironmentVariable("ZENDEBEX_RESOURCES_PATH", settings.ResourcesPath);
        Screen.width = (int)settings.ScreenWidth;
        Screen.height = (int)settings.ScreenHeight;
        // The device is held the way the screen size says.
        bool bLandscape = Screen.width >= Screen.height;
        Screen.orientation = bLandscape ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        Input.deviceOrientation = bLandscape ? DeviceOrientation.LandscapeLeft : DeviceOrientation.Portrait;

        host.Server = new HostServer(settings.ServerFolder, settings.ServerPort);
        host.Server.Start();
        VEUnityHelper.Setup(settings, host.Server.Url);

        HostScene.Build();
        // The gaze input module sits beside the event system, as in the scene of a Google VR app.
        host._Gaze = EventSystem.current.gameObject.AddComponent<GazeInputModule>();
        return host;
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            PlayerLoop.RunFrame();
            // The back key is held for one frame.
            if (_bBackPressed)
            {
                _bBackPressed = false;
                Input.SetKeyUp(KeyCode.Escape);
            }
            if (_InputSteps.Count > 0)
            {
                _InputSteps.Dequeue()();
            }
        }
    }

    /// <summary>The native app's UnitySendMessage: calls the method on the scripts of the named object.</summary>
    public void UnitySendMessage(string objectName, string methodName, string message)
    {
        GameObject target = GameObject.Find(objectName);
        if (target == null)
        {
            Console.WriteLine("host: no object " + objectName);
            return;
        }
        target.SendMessage(methodName, message);
    }

    public void Command(string line)
    {
        string text = line.Trim();
        int space = text.IndexOf(' ');
        string name = space < 0 ? text : text.Substring(0, space);
        string argument = space < 0 ? string.Empty : text.Substring(space + 1).Trim();
        switch (name)
        {
            case "":
                break;
            case "PlayContent":
            case "PlayLocalContent":
            case "OnGetRecommendVideoList":
            case "OnGetRecommendPhotoList":
            case "OnShareFinished":
                if (!File.Exists(argument))
                {
                    Console.WriteLine("host: no file " + argument);
                    break;
                }
                UnitySendMessage(HostScene.RootName, name, File.ReadAllText(argument));
                break;
            case "OnLoginFinished":
            case "UnityTaskCallback":
                UnitySendMessage(HostScene.RootName, name, argument);
                break;
            case "tap":
                Tap(argument);
                break;
            case "drag":
            case "look":
                float[] values = Floats(argument);
                if (values == null)
                {
                    Console.WriteLine("host: " + name + " takes two numbers");
                }
                else if (name == "drag")
                {
                    Drag(values[0], values[1]);
                }
                else
                {
                    // Unity's angles: yaw turns right, pitch turns down.
                    GvrViewer.Instance.HeadPose.Orientation = Quaternion.Euler(values[1], values[0], 0f);
                }
                break;
            case "gaze":
                GameObject gazed = argument == "none" ? null : FindActive(argument);
                if (gazed == null && argument != "none")
                {
                    Console.WriteLine("host: no object " + argument);
                    break;
                }
                _Gaze.Target = gazed;
                break;
            case "back":
                Input.SetKeyDown(KeyCode.Escape);
                _bBackPressed = true;
                break;
            case "quit":
                Stop();
                break;
            default:
                Console.WriteLine("host: unknown command " + name);
                Console.WriteLine(Usage);
                break;
        }
    }

    /// <summary>
    /// The first active object named name, or whose path ends in name ("Panel/bind_Btn_Share");
    /// null when there is none.
    /// </summary>
    public static GameObject FindActive(string name)
    {
        string[] path = name.Split('/');
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            Transform p = t;
            int i = path.Length - 1;
            while (i >= 0 && p != null && p.name == path[i])
            {
                p = p.parent;
                i--;
            }
            if (i < 0)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>A finger's touch on the object, sent as the event system sends it: pointer down, up, click.</summary>
    public void Tap(string name)
    {
        GameObject target = FindActive(name);
        if (target == null)
        {
            Console.WriteLine("host: no object " + name);
            return;
        }
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        ExecuteEvents.Execute<IPointerDownHandler>(target, pointer, (h, e) => h.OnPointerDown((PointerEventData)e));
        ExecuteEvents.Execute<IPointerUpHandler>(target, pointer, (h, e) => h.OnPointerUp((PointerEventData)e));
        ExecuteEvents.Execute<IPointerClickHandler>(target, pointer, (h, e) => h.OnPointerClick((PointerEventData)e));
    }

    private static float[] Floats(string text)
    {
        string[] parts = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        if (parts.Length != 2 || !float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
        {
            return null;
        }
        return new float[] { x, y };
    }

    /// <summary>
    /// One finger pressed at the screen's centre, moved by (dx, dy) pixels over the next frames and
    /// lifted, on no control (the mouse and touch state of Input); (0, 0) is a tap on nothing.
    /// </summary>
    public void Drag(float dx, float dy)
    {
        const int moves = 5;
        Vector3 start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        bool bIdle = _InputSteps.Count == 0;
        _InputSteps.Enqueue(() =>
        {
            // A press on nothing clears the selection, as Unity's input module does.
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
            Input.mousePosition = start;
            Input.touchCount = 1;
            Input.SetMouseButtonDown(0);
        });
        for (int i = 1; i <= moves; i++)
        {
            Vector3 position = start + new Vector3(dx, dy, 0f) * i / moves;
            _InputSteps.Enqueue(() => Input.mousePosition = position);
        }
        _InputSteps.Enqueue(() =>
        {
            Input.SetMouseButtonUp(0);
            Input.touchCount = 0;
        });
        // Pressed now, so the frame to come sees the press.
        if (bIdle)
        {
            _InputSteps.Dequeue()();
        }
    }

    /// <summary>Quits the player (OnApplicationQuit) and stops the server.</summary>
    public void Stop()
    {
        if (bQuit)
        {
            return;
        }
        bQuit = true;
        PlayerLoop.Quit();
        Server.Stop();
    }

    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: Host <settings.json>");
            return 2;
        }
        HostProgram host = Start(args[0]);
        Console.WriteLine("host: server " + host.Server.Url);
        Console.WriteLine(Usage);

        // Like the native app, send nothing before the player is up: Start runs in the first frame,
        // OnPlayerInit comes at the end of the third.
        host.Frames(3);

        Thread input = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string command = line;
                PlayerLoop.Post(() => host.Command(command));
            }
            PlayerLoop.Post(() => host.Command("quit"));
        });
        input.IsBackground = true;
        input.Start();

        Stopwatch clock = Stopwatch.StartNew();
        while (!host.bQuit)
        {
            long frameStart = clock.ElapsedMilliseconds;
            host.Frames(1);
            int wait = 16 - (int)(clock.ElapsedMilliseconds - frameStart);
            if (wait > 0)
            {
                Thread.Sleep(wait);
            }
        }
        return 0;
    }
}
