// The example: the host's part. Unity's editor holds the game's scenes and prefabs and its player
// runs the frames; here the scenes and prefabs are built in code, by the names and components the
// scripts look up, and typed lines drive the frames (see README).
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    const float kFrame = 1f / 60f;

    static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        MenuScenes.Register();
        LevelScenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "MainMenu");
        // The first frame builds the scene, the second runs its Start and Update.
        Engine.Frame(kFrame);
        Engine.Frame(kFrame);
        string tLine;
        while ((tLine = Console.ReadLine()) != null)
        {
            Run(tLine.Trim());
        }
        Engine.Quit();
    }

    static void Run(string pLine)
    {
        string[] tWords = pLine.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (tWords.Length == 0)
            return;
        string tRest = tWords.Length > 1 ? tWords[1] : string.Empty;
        string[] tArgs = tRest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (tWords[0])
        {
            case "click":
                GameObject tButton = GameObject.Find(tRest);
                Button tClick = tButton == null ? null : tButton.GetComponent<Button>();
                if (tClick != null && tClick.interactable && tClick.enabled)
                    tClick.onClick.Invoke();
                else
                    Console.WriteLine("no button to click at " + tRest);
                Wait(kFrame);
                break;
            case "type":
                string[] tTyped = tRest.Split(' ', 2);
                GameObject tInput = GameObject.Find(tTyped[0]);
                if (tInput == null || tInput.GetComponent<InputField>() == null)
                {
                    Console.WriteLine("no input field at " + tTyped[0]);
                    break;
                }
                InputField tField = tInput.GetComponent<InputField>();
                tField.text = tTyped.Length > 1 ? tTyped[1] : string.Empty;
                tField.onEndEdit.Invoke(tField.text);
                Wait(kFrame);
                break;
            case "tap":
                Engine.SetMouse(new Vector3(float.Parse(tArgs[0]), float.Parse(tArgs[1]), 0f));
                Wait(kFrame);
                break;
            case "wait":
                Wait(float.Parse(tRest));
                break;
            case "show":
                Show();
                break;
            case "send":
                GameObject tTarget = GameObject.Find(tArgs[0]);
                if (tTarget == null)
                    Console.WriteLine("no object at " + tArgs[0]);
                else
                    tTarget.SendMessage(tArgs[1], tArgs.Length > 2 ? tArgs[2] : null);
                Wait(kFrame);
                break;
            case "net":
                Application.internetReachability = tRest == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            default:
                Console.WriteLine("unknown line: " + pLine);
                break;
        }
    }

    /// <summary>Frames at 60 a second, in real time.</summary>
    static void Wait(float pSeconds)
    {
        Stopwatch tClock = Stopwatch.StartNew();
        int tFrames = Math.Max(1, (int)Math.Round(pSeconds / kFrame));
        for (int i = 1; i <= tFrames; i++)
        {
            string tScene = Engine.sceneName;
            Engine.Frame(kFrame);
            // A scene loaded at the end of the last frame runs its Start before the next line.
            if (i == tFrames && tScene != Engine.sceneName)
                tFrames++;
            int tAhead = (int)(i * kFrame * 1000 - tClock.ElapsedMilliseconds);
            if (tAhead > 0)
                Thread.Sleep(tAhead);
        }
    }

    /// <summary>The scene name, every active Text and input field, and every active sprite with its screen point.</summary>
    static void Show()
    {
        Console.WriteLine("scene " + Engine.sceneName);
        Camera tCamera = Camera.main;
        foreach (GameObject tObject in Engine.Objects)
        {
            if (!tObject.activeInHierarchy)
                continue;
            Text tText = tObject.GetComponent<Text>();
            if (tText != null && tText.enabled)
                Console.WriteLine(PathOf(tObject.transform) + ": " + tText.text.Replace("\n", "\\n"));
            InputField tField = tObject.GetComponent<InputField>();
            if (tField != null)
                Console.WriteLine(PathOf(tObject.transform) + " (input): " + tField.text);
            SpriteRenderer tSprite = tObject.GetComponent<SpriteRenderer>();
            if (tSprite != null && tSprite.enabled && tSprite.sprite != null && tCamera != null)
            {
                Vector3 tPoint = tCamera.WorldToScreenPoint(tObject.transform.position);
                Console.WriteLine(string.Format("sprite {0} [{1}] at {2:F0} {3:F0}", PathOf(tObject.transform), tSprite.sprite.name, tPoint.x, tPoint.y));
            }
        }
        Console.WriteLine("end");
    }

    static string PathOf(Transform pAt)
    {
        return pAt.parent == null ? pAt.name : PathOf(pAt.parent) + "/" + pAt.name;
    }

    // ---------- helpers the scene builders share

    /// <summary>An object at a local position under pParent (null: a root).</summary>
    public static GameObject Make(string pName, Transform pParent, float x, float y, params Type[] pComponents)
    {
        GameObject tObject = new GameObject(pName, pComponents);
        tObject.transform.SetParent(pParent, false);
        tObject.transform.localPosition = new Vector3(x, y, 0f);
        return tObject;
    }

    /// <summary>Sets a field the editor would fill, public or [SerializeField].</summary>
    public static void Set(object pTarget, string pField, object pValue)
    {
        pTarget.GetType().GetField(pField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(pTarget, pValue);
    }

    /// <summary>A UI label; positions under a canvas are in pixels from its centre.</summary>
    public static Text Label(string pName, Transform pParent, float x, float y, string pText = "")
    {
        Text tText = Make(pName, pParent, x, y, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        ((RectTransform)tText.transform).sizeDelta = new Vector2(160f, 40f);
        tText.text = pText;
        return tText;
    }

    /// <summary>A UI button with a child label named Text.</summary>
    public static GameObject UIButton(string pName, Transform pParent, float x, float y, string pText = "")
    {
        GameObject tButton = Make(pName, pParent, x, y, typeof(RectTransform), typeof(Button));
        Label("Text", tButton.transform, 0f, 0f, pText);
        return tButton;
    }

    /// <summary>A blank sprite of the given world size.</summary>
    public static GameObject SpriteObject(string pName, Transform pParent, float x, float y, float pWidth, float pHeight)
    {
        GameObject tObject = Make(pName, pParent, x, y, typeof(SpriteRenderer));
        tObject.GetComponent<SpriteRenderer>().sprite = new Sprite(pName, pWidth, pHeight);
        return tObject;
    }

    /// <summary>
    /// Main Camera (orthographic, 12.8 units high over 1280 pixels) and a Canvas drawn by it, scaled
    /// so that one canvas unit is one screen pixel.
    /// </summary>
    public static Canvas CameraAndCanvas()
    {
        GameObject tEye = Make("Main Camera", null, 0f, 0f, typeof(Camera));
        tEye.tag = "MainCamera";
        tEye.transform.position = new Vector3(0f, 0f, -10f);
        Camera tCamera = tEye.GetComponent<Camera>();
        tCamera.orthographicSize = 6.4f;
        GameObject tCanvas = Make("Canvas", null, 0f, 0f, typeof(RectTransform), typeof(Canvas));
        ((RectTransform)tCanvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        tCanvas.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
        tCanvas.GetComponent<Canvas>().worldCamera = tCamera;
        return tCanvas.GetComponent<Canvas>();
    }
}
