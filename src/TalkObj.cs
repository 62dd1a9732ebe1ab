/*
 * Holds references to one talk window's scene objects and UI widgets, each GameObject paired with
 * its label or sprite component; all fields start null and nothing here assigns them.
 */
using UnityEngine;

public class TalkObj{
	public GameObject goParrent = null;
	public GameObject goWindow = null;
	public GameObject goTap = null;

	/// <summary>
	/// Full-body group: a label plus base and face sprites.
	/// </summary>
	public GameObject goFullLabel = null;
	public UILabel uilFullLabel = null;
	public GameObject goFullBodyBase = null;
	public UISprite uisFullBodyBase = null;
	public GameObject goFullBodyFace = null;
	public UISprite uisFullBodyFace = null;

	/// <summary>
	/// Face-icon group, with the same layout as the full-body group.
	/// </summary>
	public GameObject goFaceLabel = null;
	public UILabel uilFaceLabel = null;
	public GameObject goFaceIconBase = null;
	public UISprite uisFaceIconBase = null;
	public GameObject goFaceIconFace = null;
	public UISprite uisFaceIconFace = null;

	public GameObject goTalkCharaText = null;
	public UILabel uilTalkCharaText = null;	
}
