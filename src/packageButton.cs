/*
 * Handles the sales-pack button by reading the pack descriptor in globalData.packageList, then
 * either claiming the free first pack from the server or starting a store purchase for one of
 * three paid packs. The free path runs firstPackage, which calls the PayFirstPack endpoint, grants
 * currency and powerups locally, saves, and swaps the sales panel for the confirmation panel. The
 * paid path either hands the product id to secondConfirm or buys at once, with a 30-second timeout
 * that closes the panel and shows an error popup if the loader is still visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class packageButton : MonoBehaviour
{
    public SecondConfirm secondConfirm;
    public GameObject mailConfirm;
    public GameObject salesPackage;
    public UILabel confirmTitle;
    public UILabel confirmContent;
    public MailConfirmButton confirmButton;
    public GameObject iapLoading;
    public PopupExtras popup;

    /// <summary>
    /// Keeps its current value when the descriptor matches none of the paid cases, so the previous
    /// or inspector value is used then.
    /// </summary>
    public string purchaseID = string.Empty;

    private void OnClick()
    {
        // The descriptor is parsed into keys "p" and "f"; a missing key converts to 0, because
        // Convert.ToInt32 of a null object returns 0.
        Hashtable ht = globalData.strToTable(globalData.packageList);
        int price100 = Convert.ToInt32(ht["p"]);
        int isFirstPack = Convert.ToInt32(ht["f"]);

        if (price100 == 1 && isFirstPack == 0) //0元大礼包
        {
            StartCoroutine(firstPackage());
            return;
        }

        // Example: p=1, f=2 gives "iappack11"; every f of 3 or more maps to "iappack12".
        if (price100 == 1 && isFirstPack == 1)
            purchaseID = "iappack10";
        else if (price100 == 1 && isFirstPack == 2)
            purchaseID = "iappack11";
        else if (price100 == 1 && isFirstPack >= 3)
            purchaseID = "iappack12";

        // Compared as the string "false"; any other value routes through the confirmation dialog
        // instead of buying directly.
        if (globalData.secondConfirm == "false")
        {
            Debug.Log("IAP Button On click apply purchase" + purchaseID);
            iapLoading.SetActive(true);
            IAP.PurchaseProduct(purchaseID);
            // Started after PurchaseProduct so the timeout covers the store flow; if something
            // hides iapLoading within 30 seconds, the timeout does nothing.
            StartCoroutine(disableIapLoading());
            Audio.Play(Audio.audioIns.category);
        }
        else
        {
            secondConfirm.ShowOn(purchaseID);
            Audio.Play(Audio.audioIns.category);
        }
    }

    IEnumerator disableIapLoading()
    {
        //超时没完成购买取消进度
        yield return new WaitForSeconds(30);
        // A loader still active after 30 seconds is treated as a failed purchase.
        if (iapLoading.activeInHierarchy == true)
        {
            iapLoading.SetActive(false);
            salesPackage.SetActive(false); 
            string desc;
            string header;
            desc = "网络异常";
            header = "请稍后再试";
            popup.ShowOn(PopupExtras.Show.showMessage, header, desc);
        }
    }

    IEnumerator firstPackage()
    {
        // "0" marks a server URL not yet fetched; the fixed half-second wait does not check that
        // getServerUrl finished.
        if (globalData.serverurl == "0")
        {
            GameObject.Find("globalData").SendMessage("getServerUrl"); yield return new WaitForSeconds(0.5f);
        }
        string url = string.Format("{0}/PayFirstPack?u={1}",
                                   globalData.serverurl, globalData.aid);
        Debug.Log("PayFirstPack url=" + url);
        WWW www = new WWW(url);
        yield return www;

        // On a transport error or a nonzero "s" status, nothing is granted and no message is
        // shown.
        if (string.IsNullOrEmpty(www.error))
        {
            string ret = www.text;
            Debug.Log("PayFirstPack?return=" + ret);
            Hashtable htRet = globalData.strToTable(ret);
            if (Convert.ToInt32(htRet["s"]) == 0)
            {
                // Currency is held encrypted, so each grant decrypts, adds the amount and
                // re-encrypts.
                Game.shekels = globalData.Encryptnum(globalData.Decryptionnum(Game.shekels) + 1000);
                Game.evilness = globalData.Encryptnum(globalData.Decryptionnum(Game.evilness) + 5);

                PowerupStocks.stocks[0]++; //邪恶导弹
                PowerupStocks.stocks[2]++; //资源爆炸
                PowerupStocks.stocks[1]++; //公主护盾
                // Persisted right after the stock changes, before the UI switches panels.
                Persistent.Save();

                string content = string.Empty;
                content += "\r\n金币" + " " + 1000 + "\r\n";
                content += "\r\n魂币" + " " + 5 + "\r\n";
                content += "\r\n邪恶导弹" + " x" + 1 + "\r\n";
                content += "\r\n超级资源" + " x" + 1 + "\r\n";
                content += "\r\n公主护盾" + " x" + 1 + "\r\n";

                confirmTitle.text = "已成功领取";
                confirmContent.text = content;
                salesPackage.SetActive(false);
                // Marks the shared confirmation panel as a pack receipt rather than mail.
                confirmButton.isMail = false;
                mailConfirm.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Sends the same PayFirstPack request, and on status 0 shows the receipt for a paid pack. It
    /// changes no balances or stocks, only the displayed amounts, which match the salesPackage
    /// labels for each tier; an unknown itemID yields empty content.
    /// </summary>
    IEnumerator packageCount(string itemID)
    {
        if (globalData.serverurl == "0")
        {
            GameObject.Find("globalData").SendMessage("getServerUrl"); yield return new WaitForSeconds(0.5f);
        }
        string url = string.Format("{0}/PayFirstPack?u={1}",
                                   globalData.serverurl, globalData.aid);
        Debug.Log("PayFirstPack url=" + url);
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            string ret = www.text;
            Debug.Log("PayFirstPack?return=" + ret);
            Hashtable htRet = globalData.strToTable(ret);
            if (Convert.ToInt32(htRet["s"]) == 0)
            {
                string content = string.Empty;
                if (itemID == "iappack10")
                {
                    content += "\r\n金币" + " " + 1000 + "\r\n";
                    content += "\r\n魂币" + " " + 10 + "\r\n";
                    content += "\r\n邪恶导弹" + " x" + 1 + "\r\n";
                    content += "\r\n超级资源" + " x" + 1 + "\r\n";
                    content += "\r\n公主护盾" + " x" + 1 + "\r\n";
                }
                else if (itemID == "iappack11")
                {
                    content += "\r\n金币" + " " + 3000 + "\r\n";
                    content += "\r\n魂币" + " " + 20 + "\r\n";
                    content += "\r\n邪恶导弹" + " x" + 2 + "\r\n";
                    content += "\r\n超级资源" + " x" + 2 + "\r\n";
                    content += "\r\n公主护盾" + " x" + 2 + "\r\n";
                }
                else if (itemID == "iappack12")
                {
                    content += "\r\n金币" + " " + 1000 + "\r\n";
                    content += "\r\n魂币" + " " + 60 + "\r\n";
                    content += "\r\n邪恶导弹" + " x" + 3 + "\r\n";
                    content += "\r\n超级资源" + " x" + 3 + "\r\n";
                    content += "\r\n公主护盾" + " x" + 3 + "\r\n";
                }
                iapLoading.SetActive(false);

                confirmTitle.text = "已成功购买";
                confirmContent.text = content;
                salesPackage.SetActive(false);
                confirmButton.isMail = false;
                mailConfirm.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Hides the loader after one second whatever the purchase state.
    /// </summary>
    IEnumerator disableLoading()
    {
        yield return new WaitForSeconds(1);
        iapLoading.SetActive(false);
    }
}
