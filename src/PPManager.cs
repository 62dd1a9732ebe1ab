using UnityEngine;

/// <summary>
/// The save store over PlayerPrefs: talk save points, background, power, and the items and people held.
/// </summary>
public class PPManager {
	public static PPManager instance = new PPManager();

	public int iClearStgNum {
		get { return PlayerPrefs.GetInt("ClearStgNum"); }
	}

	public void setPP(string strKey, int iValue) {
		PlayerPrefs.SetInt(strKey, iValue);
	}

	public void setPPTalk(int iTalkNum) {
		PlayerPrefs.SetInt("Talk" + iTalkNum, iTalkNum);
	}

	public int getPPTalk(string strKey) {
		return PlayerPrefs.GetInt(strKey);
	}

	public void setPPBg(int iBg) {
		PlayerPrefs.SetInt("Bg", iBg);
	}

	public int getPPBg() {
		return PlayerPrefs.GetInt("Bg");
	}

	public void setPPPower(float fPower) {
		PlayerPrefs.SetFloat("Power", fPower);
	}

	/// <summary>Full (1) when no power is saved.</summary>
	public float getPPPower() {
		return PlayerPrefs.GetFloat("Power", 1f);
	}

	public void setPPHaveItem(string strKey, int iItemNum) {
		PlayerPrefs.SetInt("HaveItem" + strKey, iItemNum);
	}

	public int getPPHaveItem(string strKey) {
		return PlayerPrefs.GetInt("HaveItem" + strKey);
	}

	public void setPPHaveChara(string strKey, int iCharaNum) {
		PlayerPrefs.SetInt("HaveChara" + strKey, iCharaNum);
	}

	public int getPPHaveChara(string strKey) {
		return PlayerPrefs.GetInt("HaveChara" + strKey);
	}

	public void setPPUseItem(int iItemNum) {
		PlayerPrefs.SetInt("UseItem" + iItemNum, 1);
	}

	public bool getPPUseItem(string strKey) {
		return PlayerPrefs.GetInt(strKey) == 1;
	}
}
