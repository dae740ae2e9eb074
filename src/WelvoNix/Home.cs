/*
 * Drives the home screen, starting BGM at volume 0.3. On the first visit in a run, the static
 * b_first lets the mask animation and voice play; after the animation's length minus one second,
 * the start button is wired up and the buttons animate in. Later visits animate the buttons at
 * once and set b_click, which the place buttons require before loading ClassRoom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BranoNex;

namespace WelvoNix {
public class Home : MonoBehaviour {
	public GameObject mask;
	int              MaskanimaId = Animator.StringToHash( "play" );
	public Button    Button_Start;
	bool             b_click;
	public static bool       b_first = true;
	public AudioClip BGM;
	public AudioClip clickaudio;
	public Animator[] ButtonAnimas;
	public AudioClip title42;

	private IEnumerator Start(){
		// Since AudioManager keeps the same-named BGM playing, returning to this scene does not
		// restart the music.
		AudioManager.GetInstance ().Play (AudioManager.AudioType.BGM, BGM, 0.3f);
		if (b_first) {
			b_first = false;
			mask.GetComponent<Animator> ().enabled = true;
			AudioManager.GetInstance ().Play (AudioManager.AudioType.Voice, title42);
			yield return null;
			yield return new WaitForSeconds (mask.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length - 1);
			Button_Start.onClick.AddListener (Button_StartFuc);
			StartCoroutine (IbuttonAnimas ());

		} else {
			StartCoroutine (IbuttonAnimas ());
			b_click = true;
		}
	}

	void Button_StartFuc(){
		// Removing the listener makes the start button work once.
		Button_Start.onClick.RemoveListener (Button_StartFuc);
		AudioManager.GetInstance ().Play (AudioManager.AudioType.sound, clickaudio);
		mask.GetComponent<Animator> ().SetTrigger (MaskanimaId);
		// The 0.5 s delay gives the triggered mask animation time before the scene is replaced.
		StartCoroutine (ScenarioManager.GetInstance().LoadScene("ClassRoom",0.5f));
	}

	private IEnumerator IbuttonAnimas(){
		for (int i = 0; i < ButtonAnimas.Length; i++) {
			ButtonAnimas [i].enabled = true;
			yield return new WaitForSeconds (0.1f);
		}
		// Each button starts 0.1 s after the previous one; with five animators, the mask stops
		// blocking clicks after 0.5 s.
		mask.GetComponent<Image> ().raycastTarget = false;
	}

	#region NEXTButtonFuc
	// 点击蛋糕小馆所触发方法
	public void Button_DesserthouseFuc(){
		AudioManager.GetInstance ().Play (AudioManager.AudioType.sound, clickaudio);
		// The click sound plays even when the press is ignored.
		if (!b_click) {
			return;
		}
		// Clearing b_click stops a second press from loading the scene again.
		b_click = false;
		ScenarioManager.GetInstance ().LoadScene ("ClassRoom");
	}
	// 点击动物小馆所触发方法
	public void Button_AnimalHouseFuc(){
		AudioManager.GetInstance ().Play (AudioManager.AudioType.sound, clickaudio);
		if (!b_click) {
			return;
		}
		b_click = false;
		ScenarioManager.GetInstance ().LoadScene ("ClassRoom");
	}

	// 点击教室所触发方法
	public void Button_ClassRoomFuc(){
		AudioManager.GetInstance ().Play (AudioManager.AudioType.sound, clickaudio);
		if (!b_click) {
			return;
		}
		b_click = false;
		ScenarioManager.GetInstance ().LoadScene ("ClassRoom");
	}

	// 点击操场所触发方法
	public void Button_PlayGroundFuc(){
		AudioManager.GetInstance ().Play (AudioManager.AudioType.sound, clickaudio);
		if (!b_click) {
			return;
		}
		b_click = false;
		ScenarioManager.GetInstance ().LoadScene ("ClassRoom");
	}

	// 点击篮球场所触发方法
	public void Button_BasketBallFuc(){
		AudioManager.GetInstance ().Play (AudioManager.AudioType.sound, clickaudio);
		if (!b_click) {
			return;
		}
		b_click = false;
		ScenarioManager.GetInstance ().LoadScene ("ClassRoom");
	}

	// 点击餐厅场所触发方法
	public void Button_DiningRoom(){
		AudioManager.GetInstance ().Play (AudioManager.AudioType.sound, clickaudio);
		if (!b_click) {
			return;
		}
		b_click = false;
		ScenarioManager.GetInstance ().LoadScene ("ClassRoom");
	}

	// 点击农场场所触发方法
	public void Button_FarmFuc(){
		AudioManager.GetInstance ().Play (AudioManager.AudioType.sound, clickaudio);
		if (!b_click) {
			return;
		}
		b_click = false;
		ScenarioManager.GetInstance ().LoadScene ("ClassRoom");
	}
	#endregion
}
}
