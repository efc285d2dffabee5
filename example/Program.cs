using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Other;
using PlayerPlatform;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the game in src/: builds the scene and fills its serialized fields as
/// scene loading does, then runs frames of 1/60 s and turns each line on standard input into keys,
/// clicks, contacts and the calls the rest of the game makes.
/// </summary>
public class Scene
{
    public GameObject Bricks, Wall, LeftPivot, RightPivot, RightPaddle;
    public LevelSetupCalculations Level;
    public MeshRenderer BricksRenderer;
    public Rigidbody BallBody;
    public BallVelocity BallVelocity;
    public PowerUpSpawnLocations Spawner;
    public List<GameObject> Prefabs, LifeIcons;
    public readonly Dictionary<string, GameObject> Panels = new Dictionary<string, GameObject>();
    public TextMeshProUGUI ScoreText, FinalScoreText, HighScoreText, CountdownText;
    public AudioSource Sound;
    public AudioLowPassFilter LowPass;
    public AudioMixer Mixer = new AudioMixer();
    private readonly Dictionary<string, Slider> sliders = new Dictionary<string, Slider>();
    private Dictionary<string, Button> buttons;
    private PlayerLife life;
    private PauseMenu pauseMenu;
    private int frames;

    public static void Main()
    {
        Scene scene = Build();
        scene.Frames(0f);
        Console.WriteLine(scene.Status());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (line.Trim().Length == 0) continue;
            try
            {
                scene.Run(line);
                Console.WriteLine(scene.Status());
            }
            catch (Exception e)
            {
                Console.WriteLine($"error: {e.Message}");
            }
        }
    }

    /// <summary>
    /// Builds the scene under an inactive root, activates it (Awake, OnEnable), then raises
    /// OnInitializeLevel and OnLoadingEnded. No frame has run yet.
    /// </summary>
    public static Scene Build()
    {
        Scene s = new Scene();
        GameObject root = new GameObject("Scene");
        // The root stays inactive while components are added and their fields filled, so no Awake
        // or OnEnable runs before its serialized fields are set.
        root.SetActive(false);

        Texture2D level = new Texture2D(2, 2);
        // LoadImage replaces the 2x2 placeholder size with the size of the PNG.
        level.LoadImage(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Level.png")));
        s.Bricks = Make("Bricks", root, 0f, 10f);
        for (int y = 0; y < level.height; y++)
        {
            for (int x = 0; x < level.width; x++)
            {
                // Bricks are 2 units apart in x and centred on the parent. For a width of 6, x
                // runs -6, -4, ... 4, and z is the row, offset by the parent's z of 10.
                GameObject brick = Make($"Brick {x},{y}", s.Bricks, 2f * x - level.width, y);
                brick.tag = "Brick";
                Add<Collider>(brick);
                // Each brick carries one UV at the centre of its texel. For a width of 4, column 0
                // gets u = 0.5 / 4 = 0.125.
                Add<MeshFilter>(brick).mesh.uv = new[] { new Vector2((x + 0.5f) / level.width, (y + 0.5f) / level.height) };
            }
        }
        s.BricksRenderer = Add<MeshRenderer>(s.Bricks);
        s.BricksRenderer.material.mainTexture = level;
        s.Level = Add<LevelSetupCalculations>(s.Bricks, "texture", level);
        s.Wall = Make("Wall", root, 0f, -10f);
        Add<Collider>(s.Wall);

        GameObject paddles = Make("Paddles", root);
        s.LeftPivot = Make("LeftPivot", paddles, -10f);
        s.RightPivot = Make("RightPivot", paddles, 10f);
        Paddle(s.LeftPivot, Platform.left, "leftPlatformTransform");
        s.RightPaddle = Paddle(s.RightPivot, Platform.right, "rightPlatformTransform");
        // The right distance is negative, so the two paddles sit 3 units inward from their pivots,
        // as the tests check.
        Add<PlayerMovement>(paddles, "leftPlatformRadius", s.LeftPivot.transform, "rightPlatformRadius", s.RightPivot.transform,
            "leftPlatformDistance", 3f, "rightPlatformDistance", -3f).moveSpeed = 90f;

        GameObject ball = Make("Ball", root);
        s.BallBody = Add<Rigidbody>(ball);
        s.BallVelocity = Add<BallVelocity>(ball);
        Add<BallHitSFX>(ball, "source", Add<AudioSource>(ball), "metalClips", Clips("metal1", "metal2"), "brickClips", Clips("brick1", "brick2"));

        // The tests pick power-ups by their position in this list, so keep this order.
        s.Prefabs = new List<GameObject>
        {
            Prefab<ExpandPaddle>("size", 1.5f, "speed", 0.5f),
            Prefab<ShrinkPaddle>("size", 0.5f, "speed", 0.5f),
            Prefab<ExplosionTrigger>(),
            Prefab<SpeedBoostPowerup>(),
            Prefab<SpeedDownPowerup>(),
        };
        s.Spawner = Add<PowerUpSpawnLocations>(Make("PowerUps", root), "levelSetup", s.Level, "powerUpPrefabs", s.Prefabs);

        GameObject canvas = Make("Canvas", root);
        foreach (string panel in new[] { "Game", "Win", "Lose", "MainMenu", "Pause", "Cheat" })
        {
            s.Panels[panel] = Make(panel, canvas);
            // Only the Game panel starts shown.
            s.Panels[panel].SetActive(panel == "Game");
        }
        s.ScoreText = Add<TextMeshProUGUI>(Make("Score", s.Panels["Game"]));
        s.FinalScoreText = Add<TextMeshProUGUI>(Make("FinalScore", s.Panels["Lose"]));
        s.HighScoreText = Add<TextMeshProUGUI>(Make("HighScore", s.Panels["Lose"]));
        s.CountdownText = Add<TextMeshProUGUI>(Make("Countdown", canvas));
        s.CountdownText.gameObject.SetActive(false);
        s.LifeIcons = Enumerable.Range(1, 3).Select(i => Add<Image>(Make($"Life {i}", s.Panels["Game"])).gameObject).ToList();
        s.Sound = Add<AudioSource>(canvas);
        s.LowPass = Add<AudioLowPassFilter>(canvas);
        s.LowPass.enabled = false;
        foreach (string slider in new[] { "Master", "Music", "SFX" })
        {
            s.sliders[slider] = Add<Slider>(Make(slider, s.Panels["Pause"]));
        }

        Add<PlayerScore>(canvas, "scoreUI", s.ScoreText, "finalScoreUI", s.FinalScoreText, "highScoreUI", s.HighScoreText);
        s.life = Add<PlayerLife>(canvas, "playerLifeList", s.LifeIcons);
        Add<Countdown>(canvas, "countdownText", s.CountdownText, "source", s.Sound, "countdownSound", Clips("countdown")[0]);
        EndgameUI endgame = Add<EndgameUI>(canvas, "winPanel", s.Panels["Win"], "losePanel", s.Panels["Lose"], "mainMenuPanel", s.Panels["MainMenu"],
            "gamePanel", s.Panels["Game"], "cheatSFX", Clips("cheat")[0], "audioSource", s.Sound, "cheatPanel", s.Panels["Cheat"], "lowPassFilter", s.LowPass);
        s.pauseMenu = Add<PauseMenu>(canvas, "pauseMenuPanel", s.Panels["Pause"], "gamePanel", s.Panels["Game"], "audioMixer", s.Mixer, "lowPassFilter", s.LowPass,
            "masterSlider", s.sliders["Master"], "musicSlider", s.sliders["Music"], "sfxSlider", s.sliders["SFX"]);
        // Buttons hang off the canvas rather than a panel, so a click works whatever panel is
        // showing.
        s.buttons = new[] { "NextLevel", "Retry", "MainMenu", "Resume", "LoadTexture" }.ToDictionary(n => n, n => Add<Button>(Make(n, canvas)));
        s.buttons["NextLevel"].onClick.AddListener(endgame.NextLevel);
        s.buttons["Retry"].onClick.AddListener(endgame.Retry);
        s.buttons["MainMenu"].onClick.AddListener(endgame.MainMenu);
        s.buttons["Resume"].onClick.AddListener(s.pauseMenu.Unpause);
        Test test = Add<Test>(canvas);
        test.textureManager = Add<CustomTextureManager>(canvas, "targetRenderer", s.BricksRenderer);
        test.loadTextureButton = s.buttons["LoadTexture"];

        // Activation runs Awake and OnEnable for every component at once. The two events are
        // raised after it so that handlers registered there receive them.
        root.SetActive(true);
        EventManager.GameEvents.OnInitializeLevel?.Invoke();
        EventManager.UIEvents.OnLoadingEnded?.Invoke();
        return s;
    }

    private static GameObject Make(string name, GameObject parent, float x = 0f, float z = 0f)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, 0f, z);
        return go;
    }

    /// <summary>
    /// Adds a component and fills the named fields, private ones too, from name-value pairs.
    /// </summary>
    private static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        // Arguments come in name/value pairs, so an odd count throws. An unknown name makes
        // GetField return null and the SetValue call throw. Private fields declared on a base type
        // of T are not found.
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }

    private static GameObject Paddle(GameObject pivot, Platform side, string transformField)
    {
        GameObject paddle = Make($"{side} paddle", pivot);
        Add<Collider>(paddle);
        Add<PowerupTrigger>(paddle, "parentGameObject", paddle);
        // transformField names the one PlatformSize field this side fills.
        Add<PlatformSize>(paddle, transformField, paddle.transform).platform = side;
        return paddle;
    }

    private static GameObject Prefab<T>(params object[] fields) where T : AbstractPowerup, new()
    {
        GameObject prefab = Engine.Asset(typeof(T).Name);
        // Layer 10 marks power-ups. PowerUps() picks live ones by it, and it is set on the prefab
        // so clones carry it.
        prefab.layer = 10;
        Add<MeshRenderer>(prefab);
        Add<Collider>(prefab);
        Add<Rigidbody>(prefab);
        Add<PowerUpMovement>(prefab).moveSpeed = 3f;
        Add<T>(prefab, fields);
        return prefab;
    }

    private static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip { name = n }).ToArray();

    /// <summary>
    /// The invariant culture makes "1.5" parse the same under any system locale.
    /// </summary>
    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// The live power-ups, numbered as the catch command counts them.
    /// </summary>
    public List<GameObject> PowerUps() => Engine.Objects.Where(o => o.layer == 10 && o.activeInHierarchy).ToList();

    public void Frames(float seconds)
    {
        // At least one frame always runs. The count is rounded to whole frames, so 1.1 s gives 66
        // frames, and 0.005 s gives 0.3, which rounds to 0 and becomes 1.
        for (int i = Math.Max(1, (int)Math.Round(seconds * 60f)); i > 0; i--)
        {
            Engine.Step(1f / 60f);
            // This counts steps whatever Time.timeScale is, so the t in Status keeps running while
            // the game is paused.
            frames++;
        }
    }

    /// <summary>
    /// Carries out one command, then runs its frames: one, or as many as its seconds take.
    /// </summary>
    public void Run(string line)
    {
        // Main skips blank lines, so w[0] always exists here.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds = 0f;
        switch (w[0])
        {
            case "wait": seconds = Number(w[1]); break;
            case "click": buttons[w[1]].onClick.Invoke(); break;
            case "slide":
                sliders[w[1]].value = Number(w[2]);
                // The slider value is set before the matching PauseMenu method (SetMaster,
                // SetMusic or SetSFX) is called. A name without a public method makes GetMethod
                // return null and the call throw.
                typeof(PauseMenu).GetMethod("Set" + w[1]).Invoke(pauseMenu, null);
                break;
            case "hit": BallBody.gameObject.SendMessage("OnCollisionEnter", new Collision(w[1] == "wall" ? Wall : Brick(w[1]))); break;
            // The index is the #n that Status prints.
            case "catch": RightPaddle.SendMessage("OnTriggerEnter", PowerUps()[int.Parse(w[1])].GetComponent<Collider>()); break;
            case "spawn": EventManager.GameEvents.OnPowerUpSpawn?.Invoke(new Vector3(Number(w[1]), Number(w[2]), Number(w[3]))); break;
            case "brick": Spawner.SpawnPowerUpWhenCorrectBlockIsDestroyed(Brick(w[1])); break;
            case "lifelost": EventManager.UIEvents.OnLifeLost?.Invoke(); break;
            case "addlife": life.AddPlayerLife(); break;
            case "score": EventManager.UIEvents.OnUpdateScore?.Invoke(int.Parse(w[1])); break;
            default:
                // Enum.TryParse also accepts numeric text such as "5", so names that do not start
                // with a letter are refused.
                if (!Enum.TryParse(w[0], out KeyCode key) || !char.IsLetter(w[0][0])) throw new ArgumentException($"unknown command {w[0]}");
                // The key stays held for every frame of the command, at least one, and is released
                // afterwards.
                Engine.Press(key);
                Frames(w.Length > 1 ? Number(w[1]) : 0f);
                Engine.Release(key);
                // Returning here stops the frames from running a second time below.
                return;
        }
        Frames(seconds);
    }

    /// <summary>
    /// The number counts the Bricks children as they stand now. Once bricks are destroyed, it no
    /// longer matches the build order.
    /// </summary>
    private GameObject Brick(string number) => Bricks.transform.GetChild(int.Parse(number)).gameObject;

    /// <summary>
    /// One line of what a player would see and the state behind it.
    /// </summary>
    public string Status()
    {
        StringBuilder s = new StringBuilder($"t={frames / 60f:F2}s timeScale={Time.timeScale} panels={string.Join(",", Panels.Where(p => p.Value.activeSelf).Select(p => p.Key))}");
        s.Append($" lowpass={(LowPass.enabled ? "on" : "off")}");
        if (CountdownText.gameObject.activeInHierarchy) s.Append($" countdown={CountdownText.text}");
        // An icon counts as a life only while its object is active and its Image is enabled.
        s.Append($" score={ScoreText.text} lives={LifeIcons.Count(i => i.activeSelf && i.GetComponent<Image>().enabled)}");
        if (Panels["Lose"].activeSelf) s.Append($" [{FinalScoreText.text}, {HighScoreText.text}]");
        foreach (GameObject pivot in new[] { LeftPivot, RightPivot })
        {
            // DeltaAngle maps the 0..360 euler angle to -180..180. For example, 295 prints as
            // -65.0.
            s.Append($" {pivot.name}={Mathf.DeltaAngle(0f, pivot.transform.rotation.eulerAngles.y):F1}deg x{pivot.transform.GetChild(0).localScale.x:F2}");
        }
        s.Append($" ball speed={BallVelocity.moveSpeed} v={BallBody.linearVelocity}");
        List<GameObject> powerUps = PowerUps();
        for (int i = 0; i < powerUps.Count; i++)
        {
            GameObject p = powerUps[i];
            s.Append($" #{i} {p.GetComponent<AbstractPowerup>().GetType().Name} at {p.transform.position} v={p.GetComponent<Rigidbody>().linearVelocity}{(p.GetComponent<MeshRenderer>().enabled ? "" : " hidden")}");
        }
        Texture2D texture = BricksRenderer.material.mainTexture;
        s.Append($" bricks={Bricks.transform.childCount} texture={texture.width}x{texture.height}");
        foreach (string name in sliders.Keys)
        {
            // The result of GetFloat is ignored, so an unset parameter still prints whatever value
            // comes back.
            Mixer.GetFloat(name, out float value);
            s.Append($" {name}={value}");
        }
        return s.ToString();
    }
}
