/*
 * Shows the player's unread mail as a scrolling list of claimable gift boxes and claims them one
 * at a time from the server. Start asks for the mailbox. The shared Recv callback tells the check
 * reply from the open reply by its PID: the check reply fills mail and builds the boxes. Clicking
 * a box goes through OpenMail, which remembers the slot in sendSlotNumber and locks the buttons
 * until the open reply removes that box and unlocks them. Closing through OnClickThis or the close
 * callback sets the global isCloseGiftPopup flag.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using BestHTTP;

public class GiftBoxPopup : ProgressOneButtonPopup
{	
	public GameObject				giftBoxPrefab;
	public UIScrollView				scrollView;
	public UIGrid					grid;
	public List<ProgressGiftBox>	boxList = new List<ProgressGiftBox>();

	private int						giftCount;

	public List<ProgressMail>		mail;
	public List<ProgressGiftData>	gift;

	private int						sendSlotNumber;
	
	private bool					isOpened = false;

    public UISprite                 titleIcon;
	
	void Start() 
	{
		Send(0);
		SetClose();
        // Centres the icon and title as one row with a 5 unit gap. The widths are ints, so the sum
        // is halved with integer division. With an icon of 40 and a label of 100, totalWidth is
        // 72, the icon centre is -52 and the label centre is 23.
        float totalWidth = (titleIcon.width + titleLabel.width + 5) / 2;
        float x = -totalWidth;
        titleIcon.transform.localPosition = new Vector3(x + titleIcon.width / 2, titleIcon.transform.localPosition.y, 0);
        titleLabel.transform.localPosition = new Vector3(x + titleIcon.width + 5f + titleLabel.width / 2, titleLabel.transform.localPosition.y, 0);
    }

	void Update () 
	{
		
	}
	
	#region 보상 수령 가능한 페이지 만들기

	private void SetClose()
	{
		// Adds CloseThisPopup to the inherited onClosedCallback, so the flag is also set whenever
		// that callback fires, not only through OnClickThis.
		onClosedCallback += CloseThisPopup;
	}

	private void CloseThisPopup()
	{
		ProgressGlobalData.instance.isCloseGiftPopup = true;
	}

	public override void OnClickThis ()
	{
		base.OnClickThis ();
		ProgressGlobalData.instance.isCloseGiftPopup = true;
	}

	private void SetPage()
	{
		for (int i=0; i<mail.Count; i++)
		{
			// Only mail whose isread is the string "false" gets a box. The slot number is the
			// 1-based mail position, while names count down: with 3 mails, mail 0 gets slot 1 and
			// the name "03".
			if (mail[i].isread == "false")
			{
				ProgressGiftBox newBox = NGUITools.AddChild(grid.gameObject, giftBoxPrefab).GetComponent<ProgressGiftBox>();
                newBox.name = string.Format("{0:00}", mail.Count - i);
				// "-1" is passed when the mail carries no commentid.
				string _commentid = "-1";
				if (mail[i].commentid != null)
				{
					_commentid = mail[i].commentid.ToString();
				}
                newBox.Init(i + 1, mail[i].itemid.ToString(), mail[i].comment.ToString(), mail[i].itemcount.ToString(), _commentid, this, "OpenMail");
				boxList.Add(newBox);
			}
		}
	    grid.Reposition();
        scrollView.ResetPosition();
	}
	
	private void OpenMail(int slotNumber)
	{
		// Locks every box so a second open can't be sent before Recv answers. Recv unlocks them
		// whatever the reply status is.
		for (int i=0; i<boxList.Count; i++)
		{
			if (boxList[i].button.enabled)
			{
				boxList[i].button.enabled = false;
			}
		}
		sendSlotNumber	= slotNumber;
		ProgressQuerryController.instance.UserMailOpen(ProgressUserAccountManager.instance.userid, slotNumber, Recv);
	}

	private void Send(int message)
	{
		ProgressQuerryController.instance.UserMailCheck(ProgressUserAccountManager.instance.userid, Recv);
	}
	
	private void Recv(PID pid, BestHTTP.HTTPRequestStates state, string jsonData) 
	{
		if(pid == PID.PROGRESS_USER_MAIL_CHECK)
		{
			// A request that did not finish is not parsed; a newly constructed packet takes its
			// place.
			ProgressMsgPacket recv = state == HTTPRequestStates.Finished ? JsonMapper.ToObject<ProgressMsgPacket>(jsonData) : new ProgressMsgPacket();
			if(recv.status == "ok") 
			{
				// When data arrives as a JSON string rather than an object, its contents are
				// wrapped as {"data":...} and parsed again. This lets both shapes reach
				// ProgressMailBoxPacket the same way.
				string originData = jsonData.Contains("\"data\":\"") ? "{\"data\":" + JsonMapper.ToObject<ProgressCommonMsgPacket>(jsonData).data + "}" : jsonData;
				ProgressMailBoxPacket getData = JsonMapper.ToObject<ProgressMailBoxPacket>(originData);
				if (getData.data.count >0)
				{
					mail	= getData.data.mail;
					SetPage();
				}
			}
			else
			{
			}
		}
		else if(pid == PID.PROGRESS_USER_MAIL_OPEN)
		{
			ProgressMsgPacket recv = state == HTTPRequestStates.Finished ? JsonMapper.ToObject<ProgressMsgPacket>(jsonData) : new ProgressMsgPacket();				
			if(recv.status == "ok") 
			{
                // The reply carries no slot of its own, so the box is found through the
                // sendSlotNumber stored by OpenMail.
                ProgressGiftBox _box = boxList.Find((box) => box.slotNumber == sendSlotNumber);
                if (_box != null)
				{
                    _box.Reward();
                    boxList.Remove(_box);				    
                    _box.Remove();
				}
			}
            for (int i = 0; i < boxList.Count; i++)
            {
                if (boxList[i].button.enabled == false)
                {
                    boxList[i].button.enabled = true;
                }
            }
            grid.Reposition();
            scrollView.ResetPosition();
		}
	}
	#endregion
	
}
