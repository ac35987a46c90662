/*
 * Builds a level's scene, spawns the human-controlled character and AI characters in a row, and
 * ranks them when a round ends. InitScene must run before StartGame, because StartGame reads the
 * scene data, level data and UI controller that InitScene stores. StartGame picks a set of color
 * IDs, lays bricks for them and gives each color one character. GameOver ranks characters by
 * distance to a point and starts a countdown that Update turns into a settle call; PlayerOver
 * settles at once instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameControl : MonoBehaviour
{
    List<Material> brickColor = new List<Material>();
    List<Material> manColor = new List<Material>();
    private Level levelData;
    private MyScene sceneData;
    private UIControl uiCtrl;

    List<GameObject> propPre = new List<GameObject>();

    private GameObject humans;
    private GameObject names;

    bool isOver;
    bool isSuccess;
    /// <summary>
    /// Countdown in seconds before settling once isOver is set; GameOver resets it to 4, so this
    /// starting value is replaced before it is read.
    /// </summary>
    float endTime=3;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void InitScene(Level leveldata, MyScene scenedata)
    {
        uiCtrl = FindObjectOfType<UIControl>();
        humans = GameObject.Find("humans");
        names = GameObject.Find("names");
        propPre = uiCtrl.GetPropPre();
        levelData = leveldata;
        sceneData = scenedata;

        //初始化背景和墙壁
        CameraControl camera = FindObjectOfType<CameraControl>();
        camera.SetSkyBox(levelData.SkyBox);
        if (levelData.IsWall == 0)
        {
            GameObject[] walls = GameObject.FindGameObjectsWithTag("IsWall");
            foreach (GameObject obstacle in walls)
            {
                obstacle.SetActive(false);
            }
        }

        //初始化方块布局
        for (int i = 0; i < sceneData.PosMatrix.Count; i++)
        {
            string name = sceneData.PosMatrix[i].name;
            GameObject plan = GameObject.Find(name);
            BrickPlan brickPlan = plan.AddComponent<BrickPlan>();
            // Every plan named in the scene's position matrix gets a BrickPlan, loaded with that
            // plan's prop prefabs from the level data.
            brickPlan.InitPosArr(sceneData.PosMatrix[i], uiCtrl.GetProps(levelData.GetPropIDs(name)));
        }
    }

    public void StartGame(bool isBuff)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The current level index is zero-based, so it is reported plus one.
            Umeng.GA.StartLevel((uiCtrl.GetCurLevel() + 1).ToString());
        }

        string[] propName = { "brick", "money", "book", "biscuits", "outlet", "phone", "dice", "box" };

        manColor = uiCtrl.GetColors("brick");
        // Character materials always come from the "brick" set, while brick materials come from
        // the set at the currently selected brick index in propName.
        brickColor = uiCtrl.GetColors(propName[uiCtrl.GetCurBrick()]);

        List<GameObject> players = uiCtrl.GetPlayers();
        GameObject name = uiCtrl.namePre;

        int colorID = uiCtrl.GetCurColor();
        int manID = uiCtrl.GetCurHuman();

        //随机颜色组成
        List<int> colors = GetColorIDs(colorID);

        //布局砖头
        BrickPlan brickPlan = GameObject.Find("brickPlan_1_1").GetComponent<BrickPlan>();
        // Bricks are created only on this one plan, not on every plan set up in InitScene.
        brickPlan.CreateBricks(colors);

        //创建人控制
        float firstPos = (colors.Count - 1) / 2f * sceneData.PlayerSpace + sceneData.PlayerPos.x;
        float dirPos = sceneData.PlayerPos.y;

        for (int i = 0; i < colors.Count; i++)
        {
            Vector3 pos = new Vector3(firstPos - sceneData.PlayerSpace * i, 0, dirPos);
            // GetColorIDs holds the chosen color once, so this branch spawns the single player
            // character and every other color gets an AI.
            if (colors[i] == colorID)
            {
                if (isBuff)
                {
                    brickPlan.StartBuff(pos, colorID);
                }

                GameObject temp = Instantiate(players[manID], pos, Quaternion.Euler(0, 0, 0), humans.transform);
                temp.tag = "Player";
                PlayerControl control = temp.AddComponent<PlayerControl>();
                control.InitHuman(colors[i], manID, null, uiCtrl.GetName());
            }
            else
            {
                // AI prefabs are picked at random and may repeat each other or the player's
                // prefab.
                int randHuman = Random.Range(0, players.Count);
                GameObject temp = Instantiate(players[randHuman], pos, Quaternion.Euler(0, 0, 0), humans.transform);

                AIControl control = temp.AddComponent<AIControl>();
                control.InitHuman(colors[i], randHuman, null, "player" + i);
            }
        }
    }



    private void Update()
    {
        if (isOver)
        {
            endTime-=Time.deltaTime;
            if (endTime <= 0)
            {
                isOver = false;
                uiCtrl.Settle(isSuccess);
            }
        }
    }

    /// <summary>
    /// Color IDs from GetColorIDs run 1 to 8 and index these material lists directly.
    /// </summary>
    public Material GetColorMat(int colorID)
    {
        return brickColor[colorID];
    }

    public Material GetManColor(int colorID)
    {
        return manColor[colorID];
    }

    public GameObject GetProp(int id)
    {
        return propPre[id];
    }

    public GameObject GetCrashEffect()
    {
        return uiCtrl.crashEffect;
    }

    public bool GetIsSoundEffect()
    {
        return uiCtrl.GetIsEffect();
    }

    /// <summary>
    /// Returns PlayerNum distinct IDs from 1 to 8 with curColor in the middle, assuming curColor is
    /// in that range. With PlayerNum 4 and curColor 3: minusNum is 4, removing 3 leaves 7, four
    /// random removals leave 3, and 3 is inserted at index 2.
    /// </summary>
    List<int> GetColorIDs(int curColor)
    {
        List<int> curList = new List<int>();
        curList.Add(1);
        curList.Add(2);
        curList.Add(3);
        curList.Add(4);
        curList.Add(5);
        curList.Add(6);
        curList.Add(7);
        curList.Add(8);

        // Computed before curColor is removed so that re-inserting it brings the count back to
        // PlayerNum.
        int minusNum = curList.Count - sceneData.PlayerNum;
        curList.Remove(curColor);
        if (minusNum > 0)
        {
            for (int i = 0; i < minusNum; i++)
            {
                int curIndex = Random.Range(0, curList.Count);
                curList.RemoveAt(curIndex);
            }
        }

        curList.Insert(sceneData.PlayerNum / 2, curColor);
        return curList;
    }

    public void UseVibrate()
    {
        uiCtrl.UseVibrate();
    }

    public void PlayerOver()
    {
        CameraControl camera = FindObjectOfType<CameraControl>();
        camera.PlayerOver();

        for (int i = 0; i < humans.transform.childCount; i++)
        {
            // Every character is stopped, then settlement happens with no delay using the stored
            // isSuccess, which is false unless GameOver has set it.
            humans.transform.GetChild(i).GetComponent<HumanComponent>().SetIsOver(true);
        }
        uiCtrl.Settle(isSuccess);
    }

    public void GameOver(Vector3 pos,bool isPlayer)
    {
        CameraControl camera = FindObjectOfType<CameraControl>();
        camera.GameOver();

        List<int> playerNum = new List<int>();
        List<float> dist = new List<float>();
        for (int i = 0; i < humans.transform.childCount; i++)
        {
            if (humans.transform.GetChild(i).GetComponent<HumanComponent>().GetIsOver() == false)
            {
                playerNum.Add(i);
            }
            // Distances are stored for every child so dist lines up with child indices, while only
            // characters still running are ranked.
            dist.Add(Mathf.Abs((pos - humans.transform.GetChild(i).position).sqrMagnitude));
        }

        // Bubble sort of the running characters by ascending distance; the closest one gets rank 1
        // below.
        for (int i = 0; i < playerNum.Count; i++)
        {
            for (int j = playerNum.Count - 1; j > i; j--)
            {
                if (dist[playerNum[j]] < dist[playerNum[j - 1]])
                {
                    int temp = playerNum[j];
                    playerNum[j] = playerNum[j - 1];
                    playerNum[j - 1] = temp;
                }
            }
        }

        for (int i = 0; i < playerNum.Count; i++)
        {
            humans.transform.GetChild(playerNum[i]).GetComponent<HumanComponent>().GameOver(i+1);
        }

        isSuccess = isPlayer;
        endTime = 4;
        // Update counts endTime down from 4 seconds, then calls Settle once and clears isOver.
        isOver = true;
    }
}
