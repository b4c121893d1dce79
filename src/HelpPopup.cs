/*
 * Shows a paged how-to-play guide in Korean, Japanese or a default English set. Each Help entry
 * holds one language's root object and its pages. HelpPopup uses locals[0] for kr, locals[1] for
 * jp and locals[2] otherwise, activates that root, then steps a page counter through OnNextPage.
 * OnNextPage shows the matching page, sets the page's subtitle and icon, and closes the popup once
 * the counter passes the last page. The locals list therefore needs at least three entries in that
 * order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class Help
{
    public GameLanguege lang;
    public GameObject rootObj;
	public List<GameObject>		pages = new List<GameObject>();

    /// <summary>
    /// Activates only the page at the given index and deactivates the rest. An index at or past
    /// pages.Count closes the current popup instead and leaves the pages untouched, and an empty
    /// list closes on the first call.
    /// </summary>
    public void OpenPage(int page)
    {
        if (page >= pages.Count)
        {
            ProgressPopupManager.instance.ClosePopup();
            return;
        }
        for (int i = 0; i < pages.Count; i++)
        {
            if (page == i)
            {
                pages[i].SetActive(true);
            }
            else
            {
                pages[i].SetActive(false);
            }
        }
    }
}


public class HelpPopup : ProgressOneButtonPopup 
{
    public List<Help> locals = new List<Help>();
    public UISprite            smallTitleSprite;
    public UILabel             smallTitleLabel;
    public UILabel             pageLabel;

	/// <summary>
	/// Starts at -1 so the first OnNextPage call, made from Start, lands on page 0.
	/// </summary>
	private int					page = -1;

	void Start()
	{
		if (ProgressGlobalData.instance.lang == GameLanguege.kr)
		{
            titleLabel.text	                            = "도움말";
			// The inherited close button is relabelled here to act as the next button.
			closeLabel.text	                            = "다음";
            locals[0].rootObj.SetActive(true);
		}
        else if (ProgressGlobalData.instance.lang == GameLanguege.jp)
        {
            titleLabel.text                             = "しくじり勇者の遊び方";
            closeLabel.text                             = "りょーかい!";
            locals[1].rootObj.SetActive(true);
        }
		else
		{
		    titleLabel.text	                            = "How To Play";
			closeLabel.text	                            = "Next";
            locals[2].rootObj.SetActive(true);
		}

		OnNextPage();
	}

	void Update ()
    {
        
	}
	
	public void OnNextPage()
	{
		// The counter also advances past the last page. For a language with 5 pages, the sixth
		// call gives page 5 and OpenPage closes the popup. No branch below matches, so the
		// subtitle keeps its page 4 text and the counter label reads 6/5.
		page++;
        if (ProgressGlobalData.instance.lang == GameLanguege.kr)
        {            
            locals[0].OpenPage(page);            
        }
        else if (ProgressGlobalData.instance.lang == GameLanguege.jp)
        {
            locals[1].OpenPage(page);            
        }
        else
        {
            locals[2].OpenPage(page);            
        }
        // Icons and subtitles are keyed to page numbers 0 to 4 for every language; only the text
        // differs.
        if (page == 0)
        {
            smallTitleSprite.spriteName = "Img_UI_Class_MagicianClass01";
            if (ProgressGlobalData.instance.lang == GameLanguege.jp)
            {
                smallTitleLabel.text = "ゴールドについて";
            }
            else if (ProgressGlobalData.instance.lang == GameLanguege.kr)
            {
                smallTitleLabel.text = "'골드'란?";
            }
            else 
            {
                smallTitleLabel.text = "About Gold";
            }
        }
        else if (page == 1)
        {
            smallTitleSprite.spriteName = "Img_UI_Class_SwordmanClass01";
            if (ProgressGlobalData.instance.lang == GameLanguege.jp)
            {
                smallTitleLabel.text = "魔法について";
            }
            else if (ProgressGlobalData.instance.lang == GameLanguege.kr)
            {
                smallTitleLabel.text = "'스킬'이란?";
            }
            else
            {
                smallTitleLabel.text = "About Magic";                
            }
        }
        else if (page == 2)
        {
            smallTitleSprite.spriteName = "Img_UI_Class_Gorong01";
            if (ProgressGlobalData.instance.lang == GameLanguege.jp)
            {
                smallTitleLabel.text = "ニャンコインとは";
            }
            else if (ProgressGlobalData.instance.lang == GameLanguege.kr)
            {
                smallTitleLabel.text = "냥코'란?";
            }
            else
            {
                smallTitleLabel.text = "About CatCoin";                
            }
        }
        else if (page == 3)
        {
            smallTitleSprite.spriteName = "Img_UI_Class_ArcherClass01";
            if (ProgressGlobalData.instance.lang == GameLanguege.jp)
            {
                smallTitleLabel.text = "魔道具について";
            }
            else if (ProgressGlobalData.instance.lang == GameLanguege.kr)
            {
                smallTitleLabel.text = "'오파츠'란?";
            }
            else
            {
                smallTitleLabel.text = "Abount Ooparts";                
            }
        }
        else if (page == 4)
        {
            smallTitleSprite.spriteName = "Img_UI_Class_ArcherClass01";
            if (ProgressGlobalData.instance.lang == GameLanguege.jp)
            {
                smallTitleLabel.text = "数字の表記法について";
            }
            else if (ProgressGlobalData.instance.lang == GameLanguege.kr)
            {
                smallTitleLabel.text = "숫자표기법";
            }
            else
            {
                smallTitleLabel.text = "About the notation of numbers";                
            }
        }

        // Centres icon and subtitle as one row with no gap. The int widths are summed and halved
        // with integer division before the result becomes a float.
        float totalWidth = (smallTitleSprite.width + smallTitleLabel.width) / 2;
        float x = -totalWidth;
        smallTitleSprite.transform.localPosition = new Vector3(x + smallTitleSprite.width / 2, 0);
        smallTitleLabel.transform.localPosition = new Vector3(x + smallTitleSprite.width + smallTitleLabel.width / 2, 0);

        // The total is fixed at 5 and is not taken from pages.Count.
        pageLabel.text = string.Format("{0}/{1}", page + 1, 5);
	}
}
