/*
 * Drives a shop tile for rewarded video ads and the premium buff timer, and thisIndex picks the
 * role: 20 is the gold ad, 21 the second ad slot, and any other index shows the premium buff's
 * remaining time. Start and SetTime switch between the ad button and a countdown label, using the
 * cooldowns kept in ProgressGlobalData. Update recomputes the gold text once a second and calls
 * SetTime every frame. A click sets the slot's startMovieTime flag and cooldown before showing the
 * ad; if no ad is ready, a popup is given FreeGold or FreeCash by name instead.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class ProgressShopAdBox : ProgressShopItemBox
{
	public UILabel countLabel;

	public UILabel unitLabel;

	public UISprite adSprite;

	public UILabel labelRecv;

	public GameObject adViewObject;

	public UILabel timeLabel;

	public UITable table;

	public GameObject recvButton;

	public UISprite line;

	/// <summary>
	/// Seconds until the gold text is recomputed. It starts at zero, so the first Update recomputes
	/// at once, and it is then reset to one second of unscaled time.
	/// </summary>
	private float updateDelay;

	private void Start()
	{
		// A cooldown at or below zero means the ad can be watched, so the ad button shows instead
		// of the timer.
		if (thisIndex == 20)
		{
			if (ProgressGlobalData.instance.movieAdLeftTime <= 0f)
			{
				adViewObject.SetActive(true);
				timeLabel.gameObject.SetActive(false);
			}
			else
			{
				adViewObject.SetActive(false);
				timeLabel.gameObject.SetActive(true);
			}
		}
		else if (thisIndex == 21)
		{
			if (ProgressGlobalData.instance.movieAdLeftTime2 <= 0f)
			{
				adViewObject.SetActive(true);
				timeLabel.gameObject.SetActive(false);
			}
			else
			{
				adViewObject.SetActive(false);
				timeLabel.gameObject.SetActive(true);
			}
		}
	}

	private void Update()
	{
		if (thisIndex == 20)
		{
			updateDelay -= Time.unscaledDeltaTime;
			if (updateDelay <= 0f)
			{
				// The base reward is sixty times the per-monster gold of the current wave, and the
				// bonus multiplier adds a second term. For example, 1000 gold with a 0.5
				// multiplier shows "1000 + 500" after NumberConverter formatting.
				double gold = ProgressFomulaManager.calculateGainGoldDestroyMonster(ProgressManager.instance.curWave) * 60.0;
				double addedRewardAtAcce = VideoAdManager.GetAddedRewardAtAcce();
				addedRewardAtAcce = gold * addedRewardAtAcce;
				if (addedRewardAtAcce > 0.0)
				{
					countLabel.text = string.Format("{0} + {1}", NumberConverter.Convert(gold), NumberConverter.Convert(addedRewardAtAcce));
				}
				else
				{
					countLabel.text = NumberConverter.Convert(gold);
				}
				updateDelay = 1f;
				table.Reposition();
			}
		}
		if (ProgressGlobalData.instance.startMovieTime && thisIndex == 20)
		{
			SetTime();
		}
		else if (ProgressGlobalData.instance.startMovieTime2 && thisIndex == 21)
		{
			SetTime();
		}
		else
		{
			SetTime();
		}
	}

	private void SetTime()
	{
		int minutes = 0;
		int seconds = 0;
		if (thisIndex == 20)
		{
			// The cast truncates before dividing, so 125.7 seconds becomes 125 and shows as
			// "02:05".
			minutes = (int)ProgressGlobalData.instance.movieAdLeftTime / 60;
			seconds = (int)ProgressGlobalData.instance.movieAdLeftTime % 60;
			// Once the cooldown runs out the ad button comes back; only ShowAd hides it again.
			if (ProgressGlobalData.instance.movieAdLeftTime <= 0f)
			{
				adViewObject.SetActive(true);
				timeLabel.gameObject.SetActive(false);
			}
			timeLabel.text = $"{minutes:00}:{seconds:00}";
		}
		else if (thisIndex == 21)
		{
			minutes = (int)ProgressGlobalData.instance.movieAdLeftTime2 / 60;
			seconds = (int)ProgressGlobalData.instance.movieAdLeftTime2 % 60;
			if (ProgressGlobalData.instance.movieAdLeftTime2 <= 0f)
			{
				adViewObject.SetActive(true);
				timeLabel.gameObject.SetActive(false);
			}
			timeLabel.text = $"{minutes:00}:{seconds:00}";
		}
		else
		{
			double remainTime = ProgressBuffManager.instance.GetRemainTime(ProgressBuffManager.BUFF_PREMIUM);
			// With no active premium buff, the count label is hidden and the description pivot
			// becomes Left. The activeSelf checks make each switch happen only once.
			if (remainTime <= 0.0)
			{
				if (countLabel.gameObject.activeSelf)
				{
					descLabel.pivot = UIWidget.Pivot.Left;
					countLabel.gameObject.SetActive(false);
				}
				return;
			}
			if (!countLabel.gameObject.activeSelf)
			{
				descLabel.pivot = UIWidget.Pivot.TopLeft;
				countLabel.gameObject.SetActive(true);
			}
			// For example, 7384.5 seconds gives hours 2, leaves 184.5, then minutes 3 and seconds
			// 4, shown as "2:03:04".
			int hours = (int)remainTime / 60 / 60;
			remainTime -= hours * 3600;
			minutes = (int)remainTime / 60;
			seconds = (int)remainTime % 60;
			countLabel.text = $"{hours}:{minutes:00}:{seconds:00}";
		}
	}

	public override void Refresh()
	{
		base.Refresh();
		SetTime();
	}

	protected override void SetType(ShopItemType type)
	{
		itemType = type;
		switch (itemType)
		{
		case ShopItemType.movie:
		{
			if (thisIndex == 20)
			{
				itemIcon.spriteName = "Img_UI_CashItem06";
				// This first value uses the core dungeon's stage, while Update later uses the
				// current wave.
				double gold = ProgressFomulaManager.calculateGainGoldDestroyMonster(ProgressGlobalData.instance.playInfo_CoreDungeon.currentDungeonStage) * 60.0;
				double addedRewardAtAcce = VideoAdManager.GetAddedRewardAtAcce();
				addedRewardAtAcce = gold * addedRewardAtAcce;
				if (addedRewardAtAcce > 0.0)
				{
					countLabel.text = string.Format("{0} + {1}", NumberConverter.Convert(gold), NumberConverter.Convert(addedRewardAtAcce));
				}
				else
				{
					countLabel.text = NumberConverter.Convert(gold);
				}
				nameLabel.text = ProgressStringSet.instance.GetString(58);
				unitLabel.text = "G";
				descLabel.text = ProgressStringSet.instance.GetString(506);
				adSprite.spriteName = "Img_UI_go_commercial";
				descLabel.width = 425;
				line.width = 450;
				buttonLabel.text = ProgressStringSet.instance.GetString(70);
				labelRecv.text = ProgressStringSet.instance.GetString(304);
				recvButton.SetActive(false);
			}
			else
			{
				nameLabel.text = ProgressStringSet.instance.GetString(58);
				// The second ad slot's reward is a fixed 10, with the same bonus multiplier
				// applied.
				double crystals = 10.0;
				double addedRewardAtAcce = VideoAdManager.GetAddedRewardAtAcce();
				addedRewardAtAcce = crystals * addedRewardAtAcce;
				if (addedRewardAtAcce > 0.0)
				{
					countLabel.text = string.Format("{0} + {1}", NumberConverter.Convert(10.0), NumberConverter.Convert(addedRewardAtAcce));
				}
				else
				{
					countLabel.text = NumberConverter.Convert(10.0);
				}
				if (ProgressGlobalData.instance.lang == GameLanguege.kr || ProgressGlobalData.instance.lang == GameLanguege.jp)
				{
					unitLabel.text = ProgressStringSet.instance.GetString(158);
				}
				else
				{
					unitLabel.text = string.Empty;
				}
				descLabel.text = ProgressStringSet.instance.GetString(57);
				adSprite.spriteName = "Img_UI_go_commercial";
				descLabel.width = 425;
				line.width = 450;
				buttonLabel.text = ProgressStringSet.instance.GetString(70);
				labelRecv.text = ProgressStringSet.instance.GetString(304);
				recvButton.SetActive(false);
			}
			break;
		}
		case ShopItemType.buff:
			descLabel.text = db.desc;
			break;
		}
	}

	public override void OnClickThis()
	{
		if (thisIndex == 20)
		{
			// While an ad flag is set for this slot, further clicks are ignored.
			if (ProgressGlobalData.instance.startMovieTime)
			{
				return;
			}
			ShowAd();
		}
		else if (thisIndex == 21)
		{
			if (ProgressGlobalData.instance.startMovieTime2)
			{
				return;
			}
			ShowAd();
		}
		else if (itemType == ShopItemType.buff)
		{
			ProgressPopupManager.instance.OpenPopup("Progress Buy Time Buff Popup", db.name, string.Empty, null, ProgressStringSet.instance.GetString(150));
		}
	}

	public void OnClickRecive()
	{
	}

	private void ShowAd()
	{
		if (thisIndex == 20)
		{
			// The flag and cooldown are set before the ad is shown, so an unavailable ad still
			// starts the countdown.
			ProgressGlobalData.instance.startMovieTime = true;
		}
		else if (thisIndex == 21)
		{
			ProgressGlobalData.instance.startMovieTime2 = true;
		}
		ProgressGlobalData.instance.InitMovieAd(thisIndex);
		adViewObject.SetActive(false);
		timeLabel.gameObject.SetActive(true);
		if (thisIndex == 20)
		{
			if (VideoAdManager.isReady)
			{
				VideoAdManager.ShowUnityVideo();
			}
			else
			{
				// FreeGold is named by string here, so renaming that method means changing this
				// string too.
				ProgressPopupManager.instance.OpenPopup(string.Empty, ProgressStringSet.instance.GetString(529), this, ProgressStringSet.instance.GetString(148), "FreeGold");
			}
		}
		else if (thisIndex == 21)
		{
			if (AppLovin.IsIncentInterstitialReady())
			{
				AppLovin.ShowRewardedInterstitial();
			}
			else
			{
				ProgressPopupManager.instance.OpenPopup(string.Empty, ProgressStringSet.instance.GetString(529), this, ProgressStringSet.instance.GetString(148), "FreeCash");
			}
		}
	}

	private void FreeGold()
	{
		// This method is reached only through the name passed to the popup in ShowAd.
		VideoAdManager.RewardGold();
	}

	private void FreeCash()
	{
		// Requests the next rewarded interstitial before granting the crystals.
		AppLovin.LoadRewardedInterstitial();
		VideoAdManager.RewardCrystals();
	}
}
