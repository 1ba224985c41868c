/*
 * Shows the global numeric id on this label, refreshed every frame.
 */
using UnityEngine;

public class UserNumId : MonoBehaviour {
    private UILabel label;

    void Start() {
        label = GetComponent<UILabel>();
    }

    void Update() {
        label.text = "id:" + globalData.numid;
    }
}
