/*
 * Marks a seven-day attendance board. Init stores the reward table, reads the last attended day
 * from ObscuredPrefs and saves nth when it differs. SetChecked then gives each slot under the grid
 * its day's string id, reward and checked state. OpenGiftBox closes the popup through the base
 * click before opening the gift box in the option menu.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class AttendPopup : ProgressOneButtonPopup
{
    public UIGrid grid;
    int lastAttendDay;
    List<ProgressAttendSlot> attendSlotlist;
    ProgressAttendTable mRewardTable;

    public UILabel giftLabel;
    private void Start()
    {
        SetClose();
        closeLabel.text = ProgressStringSet.instance.GetString(150);
        giftLabel.text = ProgressStringSet.instance.GetString(101);
    }


    private void Update()
    {
    }



    void SetClose()
    {
    }

    void CloseThisPopup()
    {
    }

    public override void OnClickThis()
    {
        base.OnClickThis();
    }

    public void OpenGiftBox()
    {
        base.OnClickThis();
        ProgressManager.instance.uiManager.optionMenu.GetComponent<ProgressOption>().OnClickGiftBox();
    }
    public void Init(int nth, ProgressAttendTable rewardtable)
    {
        mRewardTable = rewardtable;

        // Defaults to 0 when nothing is saved. A saved value equal to nth skips the write below.
        lastAttendDay = ObscuredPrefs.GetInt("lastAttendDay", 0);

        // Slots come in hierarchy order under the grid, and slot i takes the reward for day i + 1.
        attendSlotlist = new List<ProgressAttendSlot>(grid.GetComponentsInChildren<ProgressAttendSlot>());

        if (lastAttendDay == nth)
        {
            SetChecked();
            return;
        }

        lastAttendDay = nth;
        SetChecked();
        ObscuredPrefs.SetInt("lastAttendDay", lastAttendDay);
    }

    void SetChecked()
    {
        int[] stringRef = {
            mRewardTable.string_ref_1,
            mRewardTable.string_ref_2,
            mRewardTable.string_ref_3,
            mRewardTable.string_ref_4,
            mRewardTable.string_ref_5,
            mRewardTable.string_ref_6,
            mRewardTable.string_ref_7 };
        int[] rewardItemid = {
            mRewardTable.reward_itemid_1,
            mRewardTable.reward_itemid_2,
            mRewardTable.reward_itemid_3,
            mRewardTable.reward_itemid_4,
            mRewardTable.reward_itemid_5,
            mRewardTable.reward_itemid_6,
            mRewardTable.reward_itemid_7 };
        int[] rewardItemcount = {
            mRewardTable.reward_itemcount_1,
            mRewardTable.reward_itemcount_2,
            mRewardTable.reward_itemcount_3,
            mRewardTable.reward_itemcount_4,
            mRewardTable.reward_itemcount_5,
            mRewardTable.reward_itemcount_6,
            mRewardTable.reward_itemcount_7};

        // The arrays hold seven entries, so the grid must contain at most seven slots. A slot is
        // checked when its index is below lastAttendDay: with day 3, slots 0 to 2 are checked.
        for (int i = 0; i < attendSlotlist.Count; i++)
        {
            attendSlotlist[i].number = stringRef[i];
            attendSlotlist[i].Set((ProgressPrizeType)rewardItemid[i], rewardItemcount[i], i < lastAttendDay);
        }
    }
}
