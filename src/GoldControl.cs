/*
 * Animates one coin in UI local space. It appears at a fixed point and flies at 900 units per
 * second to a random spot up to 90 to either side and up to 120 below. After a 0.2 s pause it
 * flies to endPos, and the parent's UIControl then deletes it.
 */
using UnityEngine;

public class GoldControl : MonoBehaviour
{
    bool isFly;
    Vector3 tagPos = Vector3.zero;
    Vector3 endPos = new Vector3(215,580,0);
    bool isWait;
    float waitTime = 0.2f;
    void Start()
    {
        transform.localPosition = new Vector3(54,148,0);
        float f1 = Random.Range(-90,90);
        float f2 = Random.Range(0,-120);
        tagPos = transform.localPosition + new Vector3(f1,f2,0);
        isFly = true;
    }
    void Update()
    {
        if(isFly)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition,tagPos,900*Time.deltaTime);
            if(transform.localPosition==tagPos)
            {
                isFly = false;
                // Stopping at endPos means the second leg is over; stopping anywhere else starts
                // the pause.
                if(tagPos == endPos)
                {
                    transform.parent.GetComponent<UIControl>().DeleteGoldObj(this.gameObject);
                }
                else
                {
                    isWait = true;
                }
            }
        }
        if(isWait)
        {
            waitTime-=Time.deltaTime;
            if(waitTime<0)
            {
                isWait = false;
                tagPos = endPos;
                isFly = true;
            }

        }
    }
}
