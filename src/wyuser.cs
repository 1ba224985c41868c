/*
 * Keeps this object active only for three listed app channels; otherwise it deactivates itself
 * whenever enabled.
 */
using UnityEngine;

public class wyuser : MonoBehaviour {
    private void OnEnable() {
        if (globalData.app_channel == "netease" || globalData.app_channel == "163_news_dev" || globalData.app_channel == "sw_zhiyou1_dev") {
            this.gameObject.SetActive(true);
        }else{
            this.gameObject.SetActive(false);
        }
    }

}
