/*
 * Runs the menus and progress around each level: it loads prefabs, sky boxes and color materials
 * from Resources, reads the level, scene and prop tables and the saved user data, and builds the
 * current level's map with a new GameControl. The start, setting, shop, win and lose pages hand
 * off to each other; winning or skipping a level raises curLevel, then ClearScene and InitScene
 * rebuild the map. Changes to userData through the Buy, Free and Use goods calls, settings, name
 * edits and level results are written to PlayerPrefs by SaveData. Rewarded videos route to success
 * handlers, and Update times the win coin animation and the five-tap counter on the settings page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SDK;
using System;
using Umeng;

public class UIControl : MonoBehaviour
{
    // game
    private Dictionary<string, GameObject> gamePres = new Dictionary<string, GameObject>();
    /// <summary>
    /// Keyed by the exact file names that InitSkyBox loads; GetSkyBox throws KeyNotFoundException
    /// for any other name.
    /// </summary>
    private Dictionary<string, Material> skyMats = new Dictionary<string, Material>();
    /// <summary>
    /// One list per object type: gray at index 0, then eight colors in InitColor's order.
    /// </summary>
    private Dictionary<string, List<Material>> colorMats = new Dictionary<string, List<Material>>();
    private List<GameObject> playerPre = new List<GameObject>();
    private GameObject brickPre;
    public GameObject namePre;
    private List<GameObject> propPre = new List<GameObject>();
    public GameObject crashEffect;
    public GameObject goldImgPre;
    /// <summary>
    /// Set by InitScene on each new map; StartClick and StartAdSuccess start the game through it.
    /// </summary>
    private GameControl gameCtrl;

    private LevelData levels;
    private SceneData scenes;
    private PropData props;
    private UserData userData;

    // page
    private GameObject startPage;
    private GameObject setPage;
    private GameObject shopPage;
    private GameObject winPage;
    private GameObject losePage;
    private AudioSource playMusic;
    private InputField inputName;
    /// <summary>
    /// Reward of the level being played; it is copied when the game starts and paid out in
    /// ShowSuccess and WinAdSuccess.
    /// </summary>
    private int curReward;
    /// <summary>
    /// Seconds left for the next tap in the five-tap sequence before the count resets.
    /// </summary>
    private float continueTime = 0.5f;
    /// <summary>
    /// Seconds until the next win coin is spawned.
    /// </summary>
    private float goldTime = 0.1f;
    /// <summary>
    /// Coins still to spawn in the current animation.
    /// </summary>
    private int goldCount = 3;

    public List<GameObject> setBtns;
    public List<AudioClip> effectClip;
    private bool isContinue = false;
    private int continueCount = 0;
    /// <summary>
    /// isGoldCreate is true while coins are still spawning; isGoldAnim stays true until the last
    /// coin is removed and blocks WinBack and WinAd meanwhile.
    /// </summary>
    private bool isGoldCreate = false;
    private bool isGoldAnim = false;
    /// <summary>
    /// Coins on screen; when DeleteGoldObj empties this list, the animation ends.
    /// </summary>
    private List<GameObject> goldObjs = new List<GameObject>();

    private void Awake()
    {
        // Calls SDKManager.Instance() in Awake, ahead of every Start.
        SDKManager.Instance();
    }

    // Start is called before the first frame update
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Analytics starts only on Android, like every event call guarded the same way below.
            Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "Umeng");
        }

        // InitData has to run first, since InitUI and InitScene read userData and levels.
        // InitScene comes last because it needs the loaded prefabs.
        InitData();
        InitGameScene();
        InitSkyBox();
        InitColor();
        InitPlayer();
        InitBrick();
        InitProp();
        InitUI();
        InitScene();
    }

    private void InitGameScene() 
    {
        // GetScene looks these keys up by MyScene.Name, so a scene name must match one exactly,
        // including the capital in Game006.
        string[] res = new string[] { "game001", "game002", "game003", "game004", "game005", "Game006", "game007", "game008", "game009" };
        foreach (var item in res)
        {
            GameObject pre = Resources.Load<GameObject>("gameprefab/" + item);
            gamePres.Add(item, pre);
        }
    }

    private void InitSkyBox() 
    {
        string[] res = new string[] {"Sky 01","Sky 02","Sky 03","Sky 04","Sky 05","Skybox"};
        foreach (var item in res)
        {
            Material mat = Resources.Load<Material>("skyBox/" + item);
            skyMats.Add(item, mat);
        }
    }

    private void InitColor() 
    {
        string[] myElements = { "brick", "money", "book", "biscuits", "outlet", "phone", "dice", "box" }; 
        string[] elements = { "red", "yellow", "blue", "green", "cyan", "orange", "pink", "purple" };
        Material gray = Resources.Load<Material>("material/gray");
        foreach (var item in myElements)
        {
            List<Material> mats = new List<Material>();
            // Gray comes first, so color index 0 is gray and 1 to 8 run from red to purple;
            // GetColors("dice")[3] is the blue dice material.
            mats.Add(gray);

            foreach (var m in elements)
            {
                Material mat = Resources.Load<Material>("material/" + item + "/" + m);
                mats.Add(mat);
            }
            colorMats.Add(item, mats);
        }
    }

    private void InitPlayer() 
    {
        string[] res = new string[] { "human_0", "human_17", "human_19", "human_20", "human_22", "human_23",
                "human_25", "human_2", "human_3", "human_5", "human_10", "human_11","human_12","human_13","human_15","human_16",
                "human_18","human_21","human_24","human_28","human_29","human_30","human_32","human_37",
                "human_1","human_4","human_6","human_7","human_8","human_9","human_14","human_26","human_27","human_31","human_33","human_34","human_35","human_36"};

        foreach (var item in res)
        {
            GameObject pre = Resources.Load<GameObject>("human/" + item);
            playerPre.Add(pre);
        }
    }

    private void InitBrick()
    {
        brickPre = Resources.Load<GameObject>("box/box_1");
    }

    private void InitProp() 
    {
        // GetPropPre returns this list in load order, from belt_short at 0 to bomb at 3.
        string[] res = new string[] { "belt_short", "belt_long", "banana", "bomb" };
        foreach (var item in res)
        {
            GameObject pre = Resources.Load<GameObject>("prop/" + item);
            propPre.Add(pre);
        }
    }

    private void InitData() 
    {
        userData = new UserData();
        // Without a saved entry the defaults from new UserData() stand; otherwise the stored JSON
        // replaces them.
        if (PlayerPrefs.HasKey("UserDatas")) 
        {
            string userJson = PlayerPrefs.GetString("UserDatas");
            userData = JsonUtility.FromJson<UserData>(userJson);
        }

        // The three tables are TextAssets under Resources/json, parsed with JsonUtility.
        TextAsset levelText = Resources.Load<TextAsset>("json/levelData");
        levels = JsonUtility.FromJson<LevelData>(levelText.text);

        TextAsset sceneText = Resources.Load<TextAsset>("json/sceneData");
        scenes = JsonUtility.FromJson<SceneData>(sceneText.text);

        TextAsset propText = Resources.Load<TextAsset>("json/propData");
        props = JsonUtility.FromJson<PropData>(propText.text);
    }

    private void SaveData() 
    {
        // Stores the whole userData as one JSON string under the same key that InitData reads.
        string userJson = JsonUtility.ToJson(userData);
        PlayerPrefs.SetString("UserDatas", userJson);
    }

    private void InitUI() 
    {
        startPage = transform.Find("startPage").gameObject;
        setPage = transform.Find("settingPage").gameObject;
        shopPage = transform.Find("shopPage").gameObject;
        winPage = transform.Find("winPage").gameObject;
        losePage = transform.Find("losePage").gameObject;
        playMusic = transform.Find("sound").GetComponent<AudioSource>();

        inputName = startPage.transform.Find("InputName").GetComponent<InputField>();
        // Fills the field with the saved name and saves each finished edit through End_Value.
        inputName.text = userData.name;
        inputName.onEndEdit.AddListener(End_Value);
        UpdateStartText();
    }

    public void End_Value(string inp)
    {
        // Names over 16 characters are not stored: the field keeps the typed text, but
        // userData.name stays as it was.
        if (inp.Length > 16)
        {
            print("名字不能超过16个字，请重新输入！");
            return;
        }
        userData.name = inp;
        SaveData();
    }

    public GameObject GetScene(string name) 
    {
        // Dictionary lookups throw KeyNotFoundException for unknown names.
        return gamePres[name];
    }

    public Material GetSkyBox(string name) 
    {
        return skyMats[name];
    }

    public List<Material> GetColors(string name) 
    {
        return colorMats[name];
    }

    public List<GameObject> GetPlayers() 
    {
        return playerPre;
    }

    public GameObject GetBricks()
    {
        return brickPre;
    }

    public List<GameObject> GetPropPre() 
    {
        return propPre;
    }

    public int GetCurLevel()
    {
        return userData.curLevel;
    }

    public int GetCurColor()
    {
        return userData.curColor;
    }

    public int GetCurHuman()
    {
        return userData.curHuman;
    }

    public int GetCurBrick()
    {
        return userData.curBirck;
    }

    public int GetGold() 
    {
        return userData.gold;
    }

    public string GetName()
    {
        return userData.name;
    }

    public List<int> GetShopData(int categoryID) 
    {
        return userData.GetShopData(categoryID);
    }

    public void BuyGoods(int categoryID,int shopID, int spend) 
    {
        userData.BuyGoods(categoryID,shopID,spend);
        SaveData();
    }

    public void FreeGoods(int categoryID, int shopID) 
    {
        userData.FreeGoods(categoryID, shopID);
        SaveData();
    }

    public void UseGoods(int categoryID, int shopID)
    {
        userData.UseGoods(categoryID,shopID);
        SaveData();
    }

    public List<Prop> GetProps(List<int> ids)
    {
        return props.GetProps(ids);
    }

    public bool GetIsEffect()
    {
        // setStatus[1] is the sound toggle that ClickSound also reads; setStatus[0] is vibration.
        return userData.setStatus[1] > 0;
    }

    public void InitScene() 
    {
        // curLevel picks the Level, its SceneID indexes SceneDatas, and that scene's Name picks
        // the prefab; curLevel 2 with SceneID 4 builds the prefab named by SceneDatas[4]. Past the
        // last level nothing is built and gameCtrl keeps its old value.
        if (GetCurLevel() < levels.LevelDatas.Count)
        {
            int sceneID = levels.LevelDatas[GetCurLevel()].SceneID;
            string sceneName = scenes.SceneDatas[sceneID].Name;
            GameObject scene = Instantiate(GetScene(sceneName), new Vector3(0, 0, 0), Quaternion.Euler(0,0,0));
            // GameControl is added at runtime and given this level's Level and MyScene before
            // anything calls StartGame on it.
            gameCtrl = scene.AddComponent<GameControl>();
            gameCtrl.InitScene(levels.LevelDatas[GetCurLevel()], scenes.SceneDatas[sceneID]);
        }
        else
        {
            Debug.Log("Not find level Data!");
        }
    }

    /// <summary>
    /// DestroyImmediate removes the map at once, so the InitScene call that follows cannot find
    /// the old GameControl. The children are destroyed back to front because the child list
    /// shrinks.
    /// </summary>
    public void ClearScene() 
    {
        // 地图
        DestroyImmediate(FindObjectOfType<GameControl>().gameObject);

        // 人物
        GameObject humans = GameObject.Find("humans");
        // Figures and name labels sit under the humans and names objects, apart from the map, so
        // each one is emptied separately.
        for (int i = humans.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(humans.transform.GetChild(i).gameObject);
        }

        GameObject names = GameObject.Find("names");
        for (int i = names.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(names.transform.GetChild(i).gameObject);
        }

        // Returns the camera to its start position for the next map.
        FindObjectOfType<CameraControl>().InitPos();
    }

    public void Settle(bool isSuccess) 
    {
        if (isSuccess)
        {
            // curLevel is raised and saved before ShowSuccess, so finishing index 2 reports 3 to
            // FinishLevel: the 1-based number of the level just played, the same number ShowFail
            // builds with +1.
            userData.curLevel++;
            SaveData();
            ShowSuccess();
        }
        else
            ShowFail();
    }

    private void SendUmengEvent(string name) 
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Analytics.Event(name);
        }
    }

    private void UpdateStartText() 
    {
        startPage.transform.Find("gold").gameObject.GetComponent<Text>().text = userData.gold.ToString();
        // Shown 1-based, so curLevel 0 reads as 1.
        startPage.transform.Find("level").gameObject.GetComponent<Text>().text = (userData.curLevel+1).ToString();
    }

    public void StartClick() 
    {
        ClickSound();
        Debug.Log("startGame");
        // Past the last level, the click only plays the sound and logs.
        if (GetCurLevel() < levels.LevelDatas.Count)
        {
            // curReward is fixed here, before Settle raises curLevel, so the payout belongs to the
            // level that was played.
            curReward = levels.LevelDatas[GetCurLevel()].Reward;
            startPage.SetActive(false);
            // false marks a normal start; StartAdSuccess passes true after the video.
            gameCtrl.StartGame(false);
        }
    }

    public void StartAd() 
    {
        ClickSound();
        SendUmengEvent("5xBox0");
        Debug.Log("StartAd");
        // Both finished and skipped videos count as success.
        SDKManager.Instance().OnRewardVideoComplete = StartAdSuccess;
        SDKManager.Instance().OnRewardVideoSkipped = StartAdSuccess;
        SDKManager.Instance().ShowRewardVideo("YOUR_REWARD_VIDEO_ID");
    }

    private void StartAdSuccess()
    {
        SendUmengEvent("5xBox1");
        if (GetCurLevel() < levels.LevelDatas.Count)
        {
            curReward = levels.LevelDatas[GetCurLevel()].Reward;
            startPage.SetActive(false);
            gameCtrl.StartGame(true);
        }
    }

    private void ShowSuccess() 
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            GA.FinishLevel(GetCurLevel().ToString());
        }

        winPage.SetActive(true);
        // The win text is filled before the reward is added, so gold first shows the old total;
        // DeleteGoldObj refreshes it as each coin goes.
        UpdateWinText();
        userData.gold += curReward;
        SaveData();
    }

    private void UpdateWinText() 
    {
        winPage.transform.Find("reward").gameObject.GetComponent<Text>().text = curReward.ToString();
        winPage.transform.Find("gold").gameObject.GetComponent<Text>().text = GetGold().ToString();
    }

    public void WinBack() 
    {
        if (isGoldAnim)
            return;

        ClickSound();
        // Three coins for the plain reward.
        GoldAnimStart(3);
    }

    public void WinAd()
    {
        if (isGoldAnim)
            return;

        ClickSound();
        SendUmengEvent("5xGold0");
        SDKManager.Instance().OnRewardVideoComplete = WinAdSuccess;
        SDKManager.Instance().OnRewardVideoSkipped = WinAdSuccess;
        SDKManager.Instance().ShowRewardVideo("YOUR_REWARD_VIDEO_ID");
    }

    private void WinAdSuccess()
    {
        SendUmengEvent("5xGold1");
        // ShowSuccess already paid curReward once, so this brings the total to five times: a
        // reward of 50 gives 50 + 200 = 250.
        userData.gold += curReward * 4;
        SaveData();
        // Seven coins for the larger payout.
        GoldAnimStart(7);
    }

    private void GoldAnimStart(int count) 
    {
        // With goldTime at 0.1, Update spawns the first coin 0.1 s later.
        goldCount = count;
        goldTime = 0.1f;
        isGoldAnim = true;
        isGoldCreate = true;
    }

    public void DeleteGoldObj(GameObject obj) 
    {
        // Objects not in goldObjs are ignored, so a repeated call for the same coin cannot end the
        // animation twice.
        if (goldObjs.IndexOf(obj) != -1) 
        {
            UpdateWinText();
            goldObjs.Remove(obj);
            Destroy(obj);
            // Removing the last coin ends the animation.
            if (goldObjs.Count == 0)
                GoldAnimEnd();
        }
    }

    private void GoldAnimEnd() 
    {
        isGoldAnim = false;
        winPage.SetActive(false);
        startPage.SetActive(true);
        UpdateStartText();

        // Rebuilds the map for curLevel, which Settle has already raised.
        ClearScene();
        InitScene();
    }

    private void ShowFail() 
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            GA.FailLevel((GetCurLevel() + 1).ToString());
        }

        losePage.SetActive(true);
    }

    public void LoseBack() 
    {
        ClickSound();
        losePage.SetActive(false);
        startPage.SetActive(true);

        // curLevel is unchanged, so the same level is rebuilt for another try.
        ClearScene();
        InitScene();
    }

    public void LoseAd() 
    {
        ClickSound();
        SendUmengEvent("SkipLv0");
        SDKManager.Instance().OnRewardVideoComplete = LoseAdSuccess;
        SDKManager.Instance().OnRewardVideoSkipped = LoseAdSuccess;
        SDKManager.Instance().ShowRewardVideo("YOUR_REWARD_VIDEO_ID");
    }

    private void LoseAdSuccess() 
    {
        SendUmengEvent("SkipLv1");
        // Skips the failed level: curLevel goes up and is saved, with no reward.
        userData.curLevel++;
        SaveData();

        losePage.SetActive(false);
        startPage.SetActive(true);
        UpdateStartText();

        ClearScene();
        InitScene();
    }

    public void ShowShop() 
    {
        ClickSound();
        startPage.SetActive(false);
        shopPage.SetActive(true);

        // The shop's gold label is refreshed on each opening, since gold may have changed since
        // the shop's Start.
        shopPage.GetComponent<Shop>().UpdateShopText();
    }

    public void ShopBack() 
    {
        ClickSound();
        shopPage.SetActive(false);
        startPage.SetActive(true);
        // Back on the start page, gold is refreshed to include any shop spending.
        UpdateStartText();
    }

    public void ShowSetting() 
    {
        ClickSound();
        setPage.SetActive(true);
        // setBtns[i] pairs with setStatus[i]; each button has an on image at child 0 and an off
        // image at child 1, and a nonzero status shows the on image.
        for (int i = 0; i < setBtns.Count; i++)
        {
            if (userData.setStatus[i] == 0)
            {
                setBtns[i].transform.GetChild(0).gameObject.SetActive(false);
                setBtns[i].transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                setBtns[i].transform.GetChild(0).gameObject.SetActive(true);
                setBtns[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    public void SettingBack() 
    {
        ClickSound();

        // 清除联系我们计数
        isContinue = false;
        continueCount = 0;

        setPage.SetActive(false);
        startPage.SetActive(true);
    }

    public void SettingClick(int index) 
    {
        ClickSound();
        // The toggle reads which image is showing rather than setStatus, then writes the new 0 or
        // 1 and saves.
        if (setBtns[index].transform.GetChild(0).gameObject.activeSelf)
        {
            userData.setStatus[index] = 0;
            setBtns[index].transform.GetChild(0).gameObject.SetActive(false);
            setBtns[index].transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            userData.setStatus[index] = 1;
            setBtns[index].transform.GetChild(0).gameObject.SetActive(true);
            setBtns[index].transform.GetChild(1).gameObject.SetActive(false);
        }

        SaveData();
    }

    public void ClickContinue() 
    {
        // Once didText is showing, further taps are ignored.
        if (setPage.transform.Find("didText").gameObject.activeSelf)
            return;

        continueCount++;
        // Each tap restarts a 0.5 s window, and Update zeroes the count when a window runs out.
        // Taps at 0, 0.3, 0.6, 0.9 and 1.2 s reach 5 and show didText; any gap over 0.5 s starts
        // the count again from zero.
        if (continueCount < 5)
        {
            continueTime = 0.5f;
            isContinue = true;
        }
        else
        {
            setPage.transform.Find("didText").gameObject.SetActive(true);
            isContinue = false;
        }
    }

    public void UseVibrate() 
    {
        // 震动
        if (userData.setStatus[0] > 0)
        {
            Handheld.Vibrate();
        }
    }

    public void ClickSound() 
    {
        // 音效
        if (userData.setStatus[1] > 0)
        {
            // Plays the clip on the sound AudioSource, only while setStatus[1] is on.
            playMusic.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isContinue) 
        {
            continueTime -= Time.deltaTime;
            if (continueTime < 0) 
            {
                isContinue = false;
                continueCount = 0;
            }
        }

        if (isGoldCreate) 
        {
            goldTime -= Time.deltaTime;
            if (goldTime <= 0) 
            {
                // The count drops before the spawn, and the spawn still runs on the tick that
                // reaches zero, so exactly goldCount coins appear, one every 0.1 s; a count of 3
                // gives coins at about 0.1, 0.2 and 0.3 s.
                goldCount--;
                goldTime = 0.1f;
                if (goldCount == 0)
                    isGoldCreate = false;

                // Coins are parented to this UI object and tracked in goldObjs until DeleteGoldObj
                // removes them.
                GameObject goldImg = Instantiate(goldImgPre, transform);
                goldObjs.Add(goldImg);
            }
        }
    }
}
