using UnityEngine;

/// <summary>
/// Drives a bot: it collects bricks of its colour, walks to a bridge and lays them as stairs. Traps,
/// doors, catapults and collisions with other figures are PlayerControl's own code; this holds only
/// what a bot does differently.
/// </summary>
public class AIControl : PlayerControl
{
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
    /// Must run before the first Update, like PlayerControl.InitHuman, which takes the camera and
    /// an AudioListener only for the player; a bot then starts its first trip.
    /// </summary>
    public override void InitHuman(int colorId,int mrIndex,GameObject nameobj,string playerName)
    {
        base.InitHuman(colorId,mrIndex,nameobj,playerName);
        NewTrip();
    }
    protected override void Update()
    {
        // Falling off takes the bot out of the race; its bricks on the platform go to whoever
        // knocked it off in the last 3 seconds, or are freed for the others. Only a bot on its way
        // up a bridge is on one: isOnBridge may be left from brushing a DoorDown while collecting.
        // PlayerControl's own fall check (the player's) then never holds for a bot.
        if(!isOver&&!isSlide&&dieHeight>this.transform.position.y&&(!isOnBridge||!isUpBridge))
        {
            isOver=true;
            brickPlan.PlayerCrash(colorID,recordID);
            return;
        }
        bool wasFly = isFly;
        base.Update();
        // The flight threw the bricks and the bot off its way, so it looks again.
        if(wasFly&&!isFly)
        {
            isTag=false;
        }
    }
    /// <summary>
    /// Walks at full speed toward GetTargetPos, as a full-length drag moves the player.
    /// </summary>
    protected override void Steer()
    {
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
            Walk(angle,1f);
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
            // It goes up only from the foot of the bridge it chose, not from another bridge's door.
            Vector3 offset = bridgePos-myPos;
            offset.y=0;
            if(offset.sqrMagnitude<0.09f)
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
    /// <summary>
    /// Out through an up door onto the next platform: a new trip there.
    /// </summary>
    protected override void OnTriggerExit(Collider other)
    {
        BrickPlan plan = brickPlan;
        base.OnTriggerExit(other);
        if(brickPlan!=plan)
        {
            NewTrip();
        }
    }
    /// <summary>
    /// Landed off the last catapult on the next platform: a new trip there.
    /// </summary>
    protected override void OnCollisionEnter(Collision collision)
    {
        BrickPlan plan = brickPlan;
        base.OnCollisionEnter(collision);
        if(brickPlan!=plan)
        {
            NewTrip();
        }
    }
}
