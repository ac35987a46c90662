/*
 * Drives one stick figure through a race over stacked brick levels: the touch-controlled player,
 * or a bot through Steer. The figure collects bricks of its colour into a backpack child, spends
 * them to colour bridge stairs, and loses them when knocked back by a figure with more bricks, by
 * a prop's blast or by a banana slip. Update runs one movement state per frame, chosen by flags
 * that the trigger and collision handlers set. Walk and GetForwardDir turn an input angle into
 * movement clipped against walls and uncoloured stairs. InitHuman must run first; brickPlan and
 * planNum advance as the figure leaves a bridge or ends a catapult chain.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerControl : MonoBehaviour,HumanComponent
{
    GameControl gameCtrl;
    /// <summary>
    /// The level the figure is currently on. Dropped bricks are parented to it, and it is replaced
    /// by a name lookup when the figure moves up a level.
    /// </summary>
    protected BrickPlan brickPlan;
    float speed=4f;
    /// <summary>
    /// Level counter that starts at 1. Reaching 4 ends the race for this figure through
    /// GameControl.GameOver.
    /// </summary>
    protected int planNum = 1;
    /// <summary>
    /// Falling below this y while not on a bridge ends the figure. It is reset to 2 below the
    /// figure each time the figure reaches a new level.
    /// </summary>
    protected float dieHeight=-2f;
    GameObject nameObj;
    protected Animator anim;
    Rigidbody playRb;
    protected GameObject backpack;
    /// <summary>
    /// Screen point the current drag is measured from. Zero means no drag is under way.
    /// </summary>
    Vector2 startPos = Vector2.zero;
    CapsuleCollider playCC;
    AudioSource playSound;
    bool isPlan;
    public bool isOver;
    public int colorID;
    public bool isBanana;
    public bool isNotZ;
    /// <summary>
    /// Yaw of the stair or door that blocks forward motion while isNotZ is set.
    /// </summary>
    float bridgeAngle;
    /// <summary>
    /// Colour ID of the figure that last knocked this one down. It is kept for recordTime (3 s)
    /// after landing and then cleared to 0.
    /// </summary>
    protected int recordID;
    bool isRecord;
    float recordTime=3f;
    bool isDoorDown;
    bool isDoorUp;
    public bool isOnBridge;
    protected bool isFly;
    float flyTime;
    bool isCatapult;
    /// <summary>
    /// Launch velocity from the last catapult hit. Update applies it once, while isDapFirst is set.
    /// </summary>
    Vector3 dapSpeed = Vector3.zero;
    bool isDapFirst;
    /// <summary>
    /// Index of the next catapult on the current level. It is reset when the chain ends.
    /// </summary>
    int catapultIndex;
    protected bool isSlide;
    bool isShortUp;
    /// <summary>
    /// Backpack size to keep while slipping: half of what was carried when the slip began.
    /// </summary>
    int brickCount;
    /// <summary>
    /// World-space push from a LongUp trigger while the figure is inside it, 2.5 units per second
    /// along the trigger's yaw; zero otherwise.
    /// </summary>
    protected Vector3 longVelocity = Vector3.zero;
    /// <summary>
    /// Offset from the figure to the first contact point of the last border hit, used to slide
    /// along the wall.
    /// </summary>
    Vector3 wallPos = Vector3.zero;
    public bool isCollisionWall;
    void Start()
    {
        
    }
    /// <summary>
    /// Caches the components and the first level, then gives the mesh named characterList[mrIndex]
    /// the material for colorId. Update uses gameCtrl, anim and backpack without checks, so this
    /// must run before it, and mrIndex must index into the list.
    /// </summary>
    public virtual void InitHuman(int colorId,int mrIndex,GameObject nameobj,string playerName)
    {
        gameCtrl = FindObjectOfType<GameControl>();
        brickPlan = GameObject.Find("brickPlan_1_1").GetComponent<BrickPlan>();
        Transform modelObj = this.transform.Find("model").GetChild(0);
        anim = modelObj.GetComponent<Animator>();
        backpack = this.transform.Find("backpack").gameObject;
        playRb = this.GetComponent<Rigidbody>();
        playCC = this.GetComponent<CapsuleCollider>();
        playSound = this.GetComponent<AudioSource>();
        // All rotation is frozen so collisions never tip the figure; facing is set directly
        // through eulerAngles.
        playRb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY;
        this.colorID = colorId;
        string[] characterList = {"Stickman","Stickman_Military","Stickman_Military_2","Stickman_Military_3","Stickman_Military_4",
                                    "Stickman_Military_4","Stickman_Military_5","Stickman_New_Year","Stickman_Worker","Firefighter",
                                    "Stickman_Bathrobe","Stickman_Boss","Stickman_Captain","Stickman_Сashier","Stickman_Mexico",
                                    "Stickman_Military","Stickman_Military_2","Stickman_Military_3","Stickman_Military_5","Stickman_Sailor",
                                    "Stickman_suit","Stickman_Viking","Stickman_Woman_1","Stickman_Woman_6",
                                    "DJ","Doctor","Pilferer","Policeman_Stickman","Stickman_Alien",
                                    "Stickman_Armor","Stickman_Cyborg","Stickman_Ninja","Stickman_Pirate","Stickman_Zombie",
                                    "Stickman_Woman_2","Stickman_Woman_3","Stickman_Woman_4","Stickman_Woman_5"};
        string character = characterList[mrIndex];
        modelObj.Find(character).GetComponent<SkinnedMeshRenderer>().material=gameCtrl.GetManColor(colorID);
        // Speed on level ground. Bridges lower it to 3.5 and borders to 3, and the matching exits
        // restore 4.5.
        speed=4.5f;
        // Only the player takes the camera and the AudioListener.
        if(this.CompareTag("Player"))
        {
            FindObjectOfType<CameraControl>().SetPlayer(this.gameObject);
            this.gameObject.AddComponent<AudioListener>();
        }
    }
    /// <summary>
    /// Only one movement state runs per frame, in the order catapult, banana, short push, flight,
    /// then normal control. isOver and isSlide skip everything, including the fall check.
    /// </summary>
    protected virtual void Update()
    {
        if(isOver||isSlide)
        {return;}
        // The fall check ends the figure only once, because isOver stops every later Update. It is
        // skipped while the figure is on a bridge.
        if(dieHeight>this.transform.position.y&&!isOnBridge)
        {
            isOver=true;
            gameCtrl.PlayerOver();

        }
        if(isCatapult)
        {
            // The catapult velocity is set on the first frame after the hit only; after that,
            // physics carries the arc until the figure lands on a Plan.
            if(isDapFirst)
            {
                isDapFirst=false;
                playRb.velocity=dapSpeed;
            }
        }
        else if(isBanana)
        {

            // One brick per frame is thrown out while slipping, until only brickCount remain. For
            // example, carrying 7 gives brickCount 3, so on four frames the top brick is dropped
            // onto the level.
            if(backpack.transform.childCount>brickCount)
            {
                GameObject brick = backpack.transform.GetChild(backpack.transform.childCount-1).gameObject;
                brick.transform.SetParent(brickPlan.transform);
                brick.GetComponent<Brick>().ThrowBrick(brickPlan.transform.position.y);

            }
            // The slip starts at 10 units/s and ends once speed drops below 7 (squared, 49). The
            // figure is then stopped and the banana it carries is destroyed.
            if(playRb.velocity.sqrMagnitude<49f)
            {
                playRb.velocity=Vector3.zero;
                for(int i=0;i<this.transform.childCount;i++)
                {
                    if(this.transform.GetChild(i).CompareTag("Banana"))
                    {
                        this.transform.GetChild(i).gameObject.GetComponent<PropControl>().DestroySelf();
                    }
                }
                anim.SetBool("isSlip",false);
                isBanana=false;
                
            }

        }
        else if(isShortUp)
        {
            // The short push starts at 8 units/s and ends, with the figure stopped, once speed
            // drops below 1.
            if(playRb.velocity.sqrMagnitude<1)
            {
                playRb.velocity=Vector3.zero;
                isShortUp=false;

            }

        }
        else if(isFly)
        {
            // Flight lasts 1 s from the hit. recordTime then starts, so the attacker stays
            // recorded for 3 s more. A capsule shrunk to 0.5 on landing is restored to full
            // height.
            flyTime-=Time.deltaTime;
            if(flyTime<=0)
            {
                anim.SetBool("isIdleFly",false);
                isFly=false;
                recordTime=3f;
                isRecord=true;
                if(playCC.height==0.5f)
                {
                    playCC.height=1.6f;
                }

            }
            // Extra downward acceleration of 3 on top of gravity shortens the knock-back arc; as a
            // velocity change for this frame's time, so it does not grow with the frame rate.
            playRb.AddForce(Vector3.down*3*Time.deltaTime,ForceMode.VelocityChange);
        }
        else
        {
                // Once the 3 s window runs out, the figure no longer counts as knocked down by
                // anyone.
                if(isRecord)
            {
                recordTime-=Time.deltaTime;
                if(recordTime<=0)
                {
                    isRecord=false;
                    recordID=0;
                }
            }

            // A bot steers itself instead of following the finger.
            if(!this.CompareTag("Player"))
            {
                Steer();
            }
            else if(Pointer.current.press.ReadValue()>0)
            {
                Vector2 tagPos = Pointer.current.position.ReadValue();
                // The first pressed frame only records the drag origin. Movement starts on a later
                // frame, once the pointer has moved.
                if(startPos==Vector2.zero)
                {
                    startPos=tagPos;
                }
                else if(startPos!=tagPos)
                {
                    //direction
                    float speedTime = 1f;
                    Vector2 posOffset = tagPos - startPos;
                    // A drag longer than 150 pixels pulls the origin along so it stays 150 behind
                    // the finger, and speed stays at full.
                    if(posOffset.sqrMagnitude>22500f)//150*150f
                    {
                        startPos = Pointer.current.position.ReadValue()-posOffset.normalized*150f;
                    }
                    else
                    {
                        // Shorter drags scale speed. A 60-pixel drag gives 60/150 + 0.2 = 0.6, and
                        // any drag of 120 or more reaches the cap of 1.
                        speedTime = posOffset.magnitude/150f+0.2f;
                        speedTime = speedTime>1f?1f:speedTime;
                    }
                    // Vector2.Angle is unsigned (0–180), so a leftward drag is negated. This gives
                    // a signed yaw in which screen up is world +Z; a drag of (50, 50) gives 45.
                    float angle = Vector2.Angle(Vector2.up,posOffset);
                    if(posOffset.x<0)
                    {
                        angle = -angle;

                    }
                    Walk(angle,speedTime);
                
                }
            }
            else
            {
                startPos = Vector2.zero;
                anim.SetBool("isRun",false);

                // After release on a conveyor, the figure still drifts with it. The world push is
                // rotated by the negative yaw because Translate moves in local space.
                if(longVelocity!=Vector3.zero)
                {
                    Vector3 rightVelocity = Quaternion.AngleAxis(-this.transform.eulerAngles.y,Vector3.up)*longVelocity;
                    this.transform.Translate(Time.deltaTime*rightVelocity);
                }
            }
            if(isOnBridge)
            {
                // The same extra downward push applies while on a bridge, but only during normal
                // control.
                playRb.AddForce(Vector3.down*3*Time.deltaTime,ForceMode.VelocityChange);
            }
        }
    }
    /// <summary>
    /// Where a figure that is not the player moves itself each frame; AIControl fills it in.
    /// </summary>
    protected virtual void Steer()
    {
    }
    /// <summary>
    /// Turns the figure to angle (from world +Z) and moves it this frame at speedTime of its speed,
    /// plus the conveyor's push.
    /// </summary>
    protected void Walk(float angle,float speedTime)
    {
        Vector3 tagPosEuler = GetForwardDir(angle);
        this.transform.eulerAngles = new Vector3(0,angle,0);

        // Translate works in local space, so the world conveyor push is rotated back by the yaw
        // just assigned. This must come after the eulerAngles assignment.
        Vector3 rightVelocity = Quaternion.AngleAxis(-this.transform.eulerAngles.y,Vector3.up)*longVelocity;
        
        // tagPosEuler is already a local direction: forward, or the clipped sideways vector from
        // GetForwardDir.
        this.transform.Translate(Time.deltaTime*(speed*speedTime*tagPosEuler+rightVelocity));
        anim.SetBool("isRun",true);
    }
    
    /// <summary>
    /// Each branch is chosen by the other collider's tag and sets the state flags that Update and
    /// GetForwardDir read.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        
        
        if(other.CompareTag("Brick"))
        {
            Brick brickCs = other.gameObject.GetComponent<Brick>();
            // Only bricks of this figure's colour or of neutral colour 0 are picked up. Coloured
            // bricks report their position to the level first, and the new backpack count (1 for
            // the first brick) is passed as the brick's stack index.
            if(brickCs.colorID==colorID||brickCs.colorID==0)
            {
                if(brickCs.colorID!=0)
                {
                    brickPlan.AddPosition(other.gameObject.transform.position);
                }
                other.gameObject.transform.SetParent(backpack.transform);
                brickCs.PickBrick(colorID,backpack.transform.childCount);
            }
        }
        else if(other.CompareTag("DoorUp_1")||other.CompareTag("DoorUp_2")||other.CompareTag("DoorUp_3"))
        {
            // Touching a top door without being on the bridge blocks walking into it, except that
            // a short push is simply stopped there.
            isDoorUp=true;
            if(!isOnBridge)
            {
                if(isShortUp)
                {
                    playRb.velocity=Vector3.zero;
                }
                else
                {
                    bridgeAngle = other.gameObject.transform.eulerAngles.y;
                    isNotZ=true;
                }
            }
            
        }
        else if(other.CompareTag("DoorDown"))
        {
            // Entering the lower door puts the figure on the bridge and slows it to 3.5.
            isOnBridge=true;
            isDoorDown=true;
            speed=3.5f;
        }
        else if(other.CompareTag("ShortUp"))
        {
            // Flight is cancelled and the capsule restored before the figure is launched at 8
            // units/s along the pad's yaw.
            if(isFly)
            {
                isFly=false;
                anim.SetBool("isIdleFly",false);
                playCC.height = 1.6f;
            }
            anim.SetBool("isRun",false);
            Vector3 dir = Quaternion.AngleAxis(other.transform.eulerAngles.y,Vector3.up)*Vector3.forward;
            playRb.velocity = dir*8f;
            isShortUp = true;
            
        }
        else if(other.CompareTag("LongUp"))
        {
            if(isFly)
            {
                isFly=false;
                anim.SetBool("isIdleFly",false);
                playCC.height = 1.6f;
            }
            // The conveyor push stays set until OnTriggerExit clears it.
            longVelocity = Quaternion.AngleAxis(other.transform.eulerAngles.y,Vector3.up)*Vector3.forward*2.5f;
        }
        else if(other.CompareTag("BombRange"))
        {
            // Registers this figure with the prop so the prop's countdown can blow it back.
            other.transform.parent.gameObject.GetComponent<PropControl>().AddHuman(this.gameObject);
        }
        else if(other.gameObject.CompareTag("Banana")&&!isFly)
        {

            // The banana is disabled and parented to the figure, so it travels along and can be
            // destroyed when the slip ends. The figure slides forward at 10 units/s and will keep
            // half its bricks. Bananas are ignored while flying.
            other.gameObject.GetComponent<BoxCollider>().enabled = false;
            anim.SetBool("isRun",false);
            other.transform.SetParent(this.transform);
            other.transform.localPosition = Vector3.zero;
            other.transform.localEulerAngles = Vector3.zero;
            Vector3 dir = Quaternion.AngleAxis(this.transform.eulerAngles.y,Vector3.up)*Vector3.forward;
            playRb.velocity = dir*10f;
            brickCount = GetBackpackLength()/2;
            anim.SetBool("isSlip",true);
            isBanana=true;
        }
    }
    protected virtual void OnTriggerExit(Collider other)
    {
        
        // Leaving the lower door counts as stepping off the bridge only when heading more than 90°
        // from the door's yaw, or while touching a level.
        if(other.CompareTag("DoorDown"))
        {
            isDoorDown=false;
            float doorDir = GetDirOnBridge(other.transform.eulerAngles.y);
            if(doorDir<-90f||doorDir>90||isPlan)
            {
                isOnBridge=false;
                speed=4.5f;
            }

        }
        else if(other.CompareTag("DoorUp_1")||other.CompareTag("DoorUp_2")||other.CompareTag("DoorUp_3"))
        {
            // Leaving a top door while on the bridge, heading more than 90° from its yaw, moves
            // the figure up a level and clears any slide. The tag's suffix gives the row, so
            // planNum 2 with DoorUp_3 looks up brickPlan_2_3. At planNum 4 the race ends instead.
            isDoorUp=false;
            if(isOnBridge)
            {
                float doorDir = GetDirOnBridge(other.transform.eulerAngles.y);
                if(doorDir<-90f||doorDir>90)
                {
                    isSlide=false;
                    planNum++;
                    brickPlan.PlayerLeave(colorID);
                    if(planNum<4)
                    {
                        dieHeight = this.transform.position.y-2f;
                        int rowNum = int.Parse(other.gameObject.tag.Split('_')[1]);
                        brickPlan = GameObject.Find("brickPlan_"+planNum.ToString()+"_"+rowNum.ToString()).GetComponent<BrickPlan>();
                        brickPlan.PlayerAdvent(colorID);
                    }
                    else
                    {
                        gameCtrl.GameOver(this.transform.position,this.CompareTag("Player"));
                    }
                    
                    isOnBridge=false;
                    
                    speed=4.5f;
                    
                    
                }
            }
            
        }
        else if(other.CompareTag("DoorMid"))
        {
            
            
            // Leaving a middle door while heading within 90° of its yaw starts a slide. Update
            // stops, and the figure moves 1 unit/s along the door's yaw plus 1 down. This branch
            // advances planNum but does not replace brickPlan.
            float doorDir = GetDirOnBridge(other.transform.eulerAngles.y);
            if(doorDir>-90f&&doorDir<90)
            {
                
                isSlide=true;
                
                anim.SetBool("isRun",false);
                
                planNum++;
                brickPlan.PlayerLeave(colorID);
                
                playRb.velocity = Quaternion.AngleAxis(other.transform.eulerAngles.y,Vector3.up)*Vector3.forward+Vector3.down;
            }
            
        }
        else if(other.CompareTag("LongUp"))
        {
            longVelocity = Vector3.zero;
        }
        else if(other.CompareTag("BombRange"))
        {
            other.transform.parent.gameObject.GetComponent<PropControl>().RemoveHuman(this.gameObject);
        }
    }
    protected virtual void OnCollisionEnter(Collision collision)
    {
        
        
        // A stair is handled only when the figure faces within 90° of its yaw.
        if(collision.gameObject.CompareTag("Stair"))
        {
            
            
            float dirAngle = GetDirOnBridge(collision.gameObject.transform.eulerAngles.y);
            
            if(dirAngle>-90f&&dirAngle<90f)
            {
                MeshRenderer meshCmp = collision.gameObject.GetComponent<MeshRenderer>();
                Material colorMat = gameCtrl.GetManColor(colorID);
                // Unity names a renderer's material copy with the suffix " (Instance)", so this
                // comparison checks whether the stair already has this figure's colour; such a
                // stair is passed freely.
                if(meshCmp.material.name!=colorMat.name+" (Instance)")
                {
                    
                    
                    // Colouring a stair costs the top brick. With an empty backpack, the stair
                    // instead blocks forward walking through isNotZ.
                    if(backpack.transform.childCount>0)
                    {
                        meshCmp.enabled = true;
                        meshCmp.material = colorMat;
                        GameObject brick = backpack.transform.GetChild(backpack.transform.childCount-1).gameObject;
                        brick.GetComponent<Brick>().DestroySelf();
                    }
                    else
                    {
                        
                        bridgeAngle = collision.gameObject.transform.eulerAngles.y;
                        
                        isNotZ=true;
                    }
                }
            }

        }
        else if(collision.gameObject.CompareTag("NextStair"))
        {
            
            
            
            // The step collider is a child, so the parent stair's yaw and renderer decide. With no
            // bricks, a hidden stair or one coloured for another figure blocks forward walking;
            // with bricks, the figure may go on.
            float dirAngle = GetDirOnBridge(collision.gameObject.transform.parent.eulerAngles.y);
            if(dirAngle>-90f&&dirAngle<90f)
            {
                if(collision.gameObject.transform.parent.gameObject.GetComponent<MeshRenderer>().enabled)
                {
                    MeshRenderer meshCmp = collision.gameObject.transform.parent.gameObject.GetComponent<MeshRenderer>();
                    Material colorMat = gameCtrl.GetManColor(colorID);
                    if(meshCmp.material.name!=colorMat.name+" (Instance)"&&backpack.transform.childCount==0)
                    {
                        
                        
                        bridgeAngle = collision.gameObject.transform.parent.eulerAngles.y;
                        
                        isNotZ=true;
                    }  
                }
                else if(backpack.transform.childCount==0)
                {
                    bridgeAngle = collision.gameObject.transform.parent.eulerAngles.y;
                    isNotZ=true;
                }
            }
            
        }
        else if(collision.gameObject.CompareTag("Human")||collision.gameObject.CompareTag("Player"))
        {
            HumanComponent humanCs = collision.gameObject.GetComponent<HumanComponent>();

            // This figure is knocked away only when both figures are on foot and it carries fewer
            // bricks, or when the other is slipping. Both figures run this check, so with equal
            // counts and no slip neither one falls.
            if(IsHumanCollide()&&humanCs.IsHumanCollide()&&
                (backpack.transform.childCount<humanCs.GetBackpackLength()||humanCs.GetIsBanana()))
            {
                if(isShortUp)
                {
                    isShortUp=false;
                }
                // The other figure's colour is recorded. isRecord stays off until the flight ends,
                // so the record cannot expire in mid-air.
                recordID = humanCs.GetColorID();
                flyTime = 1f;
                isFly=true;
                isRecord = false;
                // The impulse is 9 times (up plus half the unit direction away from the other).
                // With the other one unit straight behind, that gives (0, 9, 4.5). Every carried
                // brick is then thrown onto the level, top first.
                Vector3 targetBack = Vector3.up+(this.transform.position-humanCs.GetMyTransform().position).normalized/2;
                playRb.AddForce(targetBack*9,ForceMode.Impulse);
                anim.SetBool("isRun",false);
                anim.SetBool("isIdleFly",true);
                float planY = brickPlan.transform.position.y;
                for(int i=backpack.transform.childCount-1;i>=0;i--)
                {
                    GameObject brick = backpack.transform.GetChild(i).gameObject;
                    brick.transform.SetParent(brickPlan.transform);
                    brick.GetComponent<Brick>().ThrowBrick(planY);
                }
                
                if(this.CompareTag("Player"))
                {
                    FindObjectOfType<CameraControl>().Shake();
                    gameCtrl.UseVibrate();
                }
                Vector3 effectPos = (this.transform.position+humanCs.GetMyTransform().position)/2;
                // The crash effect spawns halfway between the two figures and is parented to this
                // one.
                Instantiate(gameCtrl.GetCrashEffect(),effectPos,Quaternion.Euler(0,0,0),this.transform);
                if(gameCtrl.GetIsSoundEffect())
                {
                    playSound.Play();
                }

                
            }
        }
        
        else if(collision.gameObject.CompareTag("Plan"))
        {
            // isPlan marks contact with a level floor. Landing while flying shrinks the capsule to
            // 0.5 until the flight ends.
            isPlan=true;
            if(isFly)
            {
                playCC.height = 0.5f;
            }
            else if(isCatapult)
            {
                // During a catapult chain, a zero vector from GetNextCatapult means no catapult is
                // left. The figure then joins row 1 of the next level, or the race ends at planNum
                // 4.
                if(brickPlan.GetNextCatapult(catapultIndex)==Vector3.zero)
                {
                    planNum++;
                    if(planNum<4)
                    {
                        dieHeight = this.transform.position.y-2f;
                        brickPlan = GameObject.Find("brickPlan_"+planNum.ToString()+"_1").GetComponent<BrickPlan>();
                        brickPlan.PlayerAdvent(colorID);
                        isCatapult=false;
                        catapultIndex=0;
                    }
                    else
                    {
                        gameCtrl.GameOver(this.transform.position,this.CompareTag("Player"));
                    }
                }
            }
            else if(isOnBridge)
            {
                // Touching a level while on a bridge but inside neither door trigger means the
                // figure has left the bridge.
                if(!isDoorDown&&!isDoorUp)
                {
                    
                    isOnBridge=false;
                    speed=4.5f;
                }
            }
        }
        else if(collision.gameObject.CompareTag("Catapult"))
        {
            // Each catapult launches the figure toward the next one on the level. Flight is
            // cancelled, the record is cleared, and 1.1 times the arc velocity from GetDapSpeed is
            // stored for Update to apply.
            isCatapult=true;
            Vector3 nextCatapult = brickPlan.GetNextCatapult(catapultIndex);
            if(isFly)
            {
                isFly=false;
                anim.SetBool("isIdleFly",false);
                playCC.height = 1.6f;
            }
            isRecord=false;
            recordID = 0;
            anim.SetBool("isRun",false);
            dapSpeed = GetDapSpeed(nextCatapult)*1.1f;
            isDapFirst = true;
            catapultIndex++;
            
        }
        else if(collision.gameObject.CompareTag("Border"))
        {
            // Hitting a border slows the figure to 3 when off a bridge. It also stores the
            // direction to the contact so GetForwardDir can slide along the wall until
            // OnCollisionExit clears it.
            if(!isOnBridge)
            {
                speed = 3f;
            }
            ContactPoint contact = collision.contacts[0];
            wallPos = contact.point - this.transform.position;
            isCollisionWall = true;

        }
    }
    private void OnCollisionExit(Collision collision)
    {
        if(collision.gameObject.CompareTag("Border"))
        {
            speed = 4.5f;
            isCollisionWall = false;
        }
        else if(collision.gameObject.CompareTag("Plan"))
        {
            isPlan=false;
        }
    }

    /// <summary>
    /// Launch velocity reaching tagPos: the arc tops out 4.9 above the target at g = 9.8, so the
    /// fall from the top lasts one second (0.5·g·1²) and the climb sqrt(2·height/9.8). For a
    /// target 0.0 high 10 away: climb 1 s, total 2 s, horizontal 5, vertical 9.8.
    /// </summary>
    Vector3 GetDapSpeed(Vector3 tagPos)
    {
        Vector3 targetPos = tagPos - this.transform.position;
        float height = targetPos.y + 4.9f;
        targetPos.y = 0;
        float fallTime = Mathf.Sqrt(2*height/9.8f);
        float time = fallTime+1f;
        // Starting vertical speed is g times the climb time, so it reaches zero exactly at the top
        // of the arc.
        float yStart = 9.8f*fallTime;
        float xzSpeed = targetPos.magnitude/time;
        Vector3 speed = targetPos.normalized*xzSpeed;
        speed.y = yStart;
        return speed;
    }
    /// <summary>
    /// Returns the local move direction for a turn to angle. When heading within 90° of a blocking
    /// stair or wall, it returns sin·(cos, 0, sin) of the difference. In local axes this points
    /// along the blocker's sideways axis with length |sin|, so only the sideways part of the input
    /// remains: 30° gives (0.433, 0, 0.25), length 0.5, and straight at the blocker gives zero.
    /// </summary>
    Vector3 GetForwardDir(float angle)
    {
        Vector3 tagPosEuler = Vector3.forward;
        if(isNotZ)
        {
            
            float dirAngle = angle - bridgeAngle;
            // One wrap is enough here, because the input angle lies in ±180 and bridgeAngle in
            // 0–360, so the difference never drops below -540.
            if(dirAngle<=-180f)
            {
                dirAngle+=360f;
            }
            else if(dirAngle>180f)
            {
                dirAngle-=360;
            }
            
            if(dirAngle>=-90&&dirAngle<=90)
            {
                float xAngle = Mathf.Sin((dirAngle/180)*Mathf.PI);
                float zAngle = Mathf.Cos((dirAngle/180)*Mathf.PI);
                tagPosEuler = new Vector3(xAngle*zAngle,0,xAngle*xAngle);
            }
            else
            {
                // Turning more than 90° away from the stair lifts the block until a stair or door
                // sets isNotZ again.
                isNotZ = false;
            }
        }
        else if(isCollisionWall)
        {
            // wallAngle is the signed yaw toward the contact point, measured like the touch angle.
            // Unlike the stair block, the wall block is not cleared here.
            float wallAngle = Vector3.Angle(Vector3.forward,wallPos);
            if(wallPos.x<0)
            {
                wallAngle = -wallAngle;

            }
            float subAngle = angle - wallAngle;
            if(subAngle<=-180f)
            {
                subAngle+=360f;
            }
            else if(subAngle>180f)
            {
                subAngle-=360;
            }
            
            if(subAngle>=-90&&subAngle<=90)
            {
                float xAngle = Mathf.Sin((subAngle/180)*Mathf.PI);
                float zAngle = Mathf.Cos((subAngle/180)*Mathf.PI);
                tagPosEuler = new Vector3(xAngle*zAngle,0,xAngle*xAngle);
            }
        }
        return tagPosEuler;
    }
    /// <summary>
    /// Returns the signed difference between the figure's yaw and targetAngle, wrapped into (-180,
    /// 180]. Both are 0–360 euler values, so one wrap suffices. A heading of 350 against 10 gives
    /// 340, which wraps to -20, within 90° of the target.
    /// </summary>
    float GetDirOnBridge(float targetAngle)
    {
        float dirAngle = this.transform.eulerAngles.y - targetAngle;
        if(dirAngle<=-180f)
        {
            dirAngle+=360f;
        }
        else if(dirAngle>180f)
        {
            dirAngle-=360;
        }
        return dirAngle;
    }
    public int GetBackpackLength()
    {
        return backpack.transform.childCount;
    }
    /// <summary>
    /// True only on foot: not on a bridge, flying, catapulting or sliding. Both figures must pass
    /// for a knock-back.
    /// </summary>
    public bool IsHumanCollide()
    {
        return !isOnBridge&&!isFly&&!isCatapult&&!isSlide;
    }
    public int GetColorID()
    {
        return colorID;
    }
    public bool GetIsOver()
    {
        return isOver;
    }
    public void SetIsOver(bool isover)
    {
        isOver = isover;
    }
    public bool GetIsBanana()
    {
        return isBanana;
    }
    public Transform GetMyTransform()
    {
        return this.transform;
    }
    /// <summary>
    /// Ends control and freezes the body. Ranks 1–3 are placed at fixed offsets above plan_04,
    /// facing 180°, with the isDance or isHello animation, and their bricks go to the level for
    /// WinEffects. Ranks above 3 just stop where they are.
    /// </summary>
    public void GameOver(int rank)
    {
        isOver=true;
        if(isBanana)
        {
            anim.SetBool("isSlip",false);
            for(int i=0;i<this.transform.childCount;i++)
            {
                if(this.transform.GetChild(i).CompareTag("Banana"))
                {
                    this.transform.GetChild(i).gameObject.GetComponent<PropControl>().DestroySelf();
                }
            }
            
        }
        if(isFly)
        {
            anim.SetBool("isIdleFly",false);
        }
        playRb.constraints = RigidbodyConstraints.FreezeAll;
        anim.SetBool("isRun",false);
        if(rank<4)
        {
            Vector3 planPos = GameObject.Find("plan_04").transform.position;
            
            if(rank==1)
            {
                this.transform.position = planPos+new Vector3(0,4.17f,3);
                this.transform.eulerAngles = new Vector3(0,180f,0);
                anim.SetBool("isDance",true);
            }
            else if(rank==2)
            {
                this.transform.position = planPos+new Vector3(-2.5f,2.97f,2);
                this.transform.eulerAngles = new Vector3(0,180f,0);
                anim.SetBool("isHello",true);
            }
            else if(rank==3)
            {
                this.transform.position = planPos+new Vector3(2.5f,2.4f,2);
                this.transform.eulerAngles = new Vector3(0,180f,0);
                anim.SetBool("isHello",true);
            }

            // Counting down because reparenting removes each brick; the second argument runs
            // 0,1,2… from the top brick so bricks get a sequence index.
            int brickNum = backpack.transform.childCount;
            for(int i=brickNum-1;i>=0;i--)
            {
                GameObject brick = backpack.transform.GetChild(i).gameObject;
                brick.transform.SetParent(brickPlan.transform);
                brick.GetComponent<Brick>().WinEffects(this.transform.position.y,brickNum-1-i);
            }
        }
    }
    /// <summary>
    /// Knocks the figure back from pos like a lost collision, with impulse 10 instead of 9. Any
    /// slip or short push is cancelled, no attacker is recorded, and every brick is thrown onto the
    /// level. The player gets vibration but no camera shake.
    /// </summary>
    public void BlowUp(Vector3 pos)
    {
        if(isBanana)
        {
            playRb.velocity = Vector3.zero;
            for(int i=0;i<this.transform.childCount;i++)
            {
                if(this.transform.GetChild(i).CompareTag("Banana"))
                {
                    this.transform.GetChild(i).gameObject.GetComponent<PropControl>().DestroySelf();
                }
            }
            anim.SetBool("isSlip",false);
            isBanana=false;
            
        }
        if(isShortUp)
        {
            isShortUp=false;
        }
        recordID=0;
        flyTime=1;
        isFly=true;
        isRecord = false;
        Vector3 targetBack = Vector3.up+(this.transform.position-pos).normalized/2;
        playRb.AddForce(targetBack*10,ForceMode.Impulse);
        anim.SetBool("isRun",false);
        anim.SetBool("isIdleFly",true);
        float planY = brickPlan.transform.position.y;
        for(int i=backpack.transform.childCount-1;i>=0;i--)
        {
            GameObject brick = backpack.transform.GetChild(i).gameObject;
            brick.transform.SetParent(brickPlan.transform);
            brick.GetComponent<Brick>().ThrowBrick(planY);
        }
        if(this.CompareTag("Player"))
        {
            gameCtrl.UseVibrate();
        }
    }
}
