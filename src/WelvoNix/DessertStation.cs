/*
 * Runs a three-stage letter game. Each round deals random letters onto a stage's containers,
 * speaks one letter, waits for a click, then plays the fill or the fail sequence. Update starts
 * View1, View2 and View3 in turn through the b_view flags; each stage sets the next flag once it
 * has counted enough correct answers. Containers report back through shared state: a click sets
 * CurDessert and later clears B_wait, which releases the stage's wait loop. After the last stage a
 * crystal appears, and clicking it records the level unlock and loads the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BranoNex;
namespace WelvoNix{
	public class DessertStation : MonoBehaviour {
		public ButtonBack buttonBack;
		public ButtonSkip buttonSkip;
		public ButtonVoice buttonVoice;
		public GameObject CurcrystalPrefab;
		private GameObject cur_obj;
		/// <summary>
		/// Static, so it keeps its value across station instances: only the first completion plays
		/// dogVoice19, and later ones play dogVoice20.
		/// </summary>
		static bool b_dogvoice19 = true;
		/// <summary>
		/// True while a stage waits for a pick. Containers accept clicks only while it is true, and
		/// the picked one sets it false when its click animation ends.
		/// </summary>
		bool b_wait = false;
		public bool B_wait{
			get{ return b_wait;}
			set{ b_wait = value;}
		}
		public string rightName = string.Empty;
		public string RightName{
			get { return rightName;}
		}


		bool b_ClickCrystal = false;
		private bool b_view1 = true;
		public GameObject view1;
		public GameObject view2;
		public GameObject view3;
		private bool b_view2 = false;
		private bool b_view3 = false;
		/// <summary>
		/// Each stage passes its own bounds to GetRandoms: View1 uses 0 and 9, View2 uses 9 and 19,
		/// View3 uses 19 and letterNames.Length.
		/// </summary>
		string[] letterNames = new string[]{"A","B","C","D","E","F","G","H","I","J","K","L","M","N","O","P","Q","R","S","T","U","V","W","X","Y","Z"};
		/// <summary>
		/// Correct answers a stage needs before it ends. Wrong answers do not count, so a stage can
		/// take more rounds than this.
		/// </summary>
		private const int viewNum1 = 3;
		private const int viewNum2 = 4;
		private const int viewNum3 = 3;
		/// <summary>
		/// Correct answers in the current stage; set back to 0 when a stage ends.
		/// </summary>
		private int curviewNum = 0;
		public DessertContainerBase[] Cups;
		public DessertContainerBase[] Boxs;
		public DessertContainerBase[] Glasss;
		public Sprite[] LetterSprites;
		public AudioClip[] LetterAudioClips;
		public Dictionary<string,Sprite> DicLetterSprites = new Dictionary<string, Sprite> ();
		public Dictionary<string,AudioClip> DicLetterAudioClips = new Dictionary<string, AudioClip> ();
		private int[] letterNameIndex;
		/// <summary>
		/// Set only by a container's OnMouseUp and cleared by the stage after each round; while it
		/// is set, no other container accepts a click.
		/// </summary>
		[System.NonSerialized]
		public DessertContainerBase CurDessert;
		void Start () {
			InitSpriteDictionary ();
		}

		/// <summary>
		/// Each flag is cleared before its coroutine starts, so a stage starts once; the finishing
		/// stage raises the next flag for a later Update.
		/// </summary>
		void Update () {
			if (b_view1) {
				b_view1 = false;
				StartCoroutine (View1 ());
			} else if (b_view2) {
				b_view2 = false;
				StartCoroutine (View2 ());
			} else if (b_view3) {
				b_view3 = false;
				StartCoroutine (View3 ());
			}
			// The object under the pointer is captured on press, and the release starts
			// ClickCrystal if that object's name contains CurCrystal. Every release clears
			// cur_obj. Because of else-if, a press and a release in the same frame handle only the
			// press.
			if (b_ClickCrystal && Input.GetMouseButtonDown (0)) {
				cur_obj = RayCast._instance.Getfirst ();
			} else if (b_ClickCrystal && Input.GetMouseButtonUp (0)) {
				if (cur_obj != null && cur_obj.name.Contains ("CurCrystal")) {
					b_ClickCrystal = false;
					StartCoroutine (ClickCrystal(cur_obj));
				}
				cur_obj = null;
			}
		}
		public AudioClip dogVoice39;
		public AudioClip dogVoice40;
		public AudioClip dogVoice19;
		public AudioClip dogVoice20;
		private IEnumerator View1(){
			AudioManager.GetInstance ().Play (AudioManager.AudioType.Voice, dogVoice39);
			// The wait ends 0.6 s before the intro voice does, so the first letters appear while
			// it finishes.
			yield return new WaitForSeconds (dogVoice39.length - 0.6f);
			while (true) {
				// letterNameIndex holds viewNum1 entries and the loop reads one per cup, so Cups
				// needs no more than that many entries.
				letterNameIndex = MyExtension.GetRandoms (viewNum1, 0, 9, false);
				for (int a = 0; a < Cups.Length; a++) {
					Cups [a].SetCurLetterSprite (letterNames [letterNameIndex [a]], DicLetterSprites [letterNames [letterNameIndex [a]]]);
					StartCoroutine (Cups [a].Show ());
					yield return new WaitForSeconds (0.2f);
				}
				// The spoken answer is drawn uniformly from the letters just dealt, so exactly one
				// container matches it.
				rightName = letterNames [letterNameIndex [UnityEngine.Random.Range (0,letterNameIndex.Length)]];
				Debug.Log ("RightName:" + rightName);
				AudioManager.GetInstance ().Play(AudioManager.AudioType.Voice,DicLetterAudioClips[rightName]);
				buttonVoice.AddListenerFun (ButtonVoiceFunc);
				b_wait = true;
				// Blocks until the picked container's Click coroutine clears b_wait after its
				// click animation.
				while (b_wait) {
					yield return null;}
				// In this stage the unpicked cups leave before the outcome plays, whether or not
				// the pick was right.
				for (int a = 0; a < Cups.Length; a++) {
					if (!Cups [a].Equals (CurDessert)) {
						StartCoroutine (Cups [a].Exit ());
					}
				}
				yield return new WaitForSeconds (0.5f);
				buttonVoice.RemoveAllListenerFun ();
				// Only a right pick raises curviewNum; a wrong one replays with fresh letters. For
				// example, picks right, wrong, right, right finish the stage on the fourth round.
				if (rightName.Equals (CurDessert.CurLetterName)) {
					yield return CurDessert.CreatCream ();
					curviewNum++;
					// The skip button is wired after the first correct answer, and only if the
					// save data already marks this scene unlocked.
					if (curviewNum == 1 && SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName]){
						buttonSkip.AddListenerFun (ButtonSkipFuc);
					}
				} else {
					yield return CurDessert.DontCreatCream ();
				}
				yield return CurDessert.Exit (true);
				// Clearing CurDessert lets every container accept a click again in the next round.
				CurDessert = null;
				rightName = string.Empty;
				if (curviewNum == viewNum1) {
					break;
				}
				yield return new WaitForSeconds(0.5f);
			}
			curviewNum = 0;
			b_view2 = true;
			view1.SetActive (false);
			view2.SetActive (true);

		}
		private IEnumerator View2(){

			while (true) {
				letterNameIndex = MyExtension.GetRandoms (3, 9, 19, false);
				for (int a = 0; a <Boxs.Length; a++) {
					Boxs[a].SetCurLetterSprite(letterNames[letterNameIndex[a]],DicLetterSprites[letterNames[letterNameIndex[a]]]);
					StartCoroutine(Boxs[a].Show());
					yield return new WaitForSeconds (0.1f);
				}
				rightName = letterNames [letterNameIndex [UnityEngine.Random.Range (0,letterNameIndex.Length)]];
				Debug.Log ("RightName:" + rightName);
				AudioManager.GetInstance ().Play(AudioManager.AudioType.Voice,DicLetterAudioClips[rightName]);
				buttonVoice.AddListenerFun (ButtonVoiceFunc);
				b_wait = true;
				while (b_wait) {
					yield return null;}
				buttonVoice.RemoveAllListenerFun ();
				// Here the other containers leave only on a right pick; on a wrong pick every box
				// slides away, 0.1 s apart.
				if (rightName.Equals (CurDessert.CurLetterName)) {
					// The picked box's slot in Boxs is passed to CreatCream, so the array order
					// decides which syrup each box gets.
					int index = 0;
					for (int a = 0; a < Boxs.Length; a++) {
						if (!Boxs [a].Equals (CurDessert)) {
							StartCoroutine (Boxs [a].Exit ());
						} else {
							index = a;
						}
					}
					yield return CurDessert.CreatCream (index);
					yield return CurDessert.Exit (true);
					curviewNum++;
				} else {
					for (int a = 0; a < Boxs.Length; a++) {
						StartCoroutine (Boxs [a].Exit(true));
						yield return new WaitForSeconds (0.1f);
					}
				}
				CurDessert = null;
				rightName = string.Empty;
				if (curviewNum == viewNum2) {
					break;
				}
				yield return new WaitForSeconds(0.5f);
			}
			curviewNum = 0;
			b_view3 = true;
			view2.SetActive (false);
			view3.SetActive (true);
		}
		private IEnumerator View3 (){

			while (true) {
				letterNameIndex = MyExtension.GetRandoms (viewNum3, 19, letterNames.Length, false);
				for (int a = 0; a < Glasss.Length; a++) {
					Glasss[a].SetCurLetterSprite(letterNames[letterNameIndex[a]],DicLetterSprites[letterNames[letterNameIndex[a]]]);
					StartCoroutine(Glasss[a].Show());
					yield return new WaitForSeconds (0.2f);
				}
				rightName = letterNames [letterNameIndex [UnityEngine.Random.Range (0,letterNameIndex.Length )]];
				Debug.Log ("RightName:" + rightName);
				AudioManager.GetInstance ().Play(AudioManager.AudioType.Voice,DicLetterAudioClips[rightName]);
				buttonVoice.AddListenerFun (ButtonVoiceFunc);
				b_wait = true;
				while (b_wait) {
					yield return null;}
				buttonVoice.RemoveAllListenerFun ();
				// Same outcome handling as View2, with the index choosing the glass type for the
				// juice machine.
				if (rightName.Equals (CurDessert.CurLetterName)) {
					int index = 0;
					for (int a = 0; a < Glasss.Length; a++) {
						if (!Glasss [a].Equals (CurDessert)) {
							StartCoroutine (Glasss [a].Exit ());
						} else {
							index = a;
						}
					}
					yield return CurDessert.CreatCream (index);
					yield return CurDessert.Exit (true);
					curviewNum++;
				} else {
					for (int a = 0; a < Glasss.Length; a++) {
						StartCoroutine (Glasss [a].Exit(true));
						yield return new WaitForSeconds (0.1f);
					}
				}
				CurDessert = null;
				rightName = string.Empty;
				// The stage ends: the skip listener is removed under the same unlock check View1
				// used to add it, the back listener is removed, the closing voice plays, and the
				// crystal is spawned with sorting order 700.
				if (curviewNum == viewNum3) {
					if(SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName]){
						buttonSkip.RemoveAllListenerFun();
					}
					buttonBack.RemoveListenerFun();
					AudioManager.GetInstance ().Play (AudioManager.AudioType.Voice, dogVoice40);
					yield return new WaitForSeconds (dogVoice40.length);
					Instantiate (CurcrystalPrefab).GetComponent<CurCryStal>().SetSortingOrder(700);
					yield return new WaitForSeconds (1f);
					if (b_dogvoice19) {
						b_dogvoice19 = false;
						AudioManager.GetInstance ().Play (AudioManager.AudioType.Voice, dogVoice19);
					} else {
						AudioManager.GetInstance ().Play (AudioManager.AudioType.Voice, dogVoice20);
					}
					b_ClickCrystal = true;
					// Holds here until Update sees a crystal click and clears b_ClickCrystal.
					while (b_ClickCrystal) {
						yield return null;
					}
					break;
				}
				yield return new WaitForSeconds (0.5f);
			}
		}
		

		
		/// <summary>
		/// Names are paired with sprites and clips by index, so LetterSprites and LetterAudioClips
		/// must follow letterNames order and hold at least 26 entries each.
		/// </summary>
		private void InitSpriteDictionary(){
			for (int a = 0; a < letterNames.Length; a++) {
				DicLetterSprites.Add (letterNames[a], LetterSprites [a]);
				DicLetterAudioClips.Add (letterNames [a], LetterAudioClips [a]);
			}
		}
		/// <summary>
		/// Skipping leaves for the next scene without writing the unlock.
		/// </summary>
		private void ButtonSkipFuc(){
			buttonBack.RemoveListenerFun();
			buttonSkip.RemoveAllListenerFun ();
			GameManager.GetInstance ().IsButtonBack = false;
			ScenarioManager.GetInstance ().LoadScene ("ClipBiscuits");
		}
		private void ButtonVoiceFunc(){
			// Works only while rightName is set; the listener is added after rightName is chosen
			// and removed before rightName is cleared.
			buttonVoice.PlayCurVoice(DicLetterAudioClips [rightName]);
		}
		/// <summary>
		/// After the crystal's click coroutine, the first completion marks the scene unlocked and
		/// saves. Every completion then loads the next scene.
		/// </summary>
		IEnumerator ClickCrystal(GameObject crystal){
			yield return crystal.GetComponent<CurCryStal> ().Click ();
			if (!SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName]) {
				SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName] = true;
				SaveManager.GetInstance ().PermanentData.DetectionPermanent ();
				SaveManager.GetInstance ().SavePermanentData ();
			}
			GameManager.GetInstance ().IsButtonBack = false;
			ScenarioManager.GetInstance ().LoadScene ("ClipBiscuits");
		}
	}
}
