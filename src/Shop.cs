/*
 * Drives the shop page's three tabs (skin, color, brick): it swaps tab art, paints each item's
 * frame, label and price from the per-item state list that UIControl returns, and buys or unlocks
 * the selected item. Item states are 0 for not owned, 1 for owned but not in use and 2 for in use.
 * curLab and itemID are the shared selection. The buy buttons only appear after ItemClick, so
 * purchases act on the item it selected. After each purchase the state list is fetched again and
 * the frames are repainted.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SDK;
using Umeng;

public class Shop : MonoBehaviour
{
    private List<GameObject> labBtn = new List<GameObject>();
    private List<GameObject> listObj = new List<GameObject>();
    private GameObject buyBtn;
    private GameObject freeBuyBtn;
    /// <summary>
    /// Index of the open tab; it picks the entry in listName, labBtn and listObj and the sprite
    /// pair in each Bg list.
    /// </summary>
    private int curLab = 0;
    /// <summary>
    /// Selected item in the open tab, or -1 before any; ShowList sets it to the item in use and
    /// ItemClick to the clicked one.
    /// </summary>
    private int itemID = -1;
    /// <summary>
    /// Prefix of analytics event names, indexed by curLab; tab 0 with item 7 gives skin7.
    /// </summary>
    private string[] listName = new string[] { "skin", "color", "brick" };

    public UIControl uiCtrl;
    /// <summary>
    /// btnBg holds the idle tab sprite at 0 and the open tab sprite at 1; the other three lists
    /// hold two sprites per tab, plain at curLab*2 and highlighted at curLab*2+1, so the color tab
    /// uses 2 and 3.
    /// </summary>
    public List<Sprite> btnBg;
    public List<Sprite> itemBg;
    public List<Sprite> priceBg;
    public List<Sprite> chooseBg;

    // Start is called before the first frame update
    void Start()
    {
        labBtn.Add(transform.Find("skinBtn").gameObject);
        labBtn.Add(transform.Find("colorBtn").gameObject);
        labBtn.Add(transform.Find("brickBtn").gameObject);
        listObj.Add(transform.Find("skins").gameObject);
        listObj.Add(transform.Find("colors").gameObject);
        listObj.Add(transform.Find("bricks").gameObject);

        buyBtn = transform.Find("buyBtn").gameObject;
        freeBuyBtn = transform.Find("freeBuyBtn").gameObject;

        // curLab starts at 0, so this call switches from the skin tab to the color tab instead of
        // hitting the early return.
        ShowList(1);
    }

    public void UpdateShopText() 
    {
        transform.Find("gold").gameObject.GetComponent<Text>().text = uiCtrl.GetGold().ToString();
    }

    /// <summary>
    /// Price by tab and position: skins cost 500 for 0 to 5, 1000 for 6 to 23 and 1500 from 24 on;
    /// colors cost 500 and any other tab 1000. Skin 10 costs 1000.
    /// </summary>
    private int GetPrice(int listId, int index)
    {
        int p = 1000;
        if (listId == 0)
        {
            if (index < 6)
                p = 500;
            else if (index < 24)
                p = 1000;
            else
                p = 1500;
        }
        else if (listId == 1)
            p = 500;

        return p;
    }

    public void ShowList(int index) 
    {
        uiCtrl.ClickSound();
        // A click on the tab that is already open does nothing, which also keeps the 17-unit
        // offsets below from stacking.
        if (curLab == index)
            return;

        // Restores the old tab: idle sprite, raised back by 17 and its label re-centred; the new
        // tab gets the opposite below.
        labBtn[curLab].GetComponent<Image>().sprite = btnBg[0];
        labBtn[curLab].GetComponent<Image>().SetNativeSize();
        labBtn[curLab].transform.localPosition += new Vector3(0, 17, 0);
        labBtn[curLab].transform.GetChild(0).localPosition = Vector3.zero;
        listObj[curLab].SetActive(false);

        curLab = index;

        labBtn[curLab].GetComponent<Image>().sprite = btnBg[1];
        labBtn[curLab].GetComponent<Image>().SetNativeSize();
        labBtn[curLab].transform.localPosition -= new Vector3(0, 17, 0);
        labBtn[curLab].transform.GetChild(0).localPosition = new Vector3(0, 5, 0);
        listObj[curLab].SetActive(true);
        // The state list is read by each item's child position, so it needs at least as many
        // entries as the list has children.
        List<int> datas = uiCtrl.GetShopData(curLab);
        Transform shopList = listObj[curLab].transform.GetChild(0).GetChild(0);
        for (int i = 0; i < shopList.childCount; i++) 
        {
            Transform itemTran = shopList.GetChild(i);
            if (datas[i] == 2)
            {
                // The item in use gets the highlighted frame and the chosen label, and it becomes
                // the selection.
                itemTran.Find("bg").GetComponent<Image>().sprite = itemBg[curLab*2+1];
                itemID = i;

                itemTran.Find("labBg").GetComponent<Image>().sprite = chooseBg[curLab * 2 + 1];
                itemTran.Find("price").gameObject.SetActive(false);
            }
            else if (datas[i] == 1)
            {
                itemTran.Find("bg").GetComponent<Image>().sprite = itemBg[curLab * 2];

                itemTran.Find("labBg").gameObject.SetActive(false);
                itemTran.Find("price").gameObject.SetActive(false);
            }
            else
            {
                itemTran.Find("bg").GetComponent<Image>().sprite = itemBg[curLab * 2];

                itemTran.Find("labBg").GetComponent<Image>().sprite = priceBg[curLab * 2];
            }
            
            itemTran.Find("bg").GetComponent<Image>().SetNativeSize();

            // 人物皮肤特殊处理
            if (curLab != 1) 
            {
                // On every tab but colors, owned items show icon and unowned items show ying
                // instead.
                itemTran.Find("icon").gameObject.SetActive(datas[i] > 0);
                itemTran.Find("ying").gameObject.SetActive(datas[i] == 0);
            }
        }

        // Both buy buttons stay hidden until an item is clicked.
        buyBtn.SetActive(false);
        freeBuyBtn.SetActive(false);
    }

    public void ItemClick(int index) 
    {
        uiCtrl.ClickSound();
        // Clicking the item that is already selected does nothing.
        if (itemID == index)
            return;

        itemID = index;

        List<int> datas = uiCtrl.GetShopData(curLab);
        // For an unowned item, the gold button shows only if gold covers GetPrice, while the ad
        // button always shows; 800 gold on skin 10 (1000) shows only the ad button.
        if (datas[index] == 0)
        {
            if (uiCtrl.GetGold() < GetPrice(curLab, index))
            {
                buyBtn.SetActive(false);
            }
            else
            {
                buyBtn.SetActive(true);
            }
            freeBuyBtn.SetActive(true);
        }
        else
        {
            buyBtn.SetActive(false);
            freeBuyBtn.SetActive(false);
            // 已购买 未使用
            if (datas[index] == 1)
            {
                // Clicking an owned item puts it in use at once; the list is read again below
                // because this changes which entry is 2.
                uiCtrl.UseGoods(curLab, itemID);
            }
        }

        // 重设边框背景
        datas = uiCtrl.GetShopData(curLab);
        Transform shopList = listObj[curLab].transform.GetChild(0).GetChild(0);
        for (int i = 0; i < shopList.childCount; i++)
        {
            // Only the clicked item gets the highlighted frame, whatever its state.
            int spriteId = index == i ? curLab * 2 + 1 : curLab * 2;
            Transform itemTran = shopList.GetChild(i);
            itemTran.Find("bg").GetComponent<Image>().sprite = itemBg[spriteId];
            itemTran.Find("bg").GetComponent<Image>().SetNativeSize();
            if (datas[i] == 2)
            {
                itemTran.Find("labBg").gameObject.SetActive(true);
                itemTran.Find("labBg").GetComponent<Image>().sprite = chooseBg[spriteId];
            }
            else if (datas[i] == 1)
            {
                itemTran.Find("labBg").gameObject.SetActive(false);
            }
            else 
            {
                itemTran.Find("labBg").GetComponent<Image>().sprite = priceBg[spriteId];
            }
        }
    }

    public void ShopBuy() 
    {
        uiCtrl.ClickSound();
        List<int> datas = uiCtrl.GetShopData(curLab);
        // 未购买 可购买
        if (datas[itemID] == 0)
        {
            int p = GetPrice(curLab,itemID);

            // 钱够
            if (uiCtrl.GetGold() >= p)
            {
                // Sends the tab prefix plus the item index as an event, on Android only.
                if (Application.platform == RuntimePlatform.Android)
                {
                    Analytics.Event(listName[curLab] + itemID.ToString());
                }

                // BuyGoods charges p and saves through UIControl; the list is fetched again
                // afterward to repaint the changed states.
                uiCtrl.BuyGoods(curLab, itemID, p);

                buyBtn.SetActive(false);
                freeBuyBtn.SetActive(false);

                // 重设边框背景
                datas = uiCtrl.GetShopData(curLab);
                Transform shopList = listObj[curLab].transform.GetChild(0).GetChild(0);
                for (int i = 0; i < shopList.childCount; i++)
                {
                    int spriteId = itemID == i ? curLab * 2 + 1 : curLab * 2;
                    Transform itemTran = shopList.GetChild(i);
                    if (datas[i] == 2)
                    {
                        itemTran.Find("labBg").GetComponent<Image>().sprite = chooseBg[spriteId];
                        itemTran.Find("price").gameObject.SetActive(false);
                    }
                    else if (datas[i] == 1)
                    {
                        itemTran.Find("labBg").gameObject.SetActive(false);
                    }

                    // 人物皮肤特殊处理
                    if (curLab != 1)
                    {
                        itemTran.Find("icon").gameObject.SetActive(datas[i] > 0);
                        itemTran.Find("ying").gameObject.SetActive(datas[i] == 0);
                    }
                }

                // The gold label is refreshed last so that it shows the total after the charge.
                UpdateShopText();
            }
            else
            {
                Debug.Log("金币不足");
            }
        }
        
    }

    public void AdBuy() 
    {
        uiCtrl.ClickSound();

        if (Application.platform == RuntimePlatform.Android)
        {
            // Logs the ad request as the tab prefix plus AD0, for example colorAD0.
            Analytics.Event(listName[curLab] + "AD0");
        }

        // Both the completed and the skipped callbacks grant the item, so a skipped video still
        // unlocks it.
        SDKManager.Instance().OnRewardVideoComplete = AdSuccess;
        SDKManager.Instance().OnRewardVideoSkipped = AdSuccess;
        SDKManager.Instance().ShowRewardVideo("YOUR_REWARD_VIDEO_ID");
    }

    private void AdSuccess()
    {
        List<int> datas = uiCtrl.GetShopData(curLab);
        // Because the item must still be unowned, a repeated callback unlocks and logs it only
        // once.
        if (datas[itemID] == 0)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Analytics.Event(listName[curLab] + itemID.ToString());
                // Logs the item event and an AD1 event for the finished ad.
                Analytics.Event(listName[curLab] + "AD1");
            }
            // Unlocks without charging gold, so the gold label needs no refresh here.
            uiCtrl.FreeGoods(curLab,itemID);

            buyBtn.SetActive(false);
            freeBuyBtn.SetActive(false);

            // 重设边框背景
            datas = uiCtrl.GetShopData(curLab);
            Transform shopList = listObj[curLab].transform.GetChild(0).GetChild(0);
            for (int i = 0; i < shopList.childCount; i++)
            {
                int spriteId = itemID == i ? curLab * 2 + 1 : curLab * 2;
                Transform itemTran = shopList.GetChild(i);
                if (datas[i] == 2)
                {
                    itemTran.Find("labBg").GetComponent<Image>().sprite = chooseBg[spriteId];
                    itemTran.Find("price").gameObject.SetActive(false);
                }
                else if (datas[i] == 1)
                {
                    itemTran.Find("labBg").gameObject.SetActive(false);
                }

                // 人物皮肤特殊处理
                if (curLab != 1)
                {
                    itemTran.Find("icon").gameObject.SetActive(datas[i] > 0);
                    itemTran.Find("ying").gameObject.SetActive(datas[i] == 0);
                }
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
