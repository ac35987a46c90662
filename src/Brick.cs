/*
 * Drives one brick through its life. InitBrick caches the parts it needs and freezes the body.
 * PickBrick then makes Update swing it along an arc into a stack slot in its parent's local space.
 * ThrowBrick and OverThrow give it gravity and a random impulse, and Update destroys it once it
 * drops below planY. DestroySelf asks the BrickPlan object found by planName to respawn a brick of
 * initID, unless isOver is set. WinEffects chains a delay, a second launch and a particle burst.
 * InitBrick must run before any other method, because every other method uses the references it
 * caches.
 */
using System.Collections.Generic;
using UnityEngine;
public class Brick : MonoBehaviour
{
    private GameControl gameCtrl;
    private Rigidbody brickRb;
    private GameObject tuowei;   //×·×ÙÌØÐ§ÓÃÓÚ³éÏóÄ¿µÄ
    /// <summary>
    /// Object name passed to GameObject.Find in DestroySelf to reach the spawning BrickPlan.
    /// </summary>
    private string planName = "";
    /// <summary>
    /// World height a flying brick must drop below before Update destroys it; WinEffects also uses
    /// it as the reference height for the burst.
    /// </summary>
    private float planY;
    /// <summary>
    /// When true, DestroySelf only destroys the brick and skips the respawn request.
    /// </summary>
    private bool isOver;

    private bool isPick;
    private bool isDelay;
    private float delayTime;
    /// <summary>
    /// ²ÊÉ«×©¿éºóÃæµÄ·îÃë2019.09.07
    /// </summary>
    private List<GameObject> brokens = new List<GameObject>();
    private bool isBroken;
    private bool isBrokenEnd;
    private float brokenEndTime = 1;
    /// <summary>
    /// initID is the owner colour handed back for respawn, while colorID is what is drawn and can
    /// become 0 after a throw.
    /// </summary>
    public int initID;//³õÊ¼ÑÕÉ«£¬Ê¹ÓÃÂäµØÑÕÉ«ÐèÒª±£ÁôÕâ¸ö£¬²»È»¾Í²»Í»³öÅäÉ«ÏµÍ³ÁË
    public int colorID;//ÎïÌåµ±Ç°ÑÕÉ«






    /// <summary>
    /// Stack slot in the parent's local space, set by PickBrick.
    /// </summary>
    private Vector3 tarPos = Vector3.zero;
    /// <summary>
    /// Pivot of the pick-up arc, also in local space.
    /// </summary>
    private Vector3 centreP = Vector3.zero;
    public bool isFly = false;//ÊÇ·ñ´¦ÓÚ·ÉÐÐ×´Ì¬

