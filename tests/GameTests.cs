/*
 * Runs the game without an engine host through Example's commands, then checks the console output,
 * the scene's controllers and the save file. The constructor runs once for each test: it points
 * persistent data at a new temporary folder, resets AllManager's static settings, captures the
 * console and boots. Printed counts lines in the captured text, Saved parses the save file with
 * LitJson, and PedestrianAt places an extra pedestrian next to the player to set off recruiting.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

// Each test boots MainScene as example/ builds it and drives it with the start's commands.
public class GameTests
{
    /// <summary>
    /// Holds everything written to the console since the constructor ran, including Debug.Log
    /// lines, which the engine writes to the console.
    /// </summary>
    StringWriter output = new StringWriter();
    string saveFile;
    Transform player;
    Player_Control playerCs;

    /// <summary>
    /// The environment variable must be set before Boot so that loading finds the empty temporary
    /// folder. The statics are reset because they outlive each test, and output is captured before
    /// Boot because the first test counts the boot messages.
    /// </summary>
    public GameTests()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        saveFile = Path.Combine(folder, "Json.json");
        AllManager.playerName = "游客";
        AllManager.topScore = 0;
        AllManager.isAudio = true;
        AllManager.isShake = true;
        Console.SetOut(output);
        Boot();
    }

    /// <summary>
    /// Can be called again to reload the scene; reloading replaces every object, so the player
    /// references are fetched again.
    /// </summary>
    void Boot()
    {
        Example.Boot();
        player = GameObject.Find("Player").transform;
        playerCs = player.GetComponent<Player_Control>();
    }

    void Do(params string[] commands)
    {
        foreach (string command in commands) Example.Command(command);
    }

    /// <summary>
    /// Counts occurrences anywhere in the output: "x a x" split on "x" gives three pieces, which
    /// means two occurrences.
    /// </summary>
    int Printed(string line) => output.ToString().Split(line).Length - 1;

    Save Saved() => JsonMapper.ToObject<Save>(File.ReadAllText(saveFile));

    /// <summary>
    /// 0.8 units in front of the player, closer than the sum of the two default collider radii (0.5
    /// + 0.5 = 1), so the colliders overlap on the next frame.
    /// </summary>
    Vector3 AheadOfPlayer => player.position + player.forward * 0.8f;

    Pedestrian_Control PedestrianAt(Vector3 position)
    {
        // Position is set after Instantiate has already woken the copy at the origin; Start runs
        // on the next frame with the new position.
        GameObject pedestrian = UnityEngine.Object.Instantiate(Resources.Load("Pedestrian") as GameObject);
        pedestrian.transform.position = position;
        return pedestrian.GetComponent<Pedestrian_Control>();
    }

    Color Colour(Transform character) => character.GetComponent<SkinnedMeshRenderer>().material.color;

    [Fact]
    public void BootLoadsSaveAsksAdNumberSpawnsAndShowsStartPanel()
    {
        // One of each, because the constructor booted once.
        Assert.Equal(1, Printed("没有存储文件"));
        Assert.Equal(1, Printed("Unity取到参数：" + AllManager.adNum));
        Assert.Equal(1, Printed("ad: banner"));
        for (int i = 0; i < 4; i++) Assert.NotNull(GoManager._instance.genericpPoint.GetChild(i).GetChild(0).GetComponent<Pedestrian_Control>());
        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<Pedestrian_Control>().Length);
        Assert.Equal("游客", StartPanel._instance.nameInputFile.text);

        // Writes a save with a name and a top score, then boots again so that the start panel
        // shows them.
        File.WriteAllText(saveFile, "{\"save_playerName\":\"Bob\",\"save_topScore\":7}");
        Boot();
        Assert.Equal(1, Printed("读取成功"));
        Assert.Equal("Bob", StartPanel._instance.nameInputFile.text);
        Assert.Equal("7", StartPanel._instance.topScoreLabel.text);
    }

    [Fact]
    public void ColourChoiceShowsOnPlayer()
    {
        Do("right");
        Assert.Equal(AllManager.colorArr[1], Colour(playerCs.character));
    }

    [Fact]
    public void ColourChoiceWrapsBothWays()
    {
        // Left from the first colour wraps to index 9, and right from there wraps back to 0.
        Do("left");
        Assert.Equal(AllManager.colorArr[9], Colour(playerCs.character));
        Do("right");
        Assert.Equal(AllManager.colorArr[0], Colour(playerCs.character));
    }

    [Fact]
    public void SettingsToggleAudioAndShake()
    {
        Do("settings");
        Assert.True(StartPanel._instance.settingPanel.activeSelf);
        Do("audio off");
        Assert.False(AllManager.isAudio);
        Assert.Equal(1, Printed("audio: BackgroundMusic pauses"));
        Do("audio on", "shake off");
        Assert.True(AllManager.isAudio);
        // Two plays: one from playOnAwake when the scene loads, and one from "audio on".
        Assert.Equal(2, Printed("audio: BackgroundMusic plays"));
        Assert.False(AllManager.isShake);
        Do("shake on", "close");
        Assert.True(AllManager.isShake);
        Assert.Equal(1, Printed("vibrate"));
        Assert.False(StartPanel._instance.settingPanel.activeSelf);
    }

    [Fact]
    public void StartSavesNameSwapsPanelsWalksAndSendsWaves()
    {
        Do("name Ann", "start");
        Assert.Equal("Ann", Saved().save_playerName);
        Assert.False(StartPanel._instance.gameObject.activeSelf);
        Assert.True(UIManager._instance.timer.activeSelf);
        Assert.True(playerCs.playerMsguUIPanel.activeSelf);
        Assert.Equal("Ann", playerCs.nameLabel.text);
        // Start adds a wave of four pedestrians, bringing the count from 4 to 8.
        Assert.Equal(8, UnityEngine.Object.FindObjectsOfType<Pedestrian_Control>().Length);
        // The player is expected still to be at x = 0 after 0.5 seconds plus two command frames,
        // and to have moved 0.2 seconds later.
        Do("joystick 90", "wait 0.5");
        Assert.Equal(0, player.position.x);
        Do("wait 0.2");
        Assert.True(player.position.x > 0);
        Do("wait 30");
        // Thirty more seconds bring one more wave: 8 + 4 = 12.
        Assert.Equal(12, UnityEngine.Object.FindObjectsOfType<Pedestrian_Control>().Length);
    }

    [Fact]
    public void EmptyNameGivesGuest()
    {
        Do("name", "start");
        Assert.Equal("游客", Saved().save_playerName);
        Assert.Equal("游客", playerCs.nameLabel.text);
    }

    /// <summary>
    /// Joins the minute, tens and seconds labels into "m:ss".
    /// </summary>
    string Timer() => UIManager._instance.timeMinute_Text.text + ":" + UIManager._instance.timeSScond_Text.text + UIManager._instance.timeSecond_Text.text;

    [Fact]
    public void CountdownRunsFromOneFiftyNine()
    {
        Do("start", "wait 1");
        Assert.Equal("1:59", Timer());
        Do("wait 1");
        Assert.Equal("1:58", Timer());
    }

    [Fact]
    public void CountdownCarriesTheMinute()
    {
        // After 60 seconds the display reads 1:00, and one more second carries it to 0:59.
        Do("start", "wait 60");
        Assert.Equal("1:00", Timer());
        Do("wait 1");
        Assert.Equal("0:59", Timer());
    }

    [Fact]
    public void GameOverShowsCountSavesTopScoreAndStopsWaves()
    {
        Do("start", "joystick 90", "wait 120");
        Assert.Equal("0:00", Timer());
        Assert.Equal(1, Printed("时间到"));
        Assert.Equal(1, Printed("ad: interstitial"));
        Assert.Equal(1, Printed("audio: GameWinMusic(Clone) plays"));
        GameOverPanel panel = UIManager._instance.gameOverPanel.GetComponent<GameOverPanel>();
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(playerCs.takeCount + "人", panel.takeCountLabel.text);
        Assert.NotEqual("", panel.easterEggLabel.text);
        Assert.Equal(playerCs.takeCount, Saved().save_topScore);
        Assert.False(playerCs.playerMsguUIPanel.activeSelf);
        Assert.False(playerCs.joystick.activeSelf);
        int pedestrians = UnityEngine.Object.FindObjectsOfType<Pedestrian_Control>().Length;
        // Past the time another wave would have arrived, the count must not change.
        Do("wait 31");
        Assert.Equal(pedestrians, UnityEngine.Object.FindObjectsOfType<Pedestrian_Control>().Length);
    }

    [Fact]
    public void TopScoreIsSavedOnlyWhenBeaten()
    {
        // 99 cannot be beaten. The save written by "start" is deleted, so any later save would
        // show up as a new file.
        AllManager.topScore = 99;
        Do("start");
        File.Delete(saveFile);
        Do("wait 120");
        Assert.False(File.Exists(saveFile));
        Assert.Equal(99, AllManager.topScore);
    }

    [Fact]
    public void ContinueShowsSavedNameAndTopScore()
    {
        Do("name Ann", "start", "wait 120");
        int count = playerCs.takeCount;
        Do("continue");
        Assert.Equal(1, Printed("读取成功"));
        Assert.Equal("Ann", StartPanel._instance.nameInputFile.text);
        Assert.Equal(count.ToString(), StartPanel._instance.topScoreLabel.text);
    }

    [Fact]
    public void PlayerRecruitsAFreePedestrian()
    {
        // The one-second wait lets the player get moving before the pedestrian is placed in front.
        Do("right", "start", "joystick 90", "wait 1");
        Pedestrian_Control pedestrian = PedestrianAt(AheadOfPlayer);
        int count = playerCs.takeCount;
        Do("wait 0.1");
        Assert.Equal(count + 1, playerCs.takeCount);
        Assert.Equal((count + 1).ToString(), playerCs.takeCountLabel.text);
        Assert.Equal(AllManager.colorArr[1], Colour(pedestrian.character));
        Assert.True(pedestrian.cap.activeSelf);
        Assert.Equal(11, pedestrian.gameObject.layer);
        Assert.Equal(player, pedestrian.lead_Transform);
        Assert.NotNull(pedestrian.transform.Find("CharacterEffect(Clone)"));
        Assert.Equal(1, Printed("audio: InfectMusic(Clone) plays"));
        Assert.Equal(1, Printed("vibrate"));
        Do("wait 4");
        Assert.Null(pedestrian.transform.Find("CharacterEffect(Clone)"));
    }

    [Fact]
    public void RecruitRules()
    {
        // Shake is switched off first, so no "vibrate" line is expected at the end.
        Do("settings", "shake off", "close", "start", "joystick 90", "wait 1");
        Pedestrian_Control follower = PedestrianAt(AheadOfPlayer);
        Do("wait 1");
        int count = playerCs.takeCount;
        // A pedestrian that already follows the player, placed back in front of it, must not be
        // counted again.
        follower.transform.position = AheadOfPlayer;
        Do("wait 0.1");
        Assert.Equal(count, playerCs.takeCount);

        Do("wait 1");
        // The free pedestrian touches only the follower, 0.8 behind it along the player's facing,
        // yet is expected to take the player as its leader.
        Pedestrian_Control free = PedestrianAt(follower.transform.position - player.forward * 0.8f);
        Do("wait 0.1");
        Assert.Equal(count + 1, playerCs.takeCount);
        Assert.Equal(player, free.lead_Transform);
        Assert.Equal(0, Printed("vibrate"));
    }

    [Fact]
    public void PedestriansWanderAndFollowersStopNearTheirLeader()
    {
        Pedestrian_Control wanderer = UnityEngine.Object.FindObjectsOfType<Pedestrian_Control>()[0];
        Vector3 spawn = wanderer.transform.position;
        Do("wait 1");
        Assert.NotEqual(spawn, wanderer.transform.position);

        Pedestrian_Control follower = UnityEngine.Object.FindObjectsOfType<Pedestrian_Control>()[3];
        // The follower is given the player at (10,0,0) as leader and is expected to stop within
        // 1.3 units and then stay put.
        player.position = new Vector3(10, 0, 0);
        follower.lead_Transform = player;
        Do("wait 5");
        Vector3 stop = follower.transform.position;
        Assert.True(Vector3.Distance(stop, player.position) < 1.3f);
        Do("wait 1");
        Assert.Equal(stop, follower.transform.position);
    }

    [Fact]
    public void CameraFollowsThePlayer()
    {
        Do("start", "joystick 90", "wait 2");
        Vector3 offset = Camera.main.transform.position - player.position;
        Assert.True(player.position.x > 5);
        // Facing +x, the player passes x = 5 within two seconds while the camera keeps its
        // (0,10,-10) offset.
        Assert.True(Vector3.Distance(offset, new Vector3(0, 10, -10)) < 0.001f);
    }

    [Fact]
    public void BuildingBetweenCameraAndPlayerTurnsSeeThrough()
    {
        MeshRenderer building = GameObject.Find("Building").GetComponent<MeshRenderer>();
        // Before start, the building lies on the camera-to-player line, so it shows the
        // see-through material; once the player has moved past x = 5, the wall material is back.
        Assert.Equal("DoubleLucency (Instance)", building.material.name);
        Do("start", "joystick 90", "wait 2");
        Assert.Equal("Wall (Instance)", building.material.name);
    }

    [Fact]
    public void SoundEffectsAreRemovedAfterOneTwoAndSevenSeconds()
    {
        // Three sounds start together, and the test checks that they vanish in order after one,
        // two and seven seconds.
        AudioManager._instance.InfectMusic_Play();
        AudioManager._instance.GameWinMusic_Play();
        Do("left");
        Assert.NotNull(GameObject.Find("ButtonMusic(Clone)"));
        Do("wait 1");
        Assert.Null(GameObject.Find("ButtonMusic(Clone)"));
        Assert.NotNull(GameObject.Find("InfectMusic(Clone)"));
        Do("wait 1");
        Assert.Null(GameObject.Find("InfectMusic(Clone)"));
        Assert.NotNull(GameObject.Find("GameWinMusic(Clone)"));
        Do("wait 5");
        Assert.Null(GameObject.Find("GameWinMusic(Clone)"));
    }

    [Fact]
    public void NoSoundEffectWhileAudioIsOff()
    {
        Do("settings", "audio off", "wait 1", "close", "start", "joystick 90", "wait 120");
        // With audio off before the game, the test expects only two button sounds in total and no
        // win sound.
        Assert.Equal(2, Printed("audio: ButtonMusic(Clone) plays"));
        Assert.Equal(0, Printed("audio: GameWinMusic(Clone) plays"));
    }

    [Fact]
    public void AdsBannerDelayedBannerInterstitialAndAdNumber()
    {
        int adNum = AllManager.adNum;
        Do("wait 10");
        // A second banner appears within ten seconds of boot.
        Assert.Equal(2, Printed("ad: banner"));
        Do("start", "joystick 90", "wait 120");
        Assert.Equal(1, Printed("ad: interstitial"));
        Do("continue");
        // Two banners and one interstitial give three more ads, and the number is read again on
        // "continue".
        Assert.Equal(adNum + 3, AllManager.adNum);
    }

    [Fact]
    public void SetupOnlyParts()
    {
        EnemyAI_Control enemy = GameObject.Find("Enemy").GetComponent<EnemyAI_Control>();
        Assert.Equal(new Color(1, 1, 1), Colour(enemy.character));
        Detection_Contorl detection = UnityEngine.Object.FindObjectsOfType<Detection_Contorl>()[0];
        // Reads the private field through reflection and expects it to hold the Detection object's
        // parent.
        Assert.Equal(detection.transform.parent, typeof(Detection_Contorl).GetField("pedestrian", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(detection));
    }
}
