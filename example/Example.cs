// The start: does the engine's part and no more. It builds the objects that the game's scenes would
// hold, registers the obstacle prefabs E1..E10, hands the microphone a WAV recording and runs frames
// as the typed commands ask (see README.md). Clips and sprites are blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GoogleMobileAds.Common;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    // The game controller of scene 0, set anew each time the scene is built.
    public static gControl game;

    public static void Main(string[] args)
    {
        // Only the WAV path is required. A second argument names the prefs file, which is read
        // before the scene is built so that scripts reading PlayerPrefs while they wake see the
        // stored values.
        if (args.Length < 1)
        {
            Console.WriteLine("usage: example MIC.wav [PREFS_FILE]");
            return;
        }
        if (args.Length > 1) Engine.UsePrefs(args[1]);
        Setup();
        // ReadWav assigns rate before HearMic runs, because arguments are evaluated left to right.
        Engine.HearMic(ReadWav(args[0], out int rate), rate);
        // Scene 0 is "Game", the first one Setup registers, so building it sets the game field
        // that Status reads.
        Engine.LoadScene(0);
        Console.WriteLine(Status());
        string line;
        // The loop ends at the end of input or once Application.Quit has set Engine.quit, even in
        // the middle of a wait.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            try
            {
                // An exception from a game script arrives here unwrapped, because Engine.Send
                // invokes with DoNotWrapExceptions. Unlike a false return, it still lets the
                // status line print.
                if (!Command(w)) continue;
            }
            catch (Exception e)
            {
                // As the engine's console would show it; the game goes on.
                Console.WriteLine("error: " + e.Message);
            }
            if (!Engine.quit) Console.WriteLine(Status());
        }
    }

    // Runs one command; false, with a report, when it is unknown or names no active object or file.
    private static bool Command(string[] w)
    {
        int n = 0;
        // Because && binds tighter than ||, the int check applies only to a fourth word. "tap Obj
        // Method 3" sends 3, while "tap Obj Method x" is reported as unknown.
        if (w[0] == "tap" && (w.Length == 3 || w.Length == 4 && int.TryParse(w[3], out n)))
        {
            GameObject o = GameObject.Find(w[1]);
            if (o == null)
            {
                Console.WriteLine("no active object " + w[1]);
                return false;
            }
            if (w.Length == 4) o.SendMessage(w[2], n);
            else o.SendMessage(w[2]);
            // One frame follows each message, so any coroutines, Invokes or tweens it starts take
            // their first step. A level load it requests also happens at the end of that frame.
            Engine.Frame();
        }
        else if (w.Length == 2 && w[0] == "key" && w[1] == "escape")
        {
            // Input.GetKeyDown sees the key only during this one frame, because Frame clears the
            // keys at its end.
            Engine.PressKey(KeyCode.Escape);
            Engine.Frame();
        }
        else if (w[0] == "mic" && w.Length == 2 && File.Exists(w[1]))
        {
            // No frame runs here. The new recording is heard from the current real time onward,
            // and silence follows its end.
            Engine.HearMic(ReadWav(w[1], out int rate), rate);
        }
        else if (w[0] == "wait" && w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s))
        {
            // Run rounds seconds / 0.02 to a whole number of frames. "wait 1" gives 50 frames, and
            // "wait 0.01" rounds to none. The invariant culture makes '.' the decimal point
            // whatever the locale.
            Engine.Run(s);
        }
        else
        {
            Console.WriteLine("unknown command, or no such file: " + string.Join(" ", w));
            return false;
        }
        return true;
    }

    // Registers the scenes in build order and the prefabs that Resources.Load finds.
    public static void Setup()
    {
        // Build order gives the indexes: Game is 0 and MyAd is 1. Status relies on this when it
        // checks loadedLevel.
        Engine.AddScene("Game", BuildGame);
        Engine.AddScene("MyAd", BuildMyAd);
        for (int code = 1; code <= 10; code++)
        {
            // The for variable is shared by all iterations. Without this copy, every lambda would
            // see its final value 11 and build a prefab for code 11.
            int c = code;
            Engine.AddPrefab("E" + c, () => Obstacle(c));
        }
    }

    /// <summary>
    /// Awake waits until this builder returns, because Engine.Build counts builders in progress. So
    /// every field set here is in place before any script wakes.
    /// </summary>
    private static void BuildGame()
    {
        game = Make("GameControl").AddComponent<gControl>();
        game.gameObject.AddComponent<AudioSource>();
        // Each clip is blank mono audio at 8000 Hz, so the 1-second clips hold 8000 samples of
        // silence.
        game.sfx = new[] { Clip("win", 1), Clip("lose", 1) };
        game._MainMenu = Panel("MainMenu");
        game._ChooseIdol = Panel("ChooseIdol");
        game._Loading = Panel("Loading");
        game._Pause = Panel("Pause");
        game._YouWin = Panel("YouWin");
        game._YouLose = Panel("YouLose");
        game._btPause = Make("PauseButton");
        game.txtLevel = Make("LevelText").AddComponent<Text>();
        GameObject tuto = Make("Tutorial");
        // Status lists a panel only while it is active and its alpha is not 0, so the tutorial
        // stays out of the line twice over.
        tuto.AddComponent<CanvasGroup>().alpha = 0;
        tuto.SetActive(false);

        BGM bgm = Make("BGM").AddComponent<BGM>();
        bgm.songs = new[] { Clip("song1", 20), Clip("song2", 20), Clip("song3", 20) };
        bgm.nmbgm = Clip("intro", 10);
        game._BGM = bgm.gameObject;
        // Scripts on an inactive object get no Awake, Update or coroutine steps until it is
        // activated.
        game._BGM.SetActive(false);

        GameObject bubble = Make("Bubble");
        bubble.transform.position = new Vector2(0, -4);
        bubble.AddComponent<Rigidbody2D>().isKinematic = true;
        bubble.AddComponent<Collider2D>().radius = 0.5f;
        // Make zeroes the local position after parenting, so the image sits exactly on the bubble.
        game.bbImage = Make("BubbleImage", bubble.transform);
        SpriteRenderer idol = game.bbImage.AddComponent<SpriteRenderer>();

        game.flyControl = Make("FlyControl");
        FlyControl fly = game.flyControl.AddComponent<FlyControl>();
        fly.theBubble = bubble;
        fly._tuto = tuto;
        fly.gct = game;
        fly.minVelo = 0.5f;
        game.flyControl.AddComponent<MicrophoneInput>().gct = game;

        game._theCam = Make("Camera");
        game._theCam.transform.position = new Vector3(0, 0, -20);
        game._theCam.AddComponent<Camera>();
        CamFollow follow = game._theCam.AddComponent<CamFollow>();
        follow.seed = bubble;
        follow.gct = game;

        GameObject target = Make("Target");
        target.transform.position = new Vector2(0, 4.5f);
        target.AddComponent<Collider2D>().radius = 0.5f;
        OtherOBJ goal = target.AddComponent<OtherOBJ>();
        goal.myType = OtherOBJ.objType.Target;
        goal.gtc = game;
        goal.childs = new OtherOBJ[0];

        game.lvlSetUp = Make("LevelSetUp").AddComponent<LevelSetUp>();
        game.lvlSetUp.theBubble = bubble;
        game.lvlSetUp.target = target;
        game.lvlSetUp.eGroup = Make("Enemies");
        game.lvlSetUp.gct = game;
        game.lvlSetUp.rdma = game.lvlSetUp.gameObject.AddComponent<randomizeArray>();

        pickIdol pick = game._ChooseIdol.AddComponent<pickIdol>();
        pick.gct = game;
        pick.theIdol = idol;
        pick.ava = new[] { new Sprite { name = "idol0" }, new Sprite { name = "idol1" }, new Sprite { name = "idol2" } };

        game._ADS = Make("Ads");
        game._ADS.AddComponent<adBanner>();
        // Until some script creates a BannerView, LocalAdClient.lastBanner stays null and Status
        // reports the banner as none.
        game._ADS.SetActive(false);
        Make("Interstitial").AddComponent<admobOnly>();
        Make("UI").AddComponent<MyUICommon>();
    }

    private static void BuildMyAd()
    {
        // This scene holds no game controller, which is why Status returns early when it is
        // loaded.
        MyAd ad = Make("MyAd").AddComponent<MyAd>();
        ad.android = "https://play.example.com/store/apps/details?id=com.example.game";
        ad.ios = "https://apps.example.com/app/id0000000000";
        Make("UI").AddComponent<MyUICommon>();
    }

    // The six movers in turn: E1 patrol, E2 rotate, E3 eight, E4 cross, E5 explode, E6 trails, E7 patrol...
    private static GameObject Obstacle(int code)
    {
        GameObject o = Make("E" + code);
        o.transform.position = new Vector2(2, 0);
        o.AddComponent<Collider2D>().radius = 0.6f;
        o.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "E" + code };
        OtherOBJ enemy = o.AddComponent<OtherOBJ>();
        enemy.myType = OtherOBJ.objType.Enemy;
        GameObject[] parts = new GameObject[0];
        // For example, E7 gives 0 (patrol), E8 gives 1 (rotate), E9 gives 2 (eight) and E10 gives
        // 3 (cross).
        switch ((code - 1) % 6)
        {
            case 0: Path(o, emnPathMove.moveType.HorizontalPatrol, 2); break;
            case 1: o.AddComponent<enmRotate>().rot = 90; break;
            case 2:
                o.transform.position = new Vector2(2.2f, 0);
                Path(o, emnPathMove.moveType.HorizontalEight, 1);
                break;
            case 3: Path(o, emnPathMove.moveType.Cross, 2); break;
            case 4:
                enmExplode explode = o.AddComponent<enmExplode>();
                // Only the explode and trail cases replace the empty parts array. The other movers
                // end up with no childs.
                explode.myChilds = parts = Parts(o, 3, 0);
                break;
            default:
                enmWithTrail trail = o.AddComponent<enmWithTrail>();
                trail.speed = 1.5f;
                trail.coolDownTime = 1.5f;
                trail.myTrails = parts = Parts(o, 2, 1);
                break;
        }
        // The childs array lists each part's OtherOBJ: 3 for explode, 2 for trails and 0
        // otherwise. Its order follows the order of the parts.
        enemy.childs = parts.Select(p => p.GetComponent<OtherOBJ>()).ToArray();
        return o;
    }

    private static void Path(GameObject o, emnPathMove.moveType type, float speed)
    {
        emnPathMove move = o.AddComponent<emnPathMove>();
        move.mvt = type;
        move.speed = speed;
    }

    // Child obstacles that report to the controller through their parent's OtherOBJ.
    private static GameObject[] Parts(GameObject o, int count, float alpha)
    {
        GameObject[] parts = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // A part's name carries its parent's name, as in "E5-part0". Being parented, it moves
            // with the obstacle.
            parts[i] = Make(o.name + "-part" + i, o.transform);
            parts[i].AddComponent<Collider2D>().radius = 0.3f;
            parts[i].AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
            OtherOBJ part = parts[i].AddComponent<OtherOBJ>();
            part.myType = OtherOBJ.objType.Enemy;
            part.childs = new OtherOBJ[0];
        }
        return parts;
    }

    /// <summary>
    /// A null parent leaves the object at the root. Callers set a position only after this, because
    /// this method zeroes the local position.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(0, 0, 0);
        return o;
    }

    private static GameObject Panel(string name)
    {
        GameObject o = Make(name);
        o.AddComponent<CanvasGroup>();
        // The CanvasGroup supplies the alpha that Status tests when it lists visible panels.
        o.AddComponent<RectTransform>();
        return o;
    }

    private static AudioClip Clip(string name, float seconds)
    {
        // The length is truncated to whole samples, so a 20-second song is 160000 samples.
        return AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false);
    }

    // The samples of the first channel of a 16-bit PCM WAV file.
    public static float[] ReadWav(string path, out int rate)
    {
        byte[] b = File.ReadAllBytes(path);
        int channels = 1;
        rate = 44100;
        for (int at = 12; at + 8 <= b.Length; at += 8 + BitConverter.ToInt32(b, at + 4) + (b[at + 4] & 1))
        {
            string id = Encoding.ASCII.GetString(b, at, 4);
            if (id == "fmt ")
            {
                // Channels sit 2 bytes into the fmt body, after the format tag, and the rate
                // follows them.
                channels = BitConverter.ToInt16(b, at + 10);
                rate = BitConverter.ToInt32(b, at + 12);
            }
            else if (id == "data")
            {
                // A size larger than the bytes that remain is cut to what the file holds. For
                // example, 1000 bytes of stereo data gives 1000 / 4 = 250 samples.
                int n = Math.Min(BitConverter.ToInt32(b, at + 4), b.Length - at - 8) / (2 * channels);
                float[] samples = new float[n];
                // Only the first channel's value of each frame is read. Dividing by 32768 maps it
                // into [-1, 1), so 16384 becomes 0.5.
                for (int i = 0; i < n; i++) samples[i] = BitConverter.ToInt16(b, at + 8 + i * 2 * channels) / 32768f;
                return samples;
            }
        }
        throw new InvalidDataException(path + " holds no PCM data");
    }

    // One line: state, visible panels, level label, bubble, target, obstacles, camera, music, banner, time.
    public static string Status()
    {
        string time = "time " + F(Time.time);
        // The early return keeps the MyAd scene from reading the game fields, whose objects were
        // destroyed with scene 0.
        if (Application.loadedLevel != 0) return "MyAd page | " + time;
        GameObject[] panels = { game._MainMenu, game._ChooseIdol, game._Loading, game._Pause, game._YouWin, game._YouLose,
            game._btPause, game.flyControl.GetComponent<FlyControl>()._tuto };
        Transform enemies = game.lvlSetUp.eGroup.transform;
        var obstacles = new List<string>();
        // Only direct children of the Enemies group are listed, so obstacle parts never appear on
        // their own.
        for (int i = 0; i < enemies.childCount; i++) obstacles.Add(enemies.GetChild(i).name + " " + P(enemies.GetChild(i).position));
        AudioSource music = game._BGM.GetComponent<AudioSource>();
        return string.Join(" | ",
            game.stateOfGame.ToString(),
            "panels " + string.Join(",", panels.Where(p => p.activeSelf && p.GetComponent<CanvasGroup>()?.alpha != 0).Select(p => p.name)),
            game.txtLevel.text,
            "bubble " + P(game.lvlSetUp.theBubble.transform.position),
            "target " + (game.lvlSetUp.target.activeSelf ? P(game.lvlSetUp.target.transform.position) : "hidden"),
            "obstacles " + (obstacles.Count == 0 ? "none" : string.Join(", ", obstacles)),
            "camera " + F(game._theCam.transform.position.y),
            "music " + (music.clip == null ? "none" : music.clip.name + (music.isPlaying ? " playing " : " stopped ") + F(music.volume)),
            "banner " + (LocalAdClient.lastBanner?.state ?? "none"),
            time);
    }

    /// <summary>
    /// Always two decimals with a '.' point, so 2.5 prints as "2.50".
    /// </summary>
    private static string F(float f) => f.ToString("0.00", CultureInfo.InvariantCulture);

    private static string P(Vector3 v) => F(v.x) + "," + F(v.y);
}
