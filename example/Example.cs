// The start: plays the engine host's part. Registers MainScene and the resources (blank placeholders
// where art would be), loads MainScene, then takes one command a line from standard input, presses
// the control a player's touch would, runs a frame and prints the screen.
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// Parents the new object before setting localPosition, so x, y and z are offsets from the
    /// parent, or world coordinates when parent is null.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent);
        obj.transform.localPosition = new Vector3(x, y, z);
        return obj;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Adds a child named "Character" whose renderer starts with a material named "Body"; the tests
    /// read a character's colour from this renderer.
    /// </summary>
    static Transform Character(Transform parent)
    {
        GameObject character = Make("Character", parent);
        character.AddComponent<SkinnedMeshRenderer>().material = new Material { name = "Body" };
        return character.transform;
    }

    /// <summary>
    /// Returns the same object so it can be assigned in one expression; an object hidden here is
    /// skipped when the scene is woken, so its Awake waits until something calls SetActive(true).
    /// </summary>
    static GameObject Hidden(GameObject obj)
    {
        obj.SetActive(false);
        return obj;
    }

    /// <summary>
    /// Recipe for the "Pedestrian" prefab: Resources.Register calls it once when Boot registers it,
    /// and Instantiate calls it again for every copy. The cap sits 2 units above the body and
    /// starts hidden, and the "Detection" child carries a trigger collider.
    /// </summary>
    static GameObject Pedestrian()
    {
        GameObject pedestrian = Make("Pedestrian");
        pedestrian.tag = "Pedestrian";
        Pedestrian_Control control = pedestrian.AddComponent<Pedestrian_Control>();
        pedestrian.AddComponent<NavMeshAgent>();
        pedestrian.AddComponent<Animator>();
        pedestrian.AddComponent<CapsuleCollider>();
        control.character = Character(pedestrian.transform);
        control.cap = Hidden(Make("Cap", pedestrian.transform, 0, 2, 0));
        GameObject detection = Make("Detection", pedestrian.transform);
        detection.AddComponent<Detection_Contorl>();
        detection.AddComponent<Collider>().isTrigger = true;
        return pedestrian;
    }

    /// <summary>
    /// Called by SceneManager.LoadScene after the previous scene's objects are cleared; everything
    /// built here is woken only after this method returns.
    /// </summary>
    static void BuildMainScene()
    {
        GameObject player = Make("Player");
        player.tag = "Player";
        Player_Control playerCs = player.AddComponent<Player_Control>();
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<CapsuleCollider>().isTrigger = true;
        Make("RayPoint", player.transform, 0, 1, 0);
        playerCs.character = Character(player.transform);
        playerCs.doubleLucencyMaterial = new Material { name = "DoubleLucency" };

        // The camera sits at (0,10,-10) under CameraPoint; CameraFollowsThePlayer checks that this
        // offset from the player is kept.
        GameObject camera = Make("Main Camera", Make("CameraPoint").transform, 0, 10, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<Camera_Manager>();

        // Placed at (0,5,-5), exactly halfway along the line from the camera to a player at the
        // origin, so a ray from the camera to the player meets it.
        GameObject building = Make("Building", null, 0, 5, -5);
        building.tag = "Build";
        // Loaded while the scene is built, so Boot must register "Material/Wall" before LoadScene;
        // an unregistered path gives null here.
        building.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Material/Wall");
        building.AddComponent<Collider>().radius = 1;

        Make("PedestrianList");
        GoManager goManager = Make("GoManager").AddComponent<GoManager>();
        goManager.genericpPoint = Make("GenericPoint").transform;
        // Four spawn points at z = 5, 10, 15 and 20 under GenericPoint; the tests expect each one
        // to receive a pedestrian as its first child.
        for (int i = 1; i <= 4; i++) Make("Point" + i, goManager.genericpPoint, 0, 0, 5 * i);
        Make("AudioManager").AddComponent<AudioManager>();
        AudioSource music = Make("BackgroundMusic").AddComponent<AudioSource>();
        GameObject enemy = Make("Enemy", null, 20, 0, 20);
        enemy.AddComponent<EnemyAI_Control>().character = Character(enemy.transform);

        StartPanel startPanel = Make("StartPanel").AddComponent<StartPanel>();
        startPanel.player = player.transform;
        startPanel.bgMusic = music;
        startPanel.nameInputFile = Make("NameInput", startPanel.transform).AddComponent<InputField>();
        startPanel.topScoreLabel = Label("TopScore", startPanel.transform);
        startPanel.settingPanel = Hidden(Make("SettingPanel"));
        startPanel.settingPanel.AddComponent<Setting_UI>().bgAudioSoure = music;

        UIManager uiManager = Make("UIManager").AddComponent<UIManager>();
        // The timer starts hidden, with its labels showing 2, 0 and 0 as minute, tens of seconds
        // and seconds.
        uiManager.timer = Hidden(Make("Timer", uiManager.transform));
        uiManager.timeMinute_Text = Label("TimeMinute", uiManager.timer.transform, "2");
        uiManager.timeSScond_Text = Label("TimeSecondTens", uiManager.timer.transform, "0");
        uiManager.timeSecond_Text = Label("TimeSecond", uiManager.timer.transform, "0");
        uiManager.gameOverPanel = Hidden(Make("GameOverPanel"));
        GameOverPanel gameOverPanel = uiManager.gameOverPanel.AddComponent<GameOverPanel>();
        gameOverPanel.takeCountLabel = Label("TakeCount", gameOverPanel.transform);
        gameOverPanel.easterEggLabel = Label("EasterEgg", gameOverPanel.transform);

        playerCs.playerMsguUIPanel = Hidden(Make("PlayerMsgPanel"));
        playerCs.nameLabel = Label("PlayerName", playerCs.playerMsguUIPanel.transform);
        playerCs.takeCountLabel = Label("PlayerCount", playerCs.playerMsguUIPanel.transform, "1");
        // A bare object: the "joystick" command checks only whether it is on screen and turns the
        // player itself.
        playerCs.joystick = Make("Joystick");
    }

    /// <summary>
    /// Registration must come first: the prefab recipes run as soon as they are registered, and
    /// BuildMainScene loads the wall material. The final Frame runs Start on every behaviour, so
    /// the first screen printed already shows what Start sets.
    /// </summary>
    public static void Boot()
    {
        Resources.Register("Material/Wall", new Material { name = "Wall" });
        Resources.Register("Pedestrian", Pedestrian);
        Resources.Register("CharacterEffect", () => Make("CharacterEffect"));
        // Each lambda captures its own iteration's sound, so every recipe builds an object named
        // after its sound.
        foreach (string sound in new[] { "ButtonMusic", "InfectMusic", "GameWinMusic" })
        {
            Resources.Register("Audio/" + sound, () =>
            {
                GameObject audio = Make(sound);
                audio.AddComponent<AudioSource>();
                return audio;
            });
        }
        SceneManager.Register("MainScene", BuildMainScene);
        SceneManager.LoadScene("MainScene");
        Engine.Frame();
    }

    /// <summary>
    /// Prints "not on screen" and returns false when the control or any of its parents is inactive,
    /// so commands for hidden controls do nothing beyond the frame that follows.
    /// </summary>
    static bool Shown(Component control)
    {
        if (!control.gameObject.activeInHierarchy) Console.WriteLine("not on screen");
        return control.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Splits at the first space only, so "name Ann Lee" gives the value "Ann Lee" and a bare
    /// "name" gives "". Every command, including ignored and unknown ones, ends with exactly one
    /// extra frame.
    /// </summary>
    public static void Command(string line)
    {
        string[] words = line.Split(' ', 2);
        string value = words.Length > 1 ? words[1] : "";
        StartPanel startPanel = StartPanel._instance;
        Setting_UI settings = startPanel.settingPanel.GetComponent<Setting_UI>();
        GameOverPanel gameOverPanel = UIManager._instance.gameOverPanel.GetComponent<GameOverPanel>();
        Transform player = startPanel.player;
        switch (words[0])
        {
            case "name": if (Shown(startPanel)) startPanel.nameInputFile.text = value; break;
            case "left": if (Shown(startPanel)) startPanel.OnLeftSelectColorButton(); break;
            case "right": if (Shown(startPanel)) startPanel.OnRightSelectColorButton(); break;
            case "settings": if (Shown(startPanel)) startPanel.OnSettingButton(); break;
            // Any value other than "on", including an empty one, counts as off.
            case "audio": if (Shown(settings)) settings.OnAudioToggle(value == "on"); break;
            case "shake": if (Shown(settings)) settings.OnShakeToggle(value == "on"); break;
            case "close": if (Shown(settings)) settings.OnColsePanelButton(); break;
            case "start": if (Shown(startPanel)) startPanel.OnStartGameButton(); break;
            case "joystick":
                // Angles are degrees clockwise from +z. For example, 90 gives sin = 1 and cos ≈ 0,
                // so the player faces +x. Only the facing is set; a missing or non-numeric value
                // makes double.Parse throw.
                if (Shown(player.GetComponent<Player_Control>().joystick.transform))
                {
                    double angle = double.Parse(value) * Math.PI / 180;
                    player.LookAt(player.position + new Vector3((float)Math.Sin(angle), 0, (float)Math.Cos(angle)));
                }
                break;
            // Runs round(seconds × 60) frames whatever is on screen; "wait 0.5" is 30 frames, plus
            // the command's own frame.
            case "wait": Engine.Run(float.Parse(value)); break;
            case "continue": if (Shown(gameOverPanel)) gameOverPanel.OnCotinueButton(); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
        Engine.Frame();
    }

    /// <summary>
    /// Lists the Text and InputField components of active objects only, so labels under hidden
    /// panels are not printed.
    /// </summary>
    static void Screen()
    {
        foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            if (c is Text text) Console.WriteLine(c.gameObject.name + ": " + text.text);
            if (c is InputField field) Console.WriteLine(c.gameObject.name + ": " + field.text);
        }
    }

    /// <summary>
    /// Echoes each input line with "&gt; " before running it, and stops when standard input ends
    /// and ReadLine returns null.
    /// </summary>
    static void Main()
    {
        Boot();
        Screen();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine("> " + line);
            Command(line);
            Screen();
        }
    }
}
