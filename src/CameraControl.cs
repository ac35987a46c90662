/*
 * Moves a camera rig. The parent follows the player, and the child camera's local z is pulled back
 * as the backpack grows. GameOver glides the rig to the object named plan_04. Shake swings the
 * child's local x back and forth. Start must run before InitPos or SetPlayer, since both use the
 * listener it caches.
 */
using UnityEngine;
public class CameraControl : MonoBehaviour
{
    private GameObject player;
    private Transform cameraTran;         //Ê©¼ÓÓÚÉã»úµÄ±ä»»
    private UIControl uiCtrl;             //UI¿ØÖÆ
    private AudioListener myListener;
    /// <summary>
    /// Rate of the child camera's local move; GameOver overrides it.
    /// </summary>
    private float cSpeed = 4;             //Ê±ÊÇ²»Ê±µÄÇ½
    private bool isInit;
    private bool isOver;
    private Vector3 startPos = Vector3.zero;
    private Vector3 endPos = Vector3.zero;
    private Vector3 cameraPos = Vector3.zero;
    private float speed;
    private bool isShake;
    private int shakeCount = 4;
    private float numSign;
    void Start()
    {
        cameraTran = transform.GetChild(0);
        cameraPos = cameraTran.localPosition;
        uiCtrl = FindObjectOfType<UIControl>();
        myListener = cameraTran.GetComponent<AudioListener>();
    }
    public void InitPos()
    {
        isInit = false;
        isOver = false;
        cSpeed = 4;
        transform.position = Vector3.zero;
        myListener.enabled = true;
    }
    public void SetSkyBox(string skyName)
    {
        transform.GetChild(0).gameObject.GetComponent<Skybox>().material = uiCtrl.GetSkyBox(skyName);
    }
    public void SetPlayer(GameObject player)
    {
        this.player = player;
        isInit = true;
        // The camera's own listener is off while it follows a player.
        myListener.enabled = false;
    }
    public void GameOver()
    {
        isInit = false;
        endPos = GameObject.Find("plan_04").transform.position;
        startPos = transform.position;
        // The speed is twice the distance, so the glide takes about half a second.
        speed = Mathf.Abs((endPos - startPos).magnitude) * 2;
        cameraPos.z = -12;
        // Chosen so the zoom back to -12 takes about one second, e.g. from -22 the speed is 10.
        cSpeed = -12 - cameraTran.localPosition.z;
        isOver = true;
    }
    public void PlayerOver()
    {
        isInit = false;
    }
    public void Shake()
    {
        shakeCount = 2;
        numSign = Mathf.Pow(-1, shakeCount);
        isShake = true;
    }
    void LateUpdate()
    {
        if (isInit)
        {
            transform.position = player.transform.position;
            int length = player.GetComponent<PlayerControl>().GetBackpackLength();
            // Zoom is linear between 30 and 80, e.g. length 55 gives -12 - 25*0.2 = -17.
            if (length <= 30)
            {
                cameraPos.z = -12;
            }
            else if (length <= 80)
            {
                cameraPos.z = -12 - (length - 30) * 0.2f;
            }
            else
            {
                cameraPos.z = -22;
            }
            cameraTran.localPosition = Vector3.MoveTowards(cameraTran.localPosition, cameraPos, cSpeed * Time.deltaTime);
        }
        if (isOver)
        {
            transform.position = Vector3.MoveTowards(transform.position, endPos, speed * Time.deltaTime);
            cameraTran.localPosition = Vector3.MoveTowards(cameraTran.localPosition, cameraPos, cSpeed * Time.deltaTime);
        }
        if (isShake)
        {
            Vector3 pos = cameraTran.localPosition;
            // Each pass beyond ±1 clamps x and reverses direction. Shake's count of 2 gives one
            // swing right, one left, and then ends with x at 0.
            if (pos.x > 1 || pos.x < -1)
            {
                shakeCount--;
                if (shakeCount == 0)
                {
                    isShake = false;
                    numSign = 0;
                }
                else
                {
                    numSign = Mathf.Pow(-1, shakeCount);
                }
                pos.x = 1 * -numSign;
            }
            pos.x += Time.deltaTime * 20 * numSign;
            cameraTran.localPosition = pos;
        }
    }
}
