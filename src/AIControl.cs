using UnityEngine;

/// <summary>
/// Drives a bot: it collects bricks of its colour, walks to a bridge and lays them as stairs, and
/// reacts to traps, doors, catapults and collisions with other figures as the player does.
/// </summary>
public class AIControl : MonoBehaviour,HumanComponent
{
    GameControl gameCtrl;
    BrickPlan brickPlan;
    float speed=4f;
    int planNum = 1;
    float dieHeight=-2f;
    Animator anim;
    Rigidbody playRb;
    GameObject backpack;
    CapsuleCollider playCC;
    AudioSource playSound;
    bool isPlan;
    public bool isOver;
    public int colorID;
    public bool isBanana;
    public bool isNotZ;
    float bridgeAngle;
    int recordID;
    bool isRecord;
    float recordTime=3f;
    bool isDoorDown;
    bool isDoorUp;
    public bool isOnBridge;
    bool isFly;
    float flyTime;
    bool isCatapult;
    Vector3 dapSpeed = Vector3.zero;
    bool isDapFrist;
    int catapultIndex;
    bool isSlide;
    bool isShortUp;
    int brickCount;
    Vector3 longVelocity = Vector3.zero;
    Vector3 wallPos = Vector3.zero;
    public bool isCollisionWall;
    // steering
    Vector3 tagPos = Vector3.zero;
    bool isTag;
    float tagTime;
    bool isBuild;
    bool isUpBridge;
    Vector3 bridgePos = Vector3.zero;
    float upAngle;
    int tripNum;
    /// <summary>
    /// Must run before the first Update, like PlayerControl.InitHuman; a bot takes neither the
    /// camera nor an AudioListener.
    /// </summary>
    public void InitHuman(int colorId,int mrIndex,GameObject nameobj,string playerName)
    {
        gameCtrl = FindObjectOfType<GameControl>();
        brickPlan = GameObject.Find("brickPlan_1_1").GetComponent<BrickPlan>();
        Transform modelObj = this.transform.Find("model").GetChild(0);
        anim = modelObj.GetComponent<Animator>();
        backpack = this.transform.Find("backpack").gameObject;
        playRb = this.GetComponent<Rigidbody>();
        playCC = this.GetComponent<CapsuleCollider>();
        playSound = this.GetComponent<AudioSource>();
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
        speed=4.5f;
        NewTrip();
    }
    void Update()
    {
        if(isOver||isSlide)
        {return;}
        // Falling off takes the bot out of the race; its bricks on the platform go to whoever
        // knocked it off in the last 3 seconds, or are freed for the others.
        if(dieHeight>this.transform.position.y&&!isOnBridge)
        {
            isOver=true;
            brickPlan.PlayerCrash(colorID,recordID);
            return;
        }
        if(isCatapult)
        {
            if(isDapFrist)
            {
                isDapFrist=false;
                playRb.velocity=dapSpeed;
            }
        }
        else if(isBanana)
        {

            if(backpack.transform.childCount>brickCount)
            {
                GameObject brick = backpack.transform.GetChild(backpack.transform.childCount-1).gameObject;
                brick.transform.SetParent(brickPlan.transform);
                brick.GetComponent<Brick>().ThrowBrick(brickPlan.transform.position.y);

            }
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
            if(playRb.velocity.sqrMagnitude<1)
            {
                playRb.velocity=Vector3.zero;
                isShortUp=false;

            }

        }
        else if(isFly)
        {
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
                // The flight threw the bricks and the bot off its way, so it looks again.
                isTag=false;

            }
            playRb.AddForce(Vector3.down*3,ForceMode.Acceleration);
        }
        else
        {
            if(isRecord)
            {
                recordTime-=Time.deltaTime;
                if(recordTime<=0)
                {
                    isRecord=false;
                    recordID=0;
                }
            }

            Vector3 posOffset = GetTargetPos()-this.transform.position;
            posOffset.y=0;
            // Close enough to the target: stand until the next target is chosen.
            if(posOffset.sqrMagnitude>0.01f)
            {
                // Same yaw convention as the player's drag: the angle from world +Z, signed by x.
                float angle = Vector3.Angle(Vector3.forward,posOffset);
                if(posOffset.x<0)
                {
                    angle = -angle;

                }
                Vector3 tagPosEuler = GetForwardDir(angle);
                this.transform.eulerAngles = new Vector3(0,angle,0);

                Vector3 rightVelocity = Quaternion.AngleAxis(-this.transform.eulerAngles.y,Vector3.up)*longVelocity;
                
                this.transform.Translate(Time.deltaTime*(speed*tagPosEuler+rightVelocity));
                anim.SetBool("isRun",true);
            }
            else
            {
                anim.SetBool("isRun",false);

                if(longVelocity!=Vector3.zero)
                {
                    Vector3 rightVelocity = Quaternion.AngleAxis(-this.transform.eulerAngles.y,Vector3.up)*longVelocity;
                    this.transform.Translate(Time.deltaTime*rightVelocity);
                }
            }
            if(isOnBridge)
            {
                playRb.AddForce(Vector3.down*3,ForceMode.Acceleration);
            }
        }
    }
    /// <summary>
    /// The point the bot walks to this frame. Collecting, it heads for one brick of its colour at a
    /// time until it carries tripNum; building, it walks to the bridge and then up the stairs, and
    /// turns back to collect when a stair blocks it with no bricks left.
    /// </summary>
    Vector3 GetTargetPos()
    {
        Vector3 myPos = this.transform.position;
        // A catapult platform has no bricks: GetNearBrick gives its centre, where the catapult
        // waits.
        if(brickPlan.GetNextCatapult(0)!=Vector3.zero)
        {
            return brickPlan.GetNearBrick(colorID,myPos);
        }
        if(!isBuild)
        {
            if(backpack.transform.childCount>=tripNum)
            {
                StartBuild();
            }
            else
            {
                tagTime-=Time.deltaTime;
                Vector3 offset = tagPos-myPos;
                offset.y=0;
                // A new brick is chosen once the last one is reached (or taken), and every 3
                // seconds in case the way to it is blocked.
                if(!isTag||offset.sqrMagnitude<0.09f||tagTime<=0)
                {
                    tagPos = brickPlan.GetNearBrick(colorID,myPos);
                    isTag=true;
                    tagTime=3f;
                    // No brick of its colour is left here: it builds with what it has, or waits.
                    if(tagPos==myPos&&backpack.transform.childCount>0)
                    {
                        StartBuild();
                    }
                }
                if(!isBuild)
                {
                    return tagPos;
                }
            }
        }
        if(!isUpBridge)
        {
            // Bricks lost on the way (a knock-back, a banana or a bomb) send it back to collect.
            if(backpack.transform.childCount==0)
            {
                NewTrip();
                return GetTargetPos();
            }
            Vector3 offset = bridgePos-myPos;
            offset.y=0;
            if(offset.sqrMagnitude<0.09f||isOnBridge)
            {
                isUpBridge=true;
            }
            else
            {
                return bridgePos;
            }
        }
        // Out of bricks before a stair of another colour, the stair has confined it sideways: it
        // goes back to collect.
        if(isNotZ&&backpack.transform.childCount==0)
        {
            NewTrip();
            return GetTargetPos();
        }
        // Two units ahead on the bridge's line, so the bot keeps to the stairs it builds.
        Vector3 upDir = Quaternion.AngleAxis(upAngle,Vector3.up)*Vector3.forward;
        float along = Vector3.Dot(myPos-bridgePos,upDir);
        return bridgePos+upDir*(along+2f);
    }
    /// <summary>
    /// Starts a collecting trip on the current platform with a random brick count, up to the
    /// platform's share (20, 15 and 10 on platforms 1 to 3, as in BrickPlan).
    /// </summary>
    void NewTrip()
    {
        int[] platNums = { 10, 20, 15, 10 };
        tripNum = Random.Range(platNums[planNum]/2,platNums[planNum]+1);
        isBuild=false;
        isUpBridge=false;
        isTag=false;
    }
    /// <summary>
    /// Picks the bridge to build on and the stairs' yaw, the direction the bot then walks.
    /// </summary>
    void StartBuild()
    {
        isBuild=true;
        isUpBridge=false;
        bridgePos = brickPlan.GetNearBridge(colorID,this.transform.position);
        // GetNearBridge moves the point half a unit back; the nearest bridge point is the one it
        // chose.
        Transform bridge = brickPlan.transform.parent.Find("bridge");
        float dis = 0;
        for(int i=0;i<bridge.childCount;i++)
        {
            Transform point = bridge.GetChild(i);
            Vector3 offset = point.position-bridgePos;
            offset.y=0;
            if(i==0||offset.sqrMagnitude<dis)
            {
                dis = offset.sqrMagnitude;
                upAngle = point.Find("stair").GetChild(0).eulerAngles.y;
            }
        }
    }
    
    private void OnTriggerEnter(Collider other)
    {
        
        
        if(other.CompareTag("Brick"))
        {
            Brick brickCs = other.gameObject.GetComponent<Brick>();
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
            isOnBridge=true;
            isDoorDown=true;
            speed=3.5f;
        }
        else if(other.CompareTag("ShortUp"))
        {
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
            longVelocity = Quaternion.AngleAxis(other.transform.eulerAngles.y,Vector3.up)*Vector3.forward*2.5f;
        }
        else if(other.CompareTag("BombRange"))
        {
            other.transform.parent.gameObject.GetComponent<PropControl>().AddHuman(this.gameObject);
        }
        else if(other.gameObject.CompareTag("Banana")&&!isFly)
        {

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
    private void OnTriggerExit(Collider other)
    {
        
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
                        brickPlan = GameObject.Find(("brickPlan_"+planNum.ToString()+"_"+rowNum.ToString())).GetComponent<BrickPlan>();
                        brickPlan.PlayerAdvent(colorID);
                        NewTrip();
                    }
                    else
                    {
                        // A bot reaching the finish first means the player has lost.
                        gameCtrl.GameOver(this.transform.position,false);
                    }
                    
                    isOnBridge=false;
                    
                    speed=4.5f;
                    
                    
                }
            }
            
        }
        else if(other.CompareTag("DoorMid"))
        {
            
            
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
    private void OnCollisionEnter(Collision collision)
    {
        
        
        if(collision.gameObject.CompareTag("Stair"))
        {
            
            
            float dirAngle = GetDirOnBridge(collision.gameObject.transform.eulerAngles.y);
            
            if(dirAngle>-90f&&dirAngle<90f)
            {
                MeshRenderer meshCmp = collision.gameObject.GetComponent<MeshRenderer>();
                Material colorMeat = gameCtrl.GetManColor(colorID);
                if(meshCmp.material.name!=colorMeat.name+" (Instance)")
                {
                    
                    
                    if(backpack.transform.childCount>0)
                    {
                        meshCmp.enabled = true;
                        meshCmp.material = colorMeat;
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
            
            
            
            float dirAngle = GetDirOnBridge(collision.gameObject.transform.parent.eulerAngles.y);
            if(dirAngle>-90f&&dirAngle<90f)
            {
                if(collision.gameObject.transform.parent.gameObject.GetComponent<MeshRenderer>().enabled)
                {
                    MeshRenderer meshCmp = collision.gameObject.transform.parent.gameObject.GetComponent<MeshRenderer>();
                    Material colorMeat = gameCtrl.GetManColor(colorID);
                    if(meshCmp.material.name!=colorMeat.name+" (Instance)"&&backpack.transform.childCount==0)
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

            // The same rule as the player's: the carrier of fewer bricks, or one slipping on a
            // banana, flies back. A bot does not shake the camera or vibrate the phone.
            if(IsHumanCollide()&&humanCs.IsHumanCollide()&&
                (backpack.transform.childCount<humanCs.GetBackpackLength()||humanCs.GetIsBanana()))
            {
                if(isShortUp)
                {
                    isShortUp=false;
                }
                recordID = humanCs.GetColorID();
                flyTime = 1f;
                isFly=true;
                isRecord = false;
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
                
                Vector3 effectPos = (this.transform.position+humanCs.GetMyTransform().position)/2;
                Instantiate(gameCtrl.GetCrashEffect(),effectPos,Quaternion.Euler(0,0,0),this.transform);
                if(gameCtrl.GetIsSoundEffect())
                {
                    playSound.Play();
                }

                
            }
        }
        
        else if(collision.gameObject.CompareTag("Plan"))
        {
            isPlan=true;
            if(isFly)
            {
                playCC.height = 0.5f;
            }
            else if(isCatapult)
            {
                if(brickPlan.GetNextCatapult(catapultIndex)==Vector3.zero)
                {
                    planNum++;
                    if(planNum<4)
                    {
                        dieHeight = this.transform.position.y-2f;
                        brickPlan = GameObject.Find(("brickPlan_"+planNum.ToString()+"_"+1.ToString())).GetComponent<BrickPlan>();
                        brickPlan.PlayerAdvent(colorID);
                        isCatapult=false;
                        catapultIndex=0;
                        NewTrip();
                    }
                    else
                    {
                        gameCtrl.GameOver(this.transform.position,false);
                    }
                }
            }
            else if(isOnBridge)
            {
                if(!isDoorDown&&!isDoorUp)
                {
                    
                    isOnBridge=false;
                    speed=4.5f;
                }
            }
        }
        else if(collision.gameObject.CompareTag("Catapult"))
        {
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
            isDapFrist = true;
            catapultIndex++;
            
        }
        else if(collision.gameObject.CompareTag("Border"))
        {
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
    /// Launch velocity reaching tagPos, as PlayerControl.GetDapSpeed.
    /// </summary>
    Vector3 GetDapSpeed(Vector3 tagPos)
    {
        Vector3 targetPos = tagPos - this.transform.position;
        float height = targetPos.y + 4.9f;
        targetPos.y = 0;
        float fallTime = Mathf.Sqrt(height/9.8f);
        float time = fallTime+1f;
        float yStart = 9.8f*fallTime;
        float xzStar = targetPos.magnitude/time;
        Vector3 speed = targetPos.normalized*xzStar;
        speed.y = yStart;
        return speed;
    }
    /// <summary>
    /// Movement direction in local space, confined along a bridge edge or wall as
    /// PlayerControl.GetForwardDir.
    /// </summary>
    Vector3 GetForwardDir(float angle)
    {
        Vector3 tagPosEuler = Vector3.forward;
        if(isNotZ)
        {
            
            float dirAngle = angle - bridgeAngle;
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
                isNotZ = false;
            }
        }
        else if(isCollisionWall)
        {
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

            for(int i=backpack.transform.childCount-1;i>=0;i--)
            {
                GameObject brick = backpack.transform.GetChild(i).gameObject;
                brick.transform.SetParent(brickPlan.transform);
                brick.GetComponent<Brick>().WinEffects(this.transform.position.y,backpack.transform.childCount-i);
            }
        }
    }
    /// <summary>
    /// Knock-back from a bomb at pos, as for the player; a bot does not vibrate the phone.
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
                    Destroy(this.transform.GetChild(i).gameObject);
                }
            }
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
    }
}