    // Start is called before the first frame update
    void Start()
    {
    }
    /// <summary>
    /// Ê¹ÓÃ³õÊ¼»¯×©¿é£¬Ôø¾­µÄAwake()ºÍStart();
    /// </summary>
    public void InitBrick(int colorId, string plan)
    {
        planName = plan;
        initID = colorId;
        tuowei = transform.Find("tuowei").gameObject;
        gameCtrl = FindObjectOfType<GameControl>();
        // The list order must match the colour IDs, since brokens[colorID] is used later; an ID
        // outside 0..8 would fail that lookup.
        string[] cNams = { "gray", "red", "yellow", "blue", "green", "cyan", "orange", "pink", "purple" };
        for (int i = 0; i < cNams.Length; i++)
        {
            brokens.Add(transform.Find(cNams[i]).gameObject);
        }
        // SetBrickColor needs gameCtrl and tuowei, so both are found first.
        SetBrickColor(colorId);
        brickRb = gameObject.GetComponent<Rigidbody>();
        brickRb.useGravity = false;
        // Spawned bricks hang fixed in place until something throws them.
        brickRb.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
    }
    /// <summary>
    /// ¸ÄÑÕÉ«
    /// </summary>
    public void ChangeOwner(int colorId)
    {
        initID = colorId;
        SetBrickColor(colorId);
    }
    /// <summary>
    ///  ÉèÖÃÑÕÉ«
    /// </summary>
    /// <param name="colorId"></param>
    private void SetBrickColor(int colorId)
    {
        colorID = colorId;
        // Only the first child's renderer is recoloured; the trail uses the same material.
        transform.GetChild(0).GetComponent<MeshRenderer>().material = gameCtrl.GetColorMat(colorID);
        tuowei.GetComponent<TrailRenderer>().material = gameCtrl.GetColorMat(colorID);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Plan"))
        {
            brickRb.useGravity = false;
            brickRb.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
            // Once a brick lands it becomes a trigger, so later contacts no longer push it around.
            gameObject.GetComponent<BoxCollider>().isTrigger = true;
            isFly = false;
        }
        else if (collision.gameObject.CompareTag("Stair"))
        {
            // Only a visible stair stops the brick; a hidden stair still turns it into a trigger,
            // so it falls through until the planY check in Update removes it.
            if (collision.gameObject.GetComponent<MeshRenderer>().enabled)
            {
                brickRb.useGravity = false;
                brickRb.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
                isFly = false;
            }
            gameObject.GetComponent<BoxCollider>().isTrigger = true;
        }
        else if (collision.gameObject.CompareTag("Untagged"))
        {
            //·¢ÉúÓë³áÃ¢¡¢RPG¡¢°´Å¥¡¢¹ìµÀÅö×²£¬Ôòµ¯»Ø×©¿é¼Ü
            DestroySelf();
        }
    }
    /// <summary>
    /// ×©×¡×©¿é
    /// </summary>
    public void PickBrick(int colorId, int count)
    {
        BoxCollider nCollider = gameObject.GetComponent<BoxCollider>();
        // The collider is off while the brick rides in a stack.
        nCollider.enabled = false;
        transform.localRotation = Quaternion.Euler(0, 0, 0);
        // Slot height grows with the count, e.g. count 3 with collider height 0.2 gives y = 0.4;
        // count 1 gives 0.
        tarPos = new Vector3(0, (count - 1) * nCollider.size.y, 0);
        // Only gray bricks take the picker's colour.
        if (colorID == 0) { SetBrickColor(colorId); }
        //¼ÆËã×©¿éµ¯³öµ½Ä¿±ê´¦µÄÇúÏßÔ²Ðµã
        Vector3 v = tarPos - transform.localPosition;
        Vector3 v2 = new Vector3(0, -0.7f, 0.25f) - transform.localPosition;
        Vector3 root = Vector3.Cross(v, v2).normalized;
        centreP = Quaternion.AngleAxis(30, root) * v * 2 / 1.732f + transform.localPosition;
        if (transform.localPosition.x > 0) //Ô²ÐÄÔÚÇò×Ó×óÓÒ
        {
            centreP = Quaternion.AngleAxis(60, v) * centreP;
        }
        else
        {
            centreP = Quaternion.AngleAxis(-60, v) * centreP;
        }
        tuowei.SetActive(true);
        // From here Update moves the brick every frame.
        isPick = true;
    }
    /// <summary>
    /// ÕýÅ×Ñ×
    /// </summary>
    public void ThrowBrick(float plany)
    {
        if (isPick) { isPick = false; tuowei.SetActive(false); }
        isOver = false;
        // A thrown brick turns gray, but initID keeps the owner for respawning.
        SetBrickColor(0);
        float randX = UnityEngine.Random.Range(-2.5f, 2.5f);
        float randZ = UnityEngine.Random.Range(-2.5f, 2.5f);
        // This pushes each horizontal component away from zero, so it lands in [-3, -0.5) or [0.5,
        // 3]. For example, 1.2 becomes 1.7 and -0.3 becomes -0.8.
        if (randX >= 0) { randX += 0.5f; } else { randX -= 0.5f; }
        if (randZ >= 0) { randZ += 0.5f; } else { randZ -= 0.5f; }
        brickRb.useGravity = true;
        // Only spinning about Y is allowed in flight.
        brickRb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        brickRb.AddForce(new Vector3(randX, 1, randZ), ForceMode.Impulse);
        planY = plany - 0.15f;
        isFly = true;
        BoxCollider bc = gameObject.GetComponent<BoxCollider>();
        bc.enabled = true;
        // A solid collider is needed again so OnCollisionEnter can fire on landing.
        bc.isTrigger = false;
    }
    /// <summary>
    /// ×¼±¸±»»Ô¦£¬·ÉÁË3Ãë
    /// </summary>
    public void OverThrow(float plany)
    {
        if (isPick) { isPick = false; tuowei.SetActive(false); }
        isOver = true;
        float randX = UnityEngine.Random.Range(-2.5f, 2.5f);
        float randZ = UnityEngine.Random.Range(-2.5f, 2.5f);
        if (randX >= 0) { randX += 0.5f; } else { randX -= 0.5f; }
        if (randZ >= 0) { randZ += 0.5f; } else { randZ -= 0.5f; }
        brickRb.useGravity = true;
        brickRb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        brickRb.AddForce(new Vector3(randX, 1, randZ), ForceMode.Impulse);
        planY = plany;
        isFly = true;
    }
    //OverThrow¼¼ÄÜ2ºÅ
    private void OverThrow2()
    {
        if (isPick) { isPick = false; tuowei.SetActive(false); }
        isOver = true;
        float randX = UnityEngine.Random.Range(-2f, 2f);
        brickRb.useGravity = true;
        brickRb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        brickRb.AddForce(new Vector3(randX, 4, -2), ForceMode.Impulse);
        isFly = true;
    }
    /// <summary>
    /// Ê¤Àû³¡¾°
    /// </summary>
    /// <param name="plany"></param>
    /// <param name="index"></param>
    public void WinEffects(float plany, int index)
    {
        // Drops the floor by 1 to 4 units below the given height.
        planY = plany - UnityEngine.Random.Range(1f, 4f);
        // Staggers launches by index, e.g. index 3 waits 0.24 s.
        delayTime = 0.08f * index;
        isDelay = true;
        // The burst fires when y < planY + 2, which is between plany - 2 and plany + 1, always
        // before the planY destroy check.
        isBroken = true;
    }
    public void DestroySelf()
    {
        if (isOver)
        {
            Destroy(gameObject);
            return;
        }
        // The platform receives initID, not the current colour.
        GameObject.Find(planName).GetComponent<BrickPlan>().RandCreate(initID);
        Destroy(gameObject);
    }
    private void Update()
    {
        if (isFly && transform.position.y < planY)
        {
            DestroySelf();
        }
        if (isPick)
        {
            Vector3 d1 = transform.localPosition - centreP;
            Vector3 d2 = tarPos - centreP;
            // Slerps the offset from the centre by a fraction of deltaTime*10 per frame (about
            // 0.17 at 60 fps), giving an easing curve around centreP.
            Vector3 d = Vector3.Slerp(d1, d2, Time.deltaTime * 10);
            transform.localPosition = d + centreP;
            // Snaps into the slot once within 0.05 units and hides the trail.
            if (Vector3.Distance(transform.localPosition, tarPos) <= 0.05)
            {
                isPick = false;
                transform.localPosition = tarPos;
                tuowei.SetActive(false);
            }
        }
        if (isDelay)
        {
            delayTime -= Time.deltaTime;
            if (delayTime <= 0)
            {
                isDelay = false;
                OverThrow2();
            }
        }
        if (isBroken && transform.position.y < (planY + 2))
        {
            isBroken = false;
            transform.Find("brick").gameObject.SetActive(false);
            brickRb.useGravity = false;
            // After freezing, the brick never reaches planY, so the timer below is what ends it.
            brickRb.constraints = RigidbodyConstraints.FreezeAll;
            brokens[colorID].SetActive(true);
            brokens[colorID].GetComponent<ParticleSystem>().Play();
            isBrokenEnd = true;
        }
        if (isBrokenEnd)
        {
            // brokenEndTime starts at 1, so particles play for one second. isOver was set by
            // OverThrow2, so no respawn follows.
            brokenEndTime -= Time.deltaTime;
            if (brokenEndTime < 0)
            {
                isBrokenEnd = false;
                DestroySelf();
            }
        }
    }
}
