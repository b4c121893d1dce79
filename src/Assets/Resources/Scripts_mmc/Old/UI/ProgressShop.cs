/*
 * Builds the shop's item boxes into one grid per tab and refreshes them in place. OpenShopPage
 * rebuilds only when the tab differs from the last one opened; asking for the same tab again calls
 * Refresh on the existing boxes. Each tab reads its entries from the global shop data by tab
 * number, orders or filters them, and picks a prefab and ShopItemType for each before Init. After
 * a rebuild, the grid and scroll view are repositioned.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressShop : MonoBehaviour {
    public UIScrollView shopScrollView;
    public UIGrid shopGrid;
    private bool initShop = false;

    public GameObject[] boxPrefab;

    List<ProgressShopItemBox> listShopItemBox = new List<ProgressShopItemBox>();

    /// <summary>
    /// Starts at -1, so the first call builds any tab instead of refreshing an empty list.
    /// </summary>
    private int oldPage = -1;

    void Start()
    {        
    }

    void Update () {	
	}

    public void Open(int page = 0)
    {
        OpenShopPage(page);
    }

    public void OpenShopPage(int page)
    {
        if (oldPage != page)
        {
            OpenTab(page);
            oldPage = page;
        }
        else
        {
            RefreshShop();
        }
    }

    /// <summary>
    /// Pages 0 to 2 read shop tabs 1 to 3, and page 3 builds fixed ad boxes. Any other number
    /// leaves the grid empty.
    /// </summary>
    void OpenTab(int page)
    {
        RemoveAll();

        if (page == 0)
        {
            CashPage();
        }
        else if (page == 1)
        {
            PackagePage();
        }
        else if (page == 2)
        {
            ItemPage();
        }
        else if (page == 3)
        {            
            AdPage();
        }

        ResetPosition();
    }

    public void ResetPosition()
    {
        shopGrid.Reposition();
        shopScrollView.ResetPosition();
    }

    void RemoveAll()
    {
        for (int i = 0; i < listShopItemBox.Count; i++)
        {
            listShopItemBox[i].Remove();
        }
        listShopItemBox.Clear();
    }

    void CashPage()
    {
        List<xmlProgressShopData> sortList = ProgressGlobalData.instance.FindShopItemBytap(1);
        // Sorts ascending by tap_order; the subtraction gives a negative, zero or positive result
        // as Sort expects.
        sortList.Sort(delegate (xmlProgressShopData left, xmlProgressShopData right)
        {
            return left.tap_order - right.tap_order;
        });

        for (int i = 0; i < sortList.Count; i++)
        {
            GameObject t_boxPrefab = null;
            if (sortList[i].index == 33)
            {
                t_boxPrefab = boxPrefab[3];
            }
            else
                t_boxPrefab = boxPrefab[0];

            ProgressShopItemBox box = NGUITools.AddChild(shopGrid.gameObject, t_boxPrefab ).GetComponent<ProgressShopItemBox>();
            
            // After sorting, the first entry (lowest tap_order) is typed as gold. The entry with
            // index 33 uses boxPrefab[3] and the buff type, and every other entry is crystal with
            // boxPrefab[0].
            if (i == 0)
                box.Init(ProgressShopItemBox.ShopItemType.gold, sortList[i].index);
            else if (sortList[i].index == 33)
            {
                box.Init(ProgressShopItemBox.ShopItemType.buff, sortList[i].index);
            }
            else
                box.Init(ProgressShopItemBox.ShopItemType.crystal, sortList[i].index);
            listShopItemBox.Add(box);
        }
    }
    void PackagePage()
    {
        List<xmlProgressShopData> sortList = ProgressGlobalData.instance.FindShopItemBytap(2);

        int OnlyOnce_index = 0;
        sortList.Sort(delegate (xmlProgressShopData left, xmlProgressShopData right)
        {
            return left.tap_order - right.tap_order;
        });
        // An entry is shown only when its tap_order equals its position plus one, so a gap or
        // repeat in the sorted orders drops every entry from that point on. Orders 1 and 2 are
        // never shown. In the last four positions, an entry is skipped when packetShop.onlyOne at
        // its position minus 7 is true; with 11 entries, positions 7 to 10 map to onlyOne[0] to
        // onlyOne[3].
        for (OnlyOnce_index = 0; OnlyOnce_index < sortList.Count; OnlyOnce_index++)
        {
            if (sortList[OnlyOnce_index].tap_order == OnlyOnce_index + 1)
            {
                if (sortList[OnlyOnce_index].tap_order < 3)
                    continue;
                if (OnlyOnce_index >= sortList.Count - 4 && ProgressGlobalData.instance.packetShop.onlyOne[OnlyOnce_index - 7]) 
                    continue;
                ProgressShopItemBox box = NGUITools.AddChild(shopGrid.gameObject, boxPrefab[0]).GetComponent<ProgressShopItemBox>();
                box.Init(ProgressShopItemBox.ShopItemType.pack, sortList[OnlyOnce_index].index);
                listShopItemBox.Add(box);
            }
        }
    }

    /// <summary>
    /// Keeps the order returned by FindShopItemBytap, with no sort.
    /// </summary>
    void ItemPage()
    {
        List<xmlProgressShopData> sortList = ProgressGlobalData.instance.FindShopItemBytap(3);

        for (int i = 0; i < sortList.Count; i++)
        {
            ProgressShopItemBox box = NGUITools.AddChild(shopGrid.gameObject, boxPrefab[1]).GetComponent<ProgressShopItemBox>();
            box.Init(ProgressShopItemBox.ShopItemType.item, sortList[i].index);
            listShopItemBox.Add(box);
        }
    }

    /// <summary>
    /// Builds two movie boxes with shop indices 21 and 20, in that order.
    /// </summary>
    void AdPage()
    {
        ProgressShopItemBox gemMovieBox = NGUITools.AddChild(shopGrid.gameObject, boxPrefab[2]).GetComponent<ProgressShopItemBox>();
        gemMovieBox.Init(ProgressShopItemBox.ShopItemType.movie, 21);
        listShopItemBox.Add(gemMovieBox);

        ProgressShopItemBox goldMovieBox = NGUITools.AddChild(shopGrid.gameObject, boxPrefab[2]).GetComponent<ProgressShopItemBox>();
        goldMovieBox.Init(ProgressShopItemBox.ShopItemType.movie, 20);
        listShopItemBox.Add(goldMovieBox);
    }

    /// <summary>
    /// Refreshes the boxes already built for the current tab without rebuilding them.
    /// </summary>
    public void RefreshShop()
    {
        for (int i= 0; i< listShopItemBox.Count; i++)
        {
            listShopItemBox[i].Refresh();
        }
    }
}
