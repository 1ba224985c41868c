/*
 * On enable, swaps the renderer's shared texture for a -2x or -4x copy from Resources/Textures,
 * chosen by screen area. It unloads the old texture when the name changed, then removes this
 * component. Stripping -2x and -4x first makes an already swapped texture map back to its base
 * name.
 */
using UnityEngine;

public class ResolutionAdjust : MonoBehaviour {

	public const float pad2pod = 1.125f;

	void OnEnable () {
		Renderer r = this.GetComponent<Renderer>();
		if(!r) Debug.Log("RESADJUST: no renderer in " + this.gameObject.name);
		if(!r.sharedMaterial) Debug.Log("RESADJUST: no shared material in " + this.gameObject.name);
		Texture t = r.sharedMaterial.mainTexture;
		if(!t) Debug.Log("RESADJUST: no texture in " + this.gameObject.name);
		string s = t.name.Replace("-2x", string.Empty);
		s = s.Replace("-4x", string.Empty);
		int scale = GetScale();
		try {
			if(scale == 1) {
				r.sharedMaterial.mainTexture = (Texture)Resources.Load("Textures/" + s + "-2x");
				r.material.mainTexture = r.sharedMaterial.mainTexture;
			}
			if(scale == 2) {
				r.sharedMaterial.mainTexture = (Texture)Resources.Load("Textures/" + s + "-4x");
				r.material.mainTexture = r.sharedMaterial.mainTexture;
			}
			if(t.name != r.sharedMaterial.mainTexture.name) {
				Resources.UnloadAsset(t);
			}
		}
		catch (System.Exception) {
			Debug.Log("Could not replace texture: " + s);
		}
		Destroy(this);
	}

	//ranking of resolutions: 320x480, 640x960, 640x1136
	public static int GetScale() {
		// Thresholds are 614,400 and 2,304,000 pixels: below the first gives 0 (texture kept),
		// below the second gives 1 (-2x), otherwise 2 (-4x). For example, 1136 × 640 = 727,040
		// gives 1.
		int phone = 640 * 960;
		int pad = 1536 * 1500;
		int area = Screen.width * Screen.height;
		if(area < phone)
			return 0;
		if(area < pad)
			return 1;
		return 2;
	}

	public static bool isPad {
		get { return (float)Screen.width / (float)Screen.height <= 1.334f; }
	}

	public static bool isWide {
		get { return (float)Screen.width / (float)Screen.height >= 1.775f; }
	}
}
