/*
 * Stores save data: a first-classroom flag, a crystal count, three subject-completion flags, and
 * per-level flags keyed by level name.
 */
using System.Collections.Generic;

namespace WelvoNix {
/// <summary>
/// 永久存储数据
/// </summary>
[System.Serializable]
public class CCPermanentData {
	public bool                     b_firstClassRoom;
	public int                      iAllcrystal;
	public bool                     b_belvavel;
	public bool                     b_xpy;
	public bool                     b_xEnglish;
	public Dictionary<string, bool> LevelLock;

	/// <summary>
	/// All eleven keys are added here, and DetectionPermanent indexes them directly, so a
	/// dictionary missing any key throws KeyNotFoundException there.
	/// </summary>
	public CCPermanentData(){
		b_firstClassRoom = true;
		iAllcrystal = 0;
		b_belvavel = false;
		b_xpy = false;
		b_xEnglish = false;
		LevelLock = new Dictionary<string, bool> ();
		LevelLock.Add ("LearnDigital", false);
		LevelLock.Add ("ThanSize", false);
		LevelLock.Add ("LearnAddition", false);
		LevelLock.Add ("LearnSubtraction", false);
		LevelLock.Add ("LearnFinals", false);
		LevelLock.Add ("LearnInitials", false);
		LevelLock.Add ("MonkeyMountain", false);
		LevelLock.Add ("MonkeyRive", false);
		LevelLock.Add ("LearnEnglish", false);
		LevelLock.Add ("DessertStation", false);
		LevelLock.Add ("ClipBiscuits", false);
	}

	/// <summary>
	/// 检测各科目关卡是否全部完成
	/// </summary>
	public void DetectionPermanent(){
		// The else-if chain sets at most one flag per call. If both of the first two groups are
		// complete and neither flag is set, the first call sets b_belvavel and the second call
		// sets b_xpy.
		if (!b_belvavel && LevelLock ["LearnDigital"] && LevelLock ["ThanSize"] && LevelLock ["LearnAddition"] && LevelLock ["LearnSubtraction"]) {
			b_belvavel = true;
		} else if (!b_xpy && LevelLock ["LearnFinals"] && LevelLock ["LearnInitials"] && LevelLock ["MonkeyMountain"] && LevelLock ["MonkeyRive"]) {
			b_xpy = true;
		} else if (!b_xEnglish && LevelLock ["LearnEnglish"] && LevelLock ["DessertStation"] && LevelLock ["ClipBiscuits"]) {
			b_xEnglish = true;
		}
	}
}
}
