/*
 * Runs the play scene's spawning, save file and Android calls. Awake loads the saved name and top
 * score from a JSON file, caches the spawn points and asks the Android activity for an ad count,
 * which SetAdNum can receive as a string. Start puts one pedestrian at every spawn point, and once
 * the game starts a coroutine adds another at each point every 30 seconds. Banner and interstitial
 * ads go through the same activity call pattern, and a failed call only prints a message.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.U2D;

public enum CharacterType
{
    PEDESTRIAN, PLAYER,
    ENEMY1, ENEMY2, ENEMY3, ENEMY4, ENEMY5, ENEMY6, ENEMY7, ENEMY8, ENEMY9
}

public class GoManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; StartPanel and UIManager reach this object through it, so the scene should
    /// hold one GoManager.
    /// </summary>
    public static GoManager _instance;
    // 行人出生点
    public Transform genericpPoint;

    private Transform pedestrianList;
    // 缓存出生点
    public List<Transform> mayPointList = new List<Transform>();

    private int batchNum;
    private int batchCount = 1;

    private void Awake()
    {
        _instance = this;
        // Awake runs before any Start in the scene, so StartPanel.Start already sees the loaded
        // name and top score.
        LoadJson();
        for (int i = 0; i < genericpPoint.childCount; i++)
        {
            mayPointList.Add(genericpPoint.GetChild(i));
        }
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))//创建AndroidJavaClass
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))//创建AndroidJavaObject并实例化为实体activity
            {
                // Outside Android, or if the call fails, the exception is caught and logged, so
                // Awake still finishes.
                jo.Call("GetAdNum");
            }
        }
        catch (Exception e)
        {
            print("Unity调用安卓异常：" + e.Message);
        }
    }
    public void SetAdNum(string str)
    {
        // int.Parse throws on an empty or non-numeric string, and AllManager.adNum then keeps its
        // old value.
        AllManager.adNum = int.Parse(str);
        print("Unity取到参数：" + AllManager.adNum);
    }
    void Start()
    {
        pedestrianList = GameObject.Find("PedestrianList").transform;
        // Pedestrians made here keep the prefab's NavMeshAgent state; only the timed spawns enable
        // the agent.
        InitCeratePedestrian();
        ShowBanner();
        // The banner is requested now and again 10 seconds later.
        DelayedShowBanner();
    }
    void Update()
    {

    }
    //生成Pedestrian
    private void InitCeratePedestrian()
    {
        for (int i = 0; i < genericpPoint.childCount; i++)
        {
            GameObject prefab = Resources.Load("Pedestrian") as GameObject;
            GameObject pedestrian_Clone = Instantiate(prefab);
            pedestrian_Clone.transform.SetParent(genericpPoint.GetChild(i));
            pedestrian_Clone.transform.localPosition = Vector3.zero;
        }
    }
    //每30秒生成Pedestrian
    private IEnumerator DelayCeratePedestrian()
    {
        // Spawns before waiting, so a batch appears as soon as the timer starts. With 5 spawn
        // points there are 5 new pedestrians at once, 10 after 30 seconds, and so on until
        // UIManager calls StopAllCoroutines on this object.
        while (true)
        {
            for (int i = 0; i < genericpPoint.childCount; i++)
            {
                GameObject prefab = Resources.Load("Pedestrian") as GameObject;
                GameObject pedestrian_Clone = Instantiate(prefab);
                pedestrian_Clone.transform.SetParent(genericpPoint.GetChild(i));
                pedestrian_Clone.transform.localPosition = Vector3.zero;
                pedestrian_Clone.transform.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
            }
            yield return new WaitForSeconds(30);
        }
    }
    //在开始游戏后启动生成Pedestrian
    public void StartCeratePedestrianTimer()
    {
        // Started by name, so it can be stopped by name or by StopAllCoroutines; starting it twice
        // runs two loops and doubles the spawns.
        StartCoroutine("DelayCeratePedestrian");
    }
    /// <summary>
    /// 生成一个特效
    /// </summary>
    public void CerateCharacterEffect(Transform target)
    {
        GameObject effect = Resources.Load("CharacterEffect") as GameObject;
        // Instantiate with a parent already attaches the clone to target; the clone sits 0.1 above
        // the target's origin and is destroyed after 4 seconds.
        GameObject effect_Clone = Instantiate(effect, target);
        effect_Clone.transform.SetParent(target);
        effect_Clone.transform.localPosition = new Vector3(0, 0.1f, 0);
        Destroy(effect_Clone, 4);
    }
    Save SaveData()
    {
        Save save = new Save();
        save.save_playerName = AllManager.playerName;
        save.save_topScore = AllManager.topScore;
        return save;
    }
    public void SaveJson()
    {
        Save save = SaveData();
        // Same path that LoadJson reads; each save overwrites the whole file.
        string path = Application.persistentDataPath + "/Json.json";
        string jsonStr = JsonMapper.ToJson(save);
        StreamWriter sw = new StreamWriter(path);
        sw.Write(jsonStr);
        sw.Close();
    }
    public void LoadJson()
    {
        string path = Application.persistentDataPath + "/Json.json";
        if (System.IO.File.Exists(path))
        {
            StreamReader sr = new StreamReader(path);
            string jsonStr = sr.ReadToEnd();
            sr.Close();

            // A file that is not valid JSON for Save makes ToObject throw, and that exception is
            // not caught here.
            Save save = JsonMapper.ToObject<Save>(jsonStr);
            SetSaveData(save);
            print("读取成功");
        }
        else
        {
            print("没有存储文件");
            return;
        }
    }
    void SetSaveData(Save save)
    {
        AllManager.playerName = save.save_playerName;
        AllManager.topScore = save.save_topScore;
    }
    public void ShowBanner()
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))//创建AndroidJavaClass
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))//创建AndroidJavaObject并实例化为实体activity
            {
                jo.Call("ShowBanner");
            }
        }
        catch (Exception e)
        {
            print("Unity调用安卓异常：" + e.Message);
        }
    }
    public void ShowInertAd()
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))//创建AndroidJavaClass
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))//创建AndroidJavaObject并实例化为实体activity
            {
                jo.Call("ShowInertAd");
            }
        }
        catch (Exception e)
        {
            print("Unity调用安卓异常：" + e.Message);
        }
    }
    public void DelayedShowBanner()
    {
        // Invoke calls the method by name, so renaming ShowBanner breaks this delay without a
        // compile error.
        Invoke("ShowBanner", 10);
    }

}
