using System.Collections.Generic;

/// <summary>
/// The player's save, kept by UIControl as JSON in PlayerPrefs. Shop item states are 0 for locked,
/// 1 for owned and 2 for in use; tab 0 is skins, 1 colours and 2 bricks, as in Shop.
/// </summary>
[System.Serializable]
public class UserData
{
    public string name;
    public int curLevel;
    /// <summary>
    /// Colour id 1..8, one more than the colour's shop slot.
    /// </summary>
    public int curColor;
    public int curHuman;        // 0..37
    public int curBirck;        // 0..7
    public int gold;
    /// <summary>
    /// Index 0 is vibration and 1 is sound; 1 is on, 0 off.
    /// </summary>
    public List<int> setStatus;
    public List<int> skinStatus;
    public List<int> colorStatus;
    public List<int> brickStatus;

    public UserData()
    {
        name = "";
        curColor = 1;
        setStatus = new List<int> { 1, 1 };

        // 新存档：每页第一项使用中，其余未解锁
        skinStatus = NewShopList(38);
        colorStatus = NewShopList(8);
        brickStatus = NewShopList(8);
    }

    private List<int> NewShopList(int count)
    {
        List<int> list = new List<int>();
        list.Add(2);
        for (int i = 1; i < count; i++)
        {
            list.Add(0);
        }
        return list;
    }

    /// <summary>
    /// The stored list itself, not a copy.
    /// </summary>
    public List<int> GetShopData(int categoryID)
    {
        if (categoryID == 0)
            return skinStatus;
        else if (categoryID == 1)
            return colorStatus;
        return brickStatus;
    }

    /// <summary>
    /// Equips shopID: the item in use goes back to owned, and the matching current skin, colour or
    /// brick follows.
    /// </summary>
    public void UseGoods(int categoryID, int shopID)
    {
        List<int> datas = GetShopData(categoryID);
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i] == 2)
            {
                datas[i] = 1;
            }
        }
        datas[shopID] = 2;

        if (categoryID == 0)
            curHuman = shopID;
        else if (categoryID == 1)
            curColor = shopID + 1;  // 颜色从1开始，0是灰色
        else
            curBirck = shopID;
    }

    public void BuyGoods(int categoryID, int shopID, int spend)
    {
        gold -= spend;
        UseGoods(categoryID, shopID);
    }

    /// <summary>
    /// Unlocked by a rewarded video, so no gold is taken.
    /// </summary>
    public void FreeGoods(int categoryID, int shopID)
    {
        UseGoods(categoryID, shopID);
    }
}
