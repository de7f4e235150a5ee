using UnityEngine;

/// <summary>
/// The achievement list: one slot per achievement of the sheet, made the first time the list
/// opens and refreshed on every open and after each reward (ZGAchivementSlot.Clk_Reward).
/// </summary>
[System.Serializable]
public class ZGMenuProc_Achivement : ZGMenuProc
{
    public UIScrollView _scrollView;
    public UIGrid _grid;

    bool _isMakeSlot = false;

    public override void OpenProcess()
    {
        if (this._isMakeSlot == false)
        {
            MakeSlot();
            this._isMakeSlot = true;
        }
        else
        {
            Refresh();
        }

        ZGUIManager.SetEscapeObject(Close);
    }

    /// <summary>
    /// 업적 버튼 / 업적 NPC.
    /// </summary>
    public void OpenPlay()
    {
        ZGSoundMgr.PlaySound("click_2");
        this.Open();
    }

    /// <summary>
    /// Every slot reads its count and reward step again.
    /// </summary>
    public void Refresh()
    {
        Transform gridTransform = this._grid.transform;
        for (int i = 0; i < gridTransform.childCount; i++)
        {
            ZGAchivementSlot slot = gridTransform.GetChild(i).GetComponent<ZGAchivementSlot>();
            if (slot != null)
            {
                slot.Refresh();
            }
        }
    }

    private void MakeSlot()
    {
        ZGExcelData_Achivement[] achivements = ZGDataContainer.GetAchivementsList();
        Transform gridTransform = this._grid.transform;
        Transform prefab = ZGDataContainer.GetPrefab("Achivement Slot");

        if (prefab == null)
        {
            ZGLog.LogError("ZGMenuProc_Achivement : no prefab Achivement Slot");
            return;
        }

        for (int i = 0; i < achivements.Length; i++)
        {
            Transform obj = GameObject.Instantiate(prefab);
            if (obj == null)
            {
                continue;
            }

            // Named by its code, so each slot can be told apart.
            obj.name = achivements[i].CODE;
            obj.parent = gridTransform;
            obj.localPosition = Vector3.zero;
            obj.localScale = Vector3.one;

            ZGAchivementSlot slot = obj.GetComponent<ZGAchivementSlot>();
            if (slot != null)
            {
                slot.Init(this._scrollView, ZGUIManager._instance, achivements[i]);
            }
        }

        this._grid.Reposition();
        if (this._scrollView != null)
        {
            this._scrollView.ResetPosition();
        }
    }
}
