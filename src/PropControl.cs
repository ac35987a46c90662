/*
 * Runs one prop on a level, its kind chosen in Start from its tag: banana (type 1), LongUp (type
 * 2), ShortUp (type 3), and any other tag as a countdown prop (type 0) with a range child. Figures
 * add and remove themselves through AddHuman and RemoveHuman while inside the range. Touching a
 * type 0 prop starts a 3 s countdown, which blows back every listed figure, starts the explode
 * coroutine, and removes the prop 1 s later through its parent BrickPlan, which each prop needs.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropControl :Exploder
{
    /// <summary>
    /// Figures currently inside the range trigger, without duplicates. Only type 0 fills it.
    /// </summary>
    List<GameObject> humans = new List<GameObject>();
    float prepareTime = 3f;
    float blowTime = 1f;
    BrickPlan brickPlan;
    /// <summary>
    /// Defaults to 0, so any tag other than the three named ones gives a countdown prop.
    /// </summary>
    int type;
    GameObject rangeObj;
    bool isPrepare;
    bool isBlowUp;
    /// <summary>
    /// A banana that lands more than 0.2 below the level's height is removed instead of staying.
    /// </summary>
    float planY;
    AudioSource playSound;
    bool isBelt;
    float beltTime;
    GameObject arrows;
    void Start()
    {
        brickPlan = transform.parent.gameObject.GetComponent<BrickPlan>();
        if(this.gameObject.CompareTag("Banana"))
        {
            
            type = 1;
            planY = brickPlan.transform.position.y-0.2f;
            playSound = this.GetComponent<AudioSource>();
        }
        else if(this.gameObject.CompareTag("LongUp"))
        {
            
            type = 2;
            arrows = transform.Find("arrows").gameObject;
            beltTime = 0.5f;
            isBelt = true;
        }
        else if(this.gameObject.CompareTag("ShortUp"))
        {
            
            type = 3;
            arrows = transform.Find("arrows").gameObject;
            beltTime = 0.5f;
            isBelt = true;
        }
        else
        {
            playSound = this.GetComponent<AudioSource>();
            rangeObj = transform.Find("range").gameObject;
        }
        
    }
    /// <summary>
    /// Bananas play their sound when a bot or the player enters them, if UIControl has effects on.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Human"))
        {
            if(type==1)
            {
                if(FindObjectOfType<UIControl>().GetIsEffect())
                {
                    playSound.Play();
                }
            }
        }
        else if(other.CompareTag("Player"))
        {
            if(type==1)
            {
                if(FindObjectOfType<UIControl>().GetIsEffect())
                {
                    playSound.Play();
                }
            }
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.CompareTag("Human")||collision.gameObject.CompareTag("Player"))
        {
            // The countdown starts on the first touch only. Later touches push the prop away again
            // with impulse 5 but do not restart it.
            if(type==0)
            {
                if(!isPrepare)
                {
                    prepareTime=3f;
                    isPrepare = true;
                    rangeObj.SetActive(true);
                }
                Vector3 targetFly = (this.transform.position-collision.gameObject.transform.position).normalized;
                this.gameObject.GetComponent<Rigidbody>().AddForce(targetFly*5,ForceMode.Impulse);
            }
        }
        else if(collision.gameObject.CompareTag("Plan"))
        {
            if(type==1)
            {
                
                // A banana is removed if it lands below planY. Otherwise it is pinned with gravity
                // off and its collider made a trigger, so figures walk into it and PlayerControl
                // starts the slip.
                if(this.transform.position.y<planY)
                {
                    DestroySelf();
                }
                else
                {
                    Rigidbody rigid = this.gameObject.GetComponent<Rigidbody>();
                    rigid.useGravity = false;
                    rigid.constraints = RigidbodyConstraints.FreezeAll;
                    this.gameObject.GetComponent<BoxCollider>().isTrigger = true;
                }
            }
        }
        else if(collision.gameObject.CompareTag("Untagged"))
        {
            if(type==1)
            {
                // A banana that hits any untagged object is removed.
                DestroySelf();
            }
        }
    }
    public void AddHuman(GameObject human)
    {
        if(type==0)
        {
            // A figure already in the list is not added again.
            if(humans.IndexOf(human)==-1)
            {
                humans.Add(human);
            }
        }
    }
    public void RemoveHuman(GameObject human)
    {
        if(type==0)
        {
            if(humans.IndexOf(human)!=-1)
            {
                humans.Remove(human);
            }
        }
    }
    public void DestroySelf()
    {
        // Removal goes through the owning BrickPlan, not by destroying the object here.
        brickPlan.DestroyProp(this.gameObject);
    }
    void Update()
    {
        
        if(isPrepare)
        {
            prepareTime-=Time.deltaTime;
            if(prepareTime<=0)
            {
                isPrepare = false;

                for(int i=0;i<humans.Count;i++)
                {
                    // Figures destroyed since entering the range test false and are skipped.
                    if(humans[i])
                    humans[i].GetComponent<HumanComponent>().BlowUp(this.transform.position);
                }

                // The coroutine is started by its name, so the name must match a coroutine on this
                // component.
                StartCoroutine("explode");
                
                if(FindObjectOfType<UIControl>().GetIsEffect())
                {
                    playSound.Play();
                }
                // From here the prop waits blowTime, 1 s, before removal.
                isBlowUp = true;
            }
        }
        
        if(isBelt)
        {
            beltTime-=Time.deltaTime;
            if(beltTime<=0)
            {
                beltTime = 0.5f;
                // Every 0.5 s, LongUp arrows step forward one unit and jump from past 1 back to
                // -1, cycling -1, 0, 1. ShortUp arrows instead blink on and off at the same rate.
                if(type==2)
                {
                    arrows.transform.localPosition+=Vector3.forward;
                    if(arrows.transform.localPosition.z>1f)
                    {
                        arrows.transform.localPosition = Vector3.back;
                    }
                }
                else
                {
                    arrows.SetActive(!arrows.activeSelf);
                }
            }
        }
        if(isBlowUp)
        {
            blowTime-=Time.deltaTime;
            if(blowTime<0)
            {
                isBlowUp = false;
                DestroySelf();
            }
        }
    }
}
