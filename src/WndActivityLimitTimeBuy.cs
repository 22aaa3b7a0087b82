/*
 * Shows a limited-time purchase list. Showing the window requests the data. On success it works
 * out the time left until 23:59:59 of the end day, which is the part of `msg.date` after its first
 * dash. If that moment has not passed, it rebuilds one gift item per pay entry inside the grid.
 * The items are kept in a list that is emptied on each successful reply and on hide and close, so
 * every show builds its list from a fresh reply.
 */
using UnityEngine;
using System.Collections.Generic;
using PB;

namespace BeldeVia
{
public class WndActivityLimitTimeBuy : Window<WndActivityLimitTimeBuy>
{
    private UIScrollView mScrollView_GiftList;
    private UILabel mLabeltime;
    private UILabel mLabelDescript;
    private UIGrid mGridGiftList;
    public override string PrefabName { get { return "WndLimitTimeBuy"; } }
    public UILabel LabelTime { get { return mLabeltime; } }
    protected override bool OnOpen()
    {
        mScrollView_GiftList = ScrollView("ScrollView_GiftList");
        mLabeltime = Label("Label_Time");
        mLabelDescript = Label("Label_Descript");
        mGridGiftList = Grid("Grid_GiftList");
        return true;
    }
    protected override bool OnShow()
    {
        // The same handler is passed for both failure callbacks.
        Singleton<AccountDataManagerHelper>.Instance.RequestLimitTimeBuyData(GetDataSuccess, GetDataFail, GetDataFail);
        return base.OnShow();
    }
    /// <summary>
    /// The label reads Days and Hours of the remaining span. Minutes and seconds are dropped: 2
    /// days 5 hours 40 minutes left shows as "2D5H".
    /// </summary>
    private void GetDataSuccess(HC_TIME_LIMIT_PURCHASE msg)
    {
        // 判断时间
        string endTimeStr = msg.date.Split('-')[1];
        endTimeStr += " 23:59:59";
        System.DateTime endTime = System.DateTime.Parse(endTimeStr);
        System.DateTime now = GameTimeManager.Instance.Now;
        System.TimeSpan diff = endTime - now;
        // 超时
        if (diff.TotalSeconds<0)
        {
            // When the end time has passed, it returns before clearing or filling, so the labels
            // and grid are left as they were.
            return;
        }
        // Old items are destroyed first, so a repeated reply does not stack duplicates.
        ClearItemList();
        mLabeltime.text = string.Format("{0}:{1}", Localization.Get("1480015"),string.Format("{0}D{1}H",diff.Days,diff.Hours));
        mLabelDescript.text = string.Format("{0}:{1}",Localization.Get("1480016"), Localization.Get(msg.desc));

        foreach (var each in msg.pay)
        {
            // Each item is parented under the grid's object and recorded in `items`, so
            // `ClearItemList` can destroy it later.
            ItemLimitTimeBuy item = new ItemLimitTimeBuy(this,mGridGiftList.gameObject,null);
            item.SetPayData(each);
            items.Add(item);
        }
        // Lays out once, after all items have been added.
        mGridGiftList.Reposition();
    }
    private void GetDataFail()
    {

    }
    private List<ItemLimitTimeBuy> items = new List<ItemLimitTimeBuy>();
    protected override bool OnClose()
    {
        ClearItemList();
        return base.OnClose();
    }
    protected override bool OnHide()
    {
        ClearItemList();
        return base.OnHide();
    }
    /// <summary>
    /// Destroys every tracked item, empties the list and re-lays out the now empty grid. It runs
    /// before each refill and on hide and close.
    /// </summary>
    private void ClearItemList()
    {
        foreach (var each in items)
        {
            each.Destroy();
        }
        items.Clear();
        mGridGiftList.Reposition();
    }
    protected override void OnClicked(GameObject go)
    {
        switch (go.name)
        {
            case "Button_Ok":
                break;
            case "Button_Cancel":
                break;
        }
    }
}
}
