/*
 * Lays out the sales-pack panel each time it is enabled, from the same globalData.packageList
 * descriptor that packageButton reads. An "err" descriptor collapses the panel to a centred,
 * enlarged error message. Otherwise the price, button and five reward slots are shown again and
 * filled for one of five cases chosen by "p" and "f". The amounts shown match what packageButton
 * grants or reports for the same case.
 */
using System;
using System.Collections;
using UnityEngine;

public class salesPackage : MonoBehaviour
{
    /// <summary>
    /// Needs at least five entries, each with a child named "num" carrying a UILabel; slots 0 and 1
    /// show the two currency amounts, slots 2 to 4 the powerup counts.
    /// </summary>
    public GameObject[] buttonGroups;
    public GameObject salesTick;
    public UILabel desc;
    public UILabel price;
    public GameObject button;
    /// <summary>
    /// Mirrors whether the panel is enabled.
    /// </summary>
    public bool isShow;

    void OnDisable()
    {
        isShow = false;
    }

    void OnEnable()
    {
        isShow = true;
        // The literal "err" is handled before parsing, so strToTable never sees it.
        if (globalData.packageList == "err")
        {
            price.gameObject.SetActive(false);
            button.SetActive(false);
            foreach (GameObject o in buttonGroups)
            {
                o.SetActive(false);
            }
            desc.transform.localPosition = new Vector3(0, 0, 0);
            desc.transform.localScale = new Vector3(75, 75, 1);
            desc.text = "网络异常, 请稍后再试";
            return;
        }

        // For a p other than 0 or 1, or p=1 with a negative f, no branch below runs, so the panel
        // shows with whatever text and labels were last set.
        Hashtable ht = globalData.strToTable(globalData.packageList);
        int price100 = Convert.ToInt32(ht["p"]);
        int isFirstPack = Convert.ToInt32(ht["f"]);

        // Shows again what an earlier "err" pass or p=0 pass hid, since the object may be enabled
        // many times.
        price.gameObject.SetActive(true);
        button.SetActive(true);
        foreach (GameObject o in buttonGroups)
        {
            o.SetActive(true);
        }

        // Restores the normal layout after the error layout.
        desc.transform.localPosition = new Vector3(0, 325, 0);
        desc.transform.localScale = new Vector3(60, 60, 1);
        // p=0: rewards are listed, but both price and button stay hidden, so nothing can be
        // claimed here.
        if (price100 == 0) //限时买送
        {
            desc.text = "任意充值后即可领取超值大礼包";
            buttonGroups[0].transform.FindChild("num").GetComponent<UILabel>().text = 1000.ToString();
            buttonGroups[1].transform.FindChild("num").GetComponent<UILabel>().text = 5.ToString();
            buttonGroups[2].transform.FindChild("num").GetComponent<UILabel>().text = "x1";
            buttonGroups[3].transform.FindChild("num").GetComponent<UILabel>().text = "x1";
            buttonGroups[4].transform.FindChild("num").GetComponent<UILabel>().text = "x1";
            price.gameObject.SetActive(false);
            button.SetActive(false);
        }
        else if (price100 == 1 && isFirstPack == 0) //限时买送
        {
            // p=1, f=0: the free pack; the button shows the receive sprite with the price hidden,
            // and a click runs firstPackage.
            desc.text = "任意充值后即可领取超值大礼包";
            buttonGroups[0].transform.FindChild("num").GetComponent<UILabel>().text = 1000.ToString();
            buttonGroups[1].transform.FindChild("num").GetComponent<UILabel>().text = 5.ToString();
            buttonGroups[2].transform.FindChild("num").GetComponent<UILabel>().text = "x1";
            buttonGroups[3].transform.FindChild("num").GetComponent<UILabel>().text = "x1";
            buttonGroups[4].transform.FindChild("num").GetComponent<UILabel>().text = "x1";
            price.gameObject.SetActive(false);
            button.GetComponent<UISprite>().spriteName = "gui_mail_receive";
        }
        else if (price100 == 1 && isFirstPack == 1) //超值恶魔
        {
            // Paid tiers swap the title sprite; the free cases leave whatever sprite was last set.
            salesTick.GetComponent<UISprite>().spriteName = "gui_sales_title_next";
            desc.text = "超值邪恶礼包(限购一次)";
            buttonGroups[0].transform.FindChild("num").GetComponent<UILabel>().text = 1000.ToString();
            buttonGroups[1].transform.FindChild("num").GetComponent<UILabel>().text = 10.ToString();
            buttonGroups[2].transform.FindChild("num").GetComponent<UILabel>().text = "x1";
            buttonGroups[3].transform.FindChild("num").GetComponent<UILabel>().text = "x1";
            buttonGroups[4].transform.FindChild("num").GetComponent<UILabel>().text = "x1";
            // Prices are literal per tier: f=1 shows ¥6, f=2 shows ¥18, and f of 3 or more shows
            // ¥30.
            price.text = "¥6";
            button.GetComponent<UISprite>().spriteName = "menus_iap_button_blank";
        }
        else if (price100 == 1 && (isFirstPack == 2)) //超值反派
        {
            salesTick.GetComponent<UISprite>().spriteName = "gui_sales_title_next";
            desc.text = "超值反派礼包(限购一次)";
            buttonGroups[0].transform.FindChild("num").GetComponent<UILabel>().text = 3000.ToString();
            buttonGroups[1].transform.FindChild("num").GetComponent<UILabel>().text = 20.ToString();
            buttonGroups[2].transform.FindChild("num").GetComponent<UILabel>().text = "x2";
            buttonGroups[3].transform.FindChild("num").GetComponent<UILabel>().text = "x2";
            buttonGroups[4].transform.FindChild("num").GetComponent<UILabel>().text = "x2";
            price.text = "¥18";
            button.GetComponent<UISprite>().spriteName = "menus_iap_button_blank";
        }
        else if (price100 == 1 && (isFirstPack >= 3)) //邪恶礼包
        {
            salesTick.GetComponent<UISprite>().spriteName = "gui_sales_title_next";
            desc.text = "终极大恶魔礼包";
            buttonGroups[0].transform.FindChild("num").GetComponent<UILabel>().text = 1000.ToString();
            buttonGroups[1].transform.FindChild("num").GetComponent<UILabel>().text = 60.ToString();
            buttonGroups[2].transform.FindChild("num").GetComponent<UILabel>().text = "x3";
            buttonGroups[3].transform.FindChild("num").GetComponent<UILabel>().text = "x3";
            buttonGroups[4].transform.FindChild("num").GetComponent<UILabel>().text = "x3";
            price.text = "¥30";
            button.GetComponent<UISprite>().spriteName = "menus_iap_button_blank";
        }
    }
}
