/*
 * Manages one platform of bricks. InitPosArr finds free grid spots by raycasting and prepares prop
 * timers. PlayerAdvent fills spots for a colour and stores how many bricks that colour is still
 * owed in colorIDs, and RandCreate later pays this out as bricks are destroyed. PlayerLeave and
 * PlayerCrash release or recolour a colour's bricks, and Update spawns timed props once a colour
 * has joined. InitPosArr must run first, as it sets gameCtrl and myMatrix used elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;
public class BrickPlan : MonoBehaviour
{
    private GameControl gameCtrl;         //ÓÎÏ·¿ØÖÆ
    private BrickMatrix myMatrix;
    /// <summary>
    /// Free world positions for bricks: CreateBrick removes one, AddPosition returns one.
    /// </summary>
    private List<Vector3> posArr = new List<Vector3>();
    /// <summary>
    /// Maps colour to the number of bricks still owed; a key's presence marks that colour as active
    /// here.
    /// </summary>
    private Dictionary<int, int> colorIDs = new Dictionary<int, int>();
    /// <summary>
    /// ×©¿éÔ¤ÖÆÌå
    /// </summary>
    private GameObject brickPres;
    private List<Prop> propDatas = new List<Prop>();
    private List<PropTime> propTimes = new List<PropTime>();

    private bool isRand;
    private int platNum = 10;
    /// <summary>
    /// Counts down one second between prop timer ticks.
    /// </summary>
    private float randSec = 1;
    void Start()
    {

    }
    void Update()
    {
        if (isRand)
        {
            randSec -= Time.deltaTime;
            if (randSec <= 0)
            {
                randSec = 1;
                // Each timer ticks once per second, but only while fewer than randLimit of its
                // props are alive. With randTime 5, a prop appears every 5 seconds until the limit
                // is reached.
                for (int i = 0; i < propTimes.Count; i++)
                {
                    if (propTimes[i].propObjs.Count < propTimes[i].randLimit)
                    {
                        propTimes[i].remain--;
                        if (propTimes[i].remain == 0)
                        {
                            propTimes[i].remain = propTimes[i].randTime;
                            Vector3 propPos = GetPropPos(propTimes[i].randScope);
                            GameObject go = Instantiate(gameCtrl.GetProp(propTimes[i].modelID), propPos, Quaternion.Euler(0, 0, 0), transform);
                            go.AddComponent<PropControl>();
                            propTimes[i].propObjs.Add(go);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// ÅÐ¶Ï³ö¿ÉÉú³ÉµÄ×ø±ê£¬²»ÊÇ÷°Ê¹Óõ
    /// </summary>
    /// <param name="matrix"></param>
    /// <param name="props"></param>
    public void InitPosArr(BrickMatrix matrix, List<Prop> props)
    {
        gameCtrl = FindObjectOfType<GameControl>();
        myMatrix = matrix;
        propDatas = props;
        UIControl uiCtrl = FindObjectOfType<UIControl>();
        // Catapult platforms get no brick positions but still set up props.
        if (myMatrix.IsCatapult == 0)
        {
            //Ò»¿éÅÌ×ÓÉÏ×î´óÄÜÈÝÄÉ¸öÈË£¬µØÍ¼ÉÏÉú³ÉÆÌ¿é£¬µ¥¸öÅÌ×ÓÄÜÉú³É¶àÉÙ×©¿é£¨¾ª±ä¼¼ÄÜ£¬Éý¼¶£©£¬2019.09.07
            brickPres = uiCtrl.GetBricks();
            // The level index is the text after the first underscore of the object name, e.g.
            // "plan_01" picks 20 bricks.
            int lv = int.Parse(this.gameObject.name.Split('_')[1]);
            int[] platNums = { 10, 20, 15, 10 };
            platNum = platNums[lv];
            // Centres the grid, e.g. matrix.x 5 with spacing 1 gives an offset of 2, so columns
            // sit at +2..-2.
            float offset_X = (matrix.x - 1) / 2f * matrix.Spacing;
            float offset_Z = (matrix.y - 1) / 2f * matrix.Spacing;

            Ray ray = new Ray(Vector3.zero, Vector3.down);
            RaycastHit hit;
            List<Vector3> list = new List<Vector3>();
            for (int i = 0; i < matrix.x; i++)
            {
                for (int j = 0; j < matrix.y; j++)
                {
                    Vector3 pos = this.transform.position + new Vector3(offset_X - i * matrix.Spacing, 0, offset_Z - j * matrix.Spacing);
                    // Five probes 4 units up: four corners of a 0.5-wide footprint and its centre.
                    list.Add(pos + new Vector3(0.25f, 4, 0));
                    list.Add(pos + new Vector3(-0.25f, 4, 0));
                    list.Add(pos + new Vector3(0.25f, 4, -0.5f));
                    list.Add(pos + new Vector3(-0.25f, 4, -0.5f));
                    list.Add(pos + new Vector3(0, 4, -0.25f));
                    int index = 0;
                    for (; index < list.Count; index++)
                    {
                        ray.origin = list[index];
                        // Stops at the first probe that misses or hits something not tagged Plan;
                        // index reaches Count only if all five land on the plane.
                        if (!Physics.Raycast(ray, out hit) || !hit.transform.CompareTag("Plan")) break;
                    }
                    if (index == list.Count) posArr.Add(pos);
                    list.Clear();
                }
            }
        }
        InitProp();
    }
    /// <summary>
    /// ³õÊ¼»¯µÀ¾ß/¿ÉÈÓÖÁËû×öÍê²¹³äÁ½ÏîÌØÊâÍÚÆ¸µì´æÔÚ£¬²¢ÓÉ17²¹³äÎÒµÄ
    /// </summary>
    private void InitProp()
    {
        // Fixed props are placed once; random ones become PropTime timers for Update.
        for (int i = 0; i < propDatas.Count; i++)
        {
            if (propDatas[i].Type == "fix")
            {
                List<FixData> datas = propDatas[i].FixDatas;
                GameObject go = gameCtrl.GetProp(propDatas[i].ModelID);
                for (int j = 0; j < datas.Count; j++)
                {
                    Instantiate(go, datas[j].GetPos(), Quaternion.Euler(0, datas[j].angle, 0), transform).AddComponent<PropControl>();
                }
            }
            else if (propDatas[i].Type == "rand")
            {
                PropTime propTime = new PropTime(propDatas[i]);
                propTimes.Add(propTime);
            }
        }
    }
    /// <summary>
    /// Éú³ÉÒ»ÅÌ×©¿é
    /// </summary>
    /// <param name="colorIds"></param>
    public void CreateBricks(List<int> colorIds)
    {
        for (int i = 0; i < colorIds.Count; i++)
        {
            PlayerAdvent(colorIds[i]);
        }
    }
    /// <summary>
    /// Returns how many bricks were placed, which can be fewer than platNum if positions run out,
    /// e.g. 6 when only 6 spots are free.
    /// </summary>
    public int CreateBricks(int colorId)
    {
        int i = 0;
        for (; i < platNum; i++)
        {
            if (posArr.Count <= 0) break;
            CreateBrick(colorId);
        }
        return i;
    }
    public void RandCreate(int colorId)
    {
        if (myMatrix.IsCatapult == 0)
        {
            // Destroyed bricks only refund a colour that is still registered.
            if (colorIDs.ContainsKey(colorId)) colorIDs[colorId]++;
            // With no free spot the refund is kept, so a later call can spend it.
            if (posArr.Count <= 0) return;
            List<int> list = new List<int>();
            // Picks a random colour with quota left, which need not be the refunded one.
            foreach (int cid in colorIDs.Keys)
            {
                if (colorIDs[cid] > 0) list.Add(cid);
            }
            if (list.Count > 0)
            {
                int randIndex = Random.Range(0, list.Count);
                colorIDs[list[randIndex]]--;
                CreateBrick(list[randIndex]);
            }
        }
    }
    //Éú³É×©¿é(ÆÕÍ¨°æ)
    private void CreateBrick(int colorId)
    {
        int index = Random.Range(0, posArr.Count);
        GameObject go = Instantiate(brickPres, posArr[index], Quaternion.Euler(0, 0, 0), transform);
        posArr.RemoveAt(index);
        go.AddComponent<Brick>().InitBrick(colorId, this.gameObject.name);
    }
    /// <summary>
    /// ½Ó¿Ú£ºÌØ¹¦Æ·£¨·×è·Àû£©Éú³É+ÑÕÉ«×©¿éÌØ¹¦Æ·
    /// </summary>
    public void StartBuff(Vector3 pos, int colorId)
    {
        // Spawns five bricks at one point without using or consuming posArr.
        for (int i = 0; i < 5; i++)
        {
            GameObject go = Instantiate(brickPres, pos, Quaternion.Euler(0, 0, 0), transform);
            go.AddComponent<Brick>().InitBrick(colorId, this.gameObject.name);
        }
    }
    /// <summary>
    ///  Ïú»Ù×©¿é£¬´ÓÆú»¹µã»»³ÉÆ½Ãæ×ø±ê
    /// </summary>
    /// <param name="obj"></param>
    public void DestroyProp(GameObject obj)
    {
        for (int i = 0; i < propTimes.Count; i++)
        {
            // Only props tracked by a random timer are destroyed here; fixed props are ignored.
            if (propTimes[i].propObjs.IndexOf(obj) != -1)
            {
                propTimes[i].propObjs.Remove(obj);
                Destroy(obj);
            }
        }
    }
    /// <summary>
    /// Ìí¼Ó×©¿é£¬´ÓÆú»¹µãÒÆ¶¯ÖÁÕâÀ
    /// </summary>
    public void AddPosition(Vector3 pos)
    {
        posArr.Add(pos);
    }
    #region ÆÕÍ¨°æÃÜ±´×©×¡
    public void PlayerAdvent(int colorId)
    {
        if (myMatrix.IsCatapult == 0)
        {
            // The quota is what could not be placed, e.g. platNum 10 with 6 placed owes 4. Add
            // throws if the colour is already registered.
            int count = CreateBricks(colorId);
            colorIDs.Add(colorId, platNum - count);
            if (!isRand) isRand = true;
        }
    }
    public void PlayerLeave(int colorId)
    {
        if (colorIDs.ContainsKey(colorId))
        {
            colorIDs.Remove(colorId);
            // Unity defers Destroy to the end of the frame, so childCount and the indices stay
            // stable during this loop.
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).CompareTag("Brick") && transform.GetChild(i).gameObject.GetComponent<Brick>().colorID == colorId)
                {
                    AddPosition(transform.GetChild(i).position);
                    Destroy(transform.GetChild(i).gameObject);
                }
            }
            // Prop timers stop when no colour remains.
            if (colorIDs.Count == 0) isRand = false;
        }
    }
    public void PlayerCrash(int curColor, int collisionId)
    {
        // A crash with gray or an unregistered colour is handled as the current colour leaving.
        if (collisionId == 0 || !colorIDs.ContainsKey(collisionId)) { PlayerLeave(curColor); return; }
        colorIDs.Remove(curColor);
        int count = 0;
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            if (transform.GetChild(i).CompareTag("Brick"))
            {
                Brick brick = transform.GetChild(i).gameObject.GetComponent<Brick>();
                if (brick.colorID == curColor)
                {
                    brick.ChangeOwner(collisionId);
                    count++;
                }
            }
        }
        // The winner's quota grows by platNum minus the bricks it took over, e.g. 7 recoloured
        // adds 3.
        colorIDs[collisionId] += platNum - count;
    }
    #endregion
    #region ¼ì²âÕýÔÚÔËÐÐµÄ»ðÏ·Â·¾¶£¬²¢Ã¤ÌÓ·¶Î§
    public Vector3 GetNearBrick(int colorId, Vector3 humanPos)
    {
        Vector3 tarPos = humanPos;
        if (myMatrix.IsCatapult == 0)
        {
            // Starts at a random child and wraps around once, so players of the same color don't
            // all head for the same brick; if none match, or the platform holds nothing, the
            // player's own position is returned.
            int firstIndex = UnityEngine.Random.Range(0, transform.childCount);
            int index = firstIndex;
            bool loopOne = false;
            while (transform.childCount > 0)
            {
                // Exits only after a full wrap back to the random start.
                if ((index == firstIndex) && loopOne) break;
                if (transform.GetChild(index).CompareTag("Brick"))
                {
                    GameObject obj = transform.GetChild(index).gameObject;
                    if (obj.GetComponent<Brick>().colorID == colorId)
                    {
                        tarPos = obj.transform.position;
                        break;
                    }
                }
                index++;
                if (index >= transform.childCount) { index = 0; loopOne = true; }
            }
        }
        else
        {
            tarPos = this.transform.position;
        }
        return tarPos;
    }
    public Vector3 GetNearBridge(int colorId, Vector3 humanPos)
    {
        // Accessing .material makes an instance whose name gains " (Instance)", so stair materials
        // are compared by that name.
        string colorName = FindObjectOfType<GameControl>().GetManColor(colorId).name + " (Instance)";
        float dis = 0f;
        Vector3 bPos = humanPos;
        int num = 0;
        bool isOpen = false;
        Transform bridge = transform.parent.Find("bridge");
        for (int i = 0; i < bridge.childCount; i++)
        {
            Transform point = bridge.GetChild(i);
            Transform stairs = point.Find("stair");
            int n = 0;
            bool isBuilt = false;
            // Counts our colour only among the leading visible stairs; isBuilt is set if the first
            // stair is visible.
            for (int j = 0; j < stairs.childCount; j++)
            {
                MeshRenderer mr = stairs.GetChild(j).gameObject.GetComponent<MeshRenderer>();
                if (!mr.enabled) break;
                if (mr.material.name == colorName) n++;
                isBuilt = true;
            }
            // Prefers the bridge with the most stairs of our colour.
            if (n > num)
            {
                num = n;
                bPos = point.position;
            }
            else if (num == 0)
            {
                if (isOpen == isBuilt)
                {
                    float odis = Mathf.Abs((humanPos - point.position).sqrMagnitude);
                    if (odis < dis || dis == 0)
                    {
                        dis = odis;
                        bPos = point.position;
                    }
                }
                else if (isOpen == true)
                {
                    float odis = Mathf.Abs((humanPos - point.position).sqrMagnitude);
                    isOpen = isBuilt;
                    dis = odis;
                    bPos = point.position;
                }
                else if (dis == 0)
                {
                    float odis = Mathf.Abs((humanPos - point.position).sqrMagnitude);
                    isOpen = isBuilt;
                    dis = odis;
                    bPos = point.position;
                }
            }
        }
        // The result is put at platform height and shifted 0.5 toward -z.
        bPos.y = this.transform.position.y;
        bPos.z -= 0.5f;//½¨ÊÔÃ¤Ìù·¶Î§£¬Ê¹ÓÃ¶¨ÖµÎÊÌâºÜ²»ºÏÀí
        return bPos;
    }
    #endregion
    #region »ðÏ·Â·¾¶
    public Vector3 GetNextCatapult(int index)
    {
        Vector3 pos = Vector3.zero;
        // Returns Vector3.zero on a non-catapult platform or when index passes the path's end.
        if (myMatrix.IsCatapult == 1 && index < myMatrix.CatapultPath.Count) pos = myMatrix.CatapultPath[index];
        return pos;
    }
    #endregion
    /// <summary>
    /// »ñÈ¡ÂäÔÚÆÌ¿éÉÏµÄÆ½Ãæ×ø±ê
    /// </summary>
    /// <param name="propScope"></param>
    /// <returns></returns>
    private Vector3 GetPropPos(PropScope propScope)
    {
        Vector3 pos = new Vector3(0, this.transform.position.y + 4, 0);
        Ray ray = new Ray(Vector3.zero, Vector3.down);
        RaycastHit hit;
        for (int i = 0; i < 5; i++)
        {
            float x = UnityEngine.Random.Range(propScope.xMin, propScope.xMax);
            float z = UnityEngine.Random.Range(propScope.zMin, propScope.zMax);
            ray.origin = new Vector3(x, pos.y, z);
            if (Physics.Raycast(ray, out hit) && hit.transform.CompareTag("Plan"))
            {
                pos = ray.origin;
                break;
            }
        }
        return pos;
    }
}
/// <summary>
/// Runtime state for one random prop: remain counts seconds to the next spawn, and propObjs holds
/// live instances for the limit check and DestroyProp.
/// </summary>
class PropTime
{
    public int modelID;
    public int randTime;
    public int randLimit;
    public int remain;
    public PropScope randScope;
    public List<GameObject> propObjs;

    public PropTime(Prop prop)
    {
        modelID = prop.ModelID;
        randTime = prop.RandTime;
        randLimit = prop.RandLimit;
        randScope = prop.RandScope;
        remain = randTime;
        propObjs = new List<GameObject>();
    }
}
