// Stand-in for the NGUI interface kit: the widgets' state only, nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public int depth;
	public Color32 color = new Color32(255, 255, 255, 255);
}

public class UISprite : UIWidget {
	public string spriteName;
	float fFill = 1f;

	/// <summary>Clamped to 0..1, as NGUI does.</summary>
	public float fillAmount {
		get { return fFill; }
		set { fFill = value < 0f ? 0f : value > 1f ? 1f : value; }
	}
}

public class UILabel : UIWidget {
	public string text = "";
}

/// <summary>Plays while enabled.</summary>
public class TweenAlpha : MonoBehaviour {
	public float duration = 1f;
}
