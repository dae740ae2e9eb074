/*
 * Runs ten rounds of a which-number-is-bigger game. Each round draws two numbers, shows them on a
 * VS panel and as two soldiers, and waits for the player to pick one, by tapping a soldier or
 * through NumLFuc or NumRFuc. A right pick plays the bigger soldier's attack and the other's
 * death; a wrong pick voices the right number. The coroutine and Update use b_wait to hand off
 * each pick. After round ten a crystal is spawned, the scene is marked unlocked, and Next or
 * Replay decides what follows.
 */
namespace WelvoNix{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using BranoNex;

	public class ThanSize: MonoBehaviour
	{
		public ButtonBack buttonBack;
		public ButtonSkip buttonSkip;
		public GameObject CurcrystalPrefab;
		GameObject cur_obj;
		bool b_thanSize;

		bool b_wait;
		public NumSoldierBase[] NumSoldiers;

		/// <summary>
		/// VS对话框
		/// </summary>
		public GameObject vsPanel;

		/// <summary>
		/// 左边怪物
		/// </summary>
		public Image NumL;

		/// <summary>
		/// 右边怪物
		/// </summary>
		public Image NumR;

		/// <summary>
		/// 左边怪物生命条
		/// </summary>
		public Image bloodL;

		/// <summary>
		/// 右边怪物生命条
		/// </summary>
		public Image bloodR;
		public Sprite[] NumSprites;

		/// <summary>
		/// 当前对局怪物分别是那个城堡下的那个怪物
		/// </summary>
		int[] i_Nums;
		bool b_RightNum;
		/// <summary>
		/// Holds the larger of the two drawn numbers, or -1 between rounds.
		/// </summary>
		int i_RightNum = -1;
		/// <summary>
		/// The current round number, from 1 to 10; ReplayButtonFuc puts it back to 1.
		/// </summary>
		int i_bout = 1;
		int i_Show = Animator.StringToHash("Show");
		int i_Exit = Animator.StringToHash("Exit");
		public GameObject NextReplayButton;
		public ParticleSystem Clickparticle;
		public AudioClip clickaudio;
		/// <summary>
		/// Static flags keep their value across scene loads, so dogVoice19 and dogVoice16 play only
		/// once per session. b_hintpoint belongs to the instance and shows the hint only in its
		/// first round.
		/// </summary>
		static bool b_dogvoice19 = true;
		bool b_hintpoint=true;
		public GameObject Hintpoint;

		public AudioClip[] NumAudios;
		static bool b_dogVoice16 = true;
		public AudioClip dogVoice15;
		public AudioClip dogVoice16;
		public AudioClip dogVoice17;
		public AudioClip dogVoice18;
		public AudioClip dogVoice19;
		public AudioClip dogVoice20;
		/// <summary>
		/// The left and right spots where the two soldiers stop after entering.
		/// </summary>
		Vector3[] NumSoldierDestPos = new Vector3[] { new Vector3(-2.16f, -2.75f, 0f), 
			new Vector3(2.82f, -2.85f, 0f), };
		void Start()
		{
			StartCoroutine(thanSizeUpdate());
		}
		void ButtonSkipFuc()
		{
			buttonBack.RemoveListenerFun();
			NextReplayButton.SetActive(false);
			buttonSkip.RemoveAllListenerFun();
			GameManager.GetInstance().IsButtonBack = false;
			ScenarioManager.GetInstance().LoadScene("LearnAddition");
		}
		void Update()
		{
			if (b_wait)
			{
				if (Input.GetMouseButtonDown(0))
				{
					cur_obj = RayCast._instance.Getfirst();
					if (cur_obj != null)
					{
						if (Hintpoint.activeSelf)
						{
							Hintpoint.SetActive(false);
						}
						AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
						Clickparticle.PlayParticle(null);
					}
				}
				else if (Input.GetMouseButtonUp(0))
				{
					if (cur_obj != null)
					{
						if (cur_obj.GetComponent<NumSoldierBase>() != null)
						{
							// A tapped soldier is right when its CurNum equals the larger number.
							if (cur_obj.GetComponent<NumSoldierBase>().CurNum == i_RightNum)
							{
								b_RightNum = true;
							}
							else
							{
								b_RightNum = false;
							}
							b_wait = false;
						}
						else if (cur_obj.name.Contains("CurCrystal"))
						{
							StartCoroutine(ClickCrystal(cur_obj));
						}
					}
					cur_obj = null;
				}
			}
		}

		/// <summary>
		/// 玩家点击对话面版上的左怪兽
		/// </summary>
		public void	NumLFuc()
		{
			if (!b_wait)
				return;
			AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
			Clickparticle.PlayParticle(null);
			if (Hintpoint.activeSelf)
			{
				Hintpoint.SetActive(false);
			}
			// i_Nums[0] is the number shown on the left, so this judges a pick of the left
			// soldier.
			if (i_RightNum == NumSoldiers[i_Nums[0]].CurNum)
			{
				b_RightNum = true;
			}
			else
			{
				b_RightNum = false;
			}
			b_wait = false;
		}

		/// <summary>
		/// 玩家点击对话面版上的右怪兽
		/// </summary>
		public void NumRFuc()
		{
			if (!b_wait)
				return;
			AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
			Clickparticle.PlayParticle(null);
			if (Hintpoint.activeSelf)
			{
				Hintpoint.SetActive(false);
			}
			if (i_RightNum == NumSoldiers[i_Nums[1]].CurNum)
			{
				b_RightNum = true;
			}
			else
			{
				b_RightNum = false;
			}
			b_wait = false;
		}

		/// <summary>
		/// 玩家点击水晶
		/// </summary>
		/// <returns>返回用于点击水晶会车的函数.</returns>
		/// <param name="crystal">The tapped crystal.</param>
		IEnumerator ClickCrystal(GameObject crystal)
		{
			yield return crystal.GetComponent<CurCryStal>().Click();
			b_wait = false;
		}
		IEnumerator thanSizeUpdate()
		{
			AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice15);
			while (!b_thanSize)
			{
				// A draw of 7 and 3 makes 7 the answer. i_Nums indexes both NumSprites and
				// NumSoldiers, so the soldier at index n must carry CurNum n for the checks to
				// match.
				i_Nums = MyExtension.GetRandoms(2, 0, 10);
				if (i_Nums[0] > i_Nums[1])
				{
					i_RightNum = i_Nums[0];
				}
				else
				{
					i_RightNum = i_Nums[1];
				}
				// If the panel's animator is off, enabling it plays its entry; otherwise the Show
				// trigger brings the panel back after the previous Exit.
				if (!vsPanel.GetComponent<Animator>().enabled)
				{
					vsPanel.GetComponent<Animator>().enabled = true;
				}
				else
				{
					vsPanel.GetComponent<Animator>().SetTrigger(i_Show);
				}
				NumL.sprite = NumSprites[i_Nums[0]];
				NumR.sprite = NumSprites[i_Nums[1]];
				SetNumNativeSize();
				//显示魔物生命条满掉
				StartCoroutine(bloodL.FillAmountLerp(1));
				StartCoroutine(bloodR.FillAmountLerp(1));
				// Soldiers start off screen at x = -8 and x = 8 and walk to their spots. The left
				// one runs alongside while only the right one is awaited.
				NumSoldiers[i_Nums[0]].SetPosition(-8, -5);
				NumSoldiers[i_Nums[1]].SetPosition(8, -5);
				StartCoroutine(NumSoldiers[i_Nums[0]].Show(NumSoldierDestPos[0]));
				yield return NumSoldiers[i_Nums[1]].Show(NumSoldierDestPos[1]);
				if (b_hintpoint)
				{
					b_hintpoint = false;
					Hintpoint.SetActive(true);
					// Places the hint one unit above the soldier holding the right number.
					Hintpoint.transform.position = NumSoldiers[i_RightNum].transform.position + Vector3.up;
				}
				b_wait = true;
				while (b_wait)
				{
					yield return null;
				}
				if (b_RightNum)
				{
					// The bigger number attacks, and the other side's bar drains to zero as that
					// soldier dies.
					if (i_Nums[0] > i_Nums[1])
					{
						yield return NumSoldiers[i_Nums[0]].attack();
						StartCoroutine(bloodR.FillAmountLerp(0));
						yield return NumSoldiers[i_Nums[1]].Death();
					}
					else
					{
						yield return NumSoldiers[i_Nums[1]].attack();
						StartCoroutine(bloodL.FillAmountLerp(0));
						yield return NumSoldiers[i_Nums[0]].Death();
					}
				}
				else
				{
					// A wrong pick plays dogVoice16 once per session, then the right number's clip
					// from NumAudios, then dogVoice17. The first two are cut short by a fraction
					// of a second.
					if (b_dogVoice16)
					{
						b_dogVoice16 = false;
						AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice16);
						yield return new WaitForSeconds(dogVoice16.length - 0.4f);
					}
					AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, NumAudios[i_RightNum]);
					yield return new WaitForSeconds(NumAudios[i_RightNum].length - 0.5f);
					AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice17);
				}
				vsPanel.GetComponent<Animator>().SetTrigger(i_Exit);
				StartCoroutine(NumSoldiers[i_Nums[0]].Exit());
				yield return NumSoldiers[i_Nums[1]].Exit();
				i_RightNum = -1;
				b_RightNum = false;
				// Rounds 1 to 9 advance i_bout, and after round 10 the finish branch runs, so ten
				// rounds are played in total.
				if (i_bout < 10)
				{
					i_bout++;
					// Skipping becomes available from round 2, and only when this scene's
					// LevelLock entry is already true.
					if (i_bout == 2)
					{
						if (SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])
						{
							buttonSkip.AddListenerFun(ButtonSkipFuc);							
						}
					}
					yield return new WaitForSeconds(1);
				}
				else if (i_bout == 10)
				{
					if (SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])
					{
						buttonSkip.RemoveAllListenerFun();
					}
					AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice18);
					yield return new WaitForSeconds(dogVoice18.length);

					Instantiate(CurcrystalPrefab);
					yield return new WaitForSeconds(1);
					if (b_dogvoice19)
					{
						b_dogvoice19=false;
						AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice19);
					}
					else
					{
						AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice20);
					}
					// Ended by ClickCrystal clearing b_wait after the crystal's own Click routine
					// finishes.
					b_wait = true;
					while (b_wait)
					{
						yield return null;
					}
					// Unlock and save happen only the first time this scene is completed.
					if (!SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])
					{
						SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName] = true;
						SaveManager.GetInstance().PermanentData.DetectionPermanent();
						SaveManager.GetInstance().SavePermanentData();
					}
					NextReplayButton.SetActive(true);
					// Waits here until ReplayButtonFuc sets i_bout back to 1, which restarts the
					// outer loop; NextButtonFuc instead loads LearnAddition.
					while (true)
					{
						if (i_bout == 1)
						{
							break;
						}
						yield return null;
					}
				}
			}
		}

		/// <summary>
		/// 设置魔物对话面版上的原大小
		/// </summary>
		void SetNumNativeSize()
		{
			NumL.SetNativeSize();
			NumR.SetNativeSize();
		}

		/// <summary>
		/// 游戏继续按键到下一关.
		/// </summary>
		public void NextButtonFuc()//点击按键
		{
			AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
			Clickparticle.PlayParticle(null);
			buttonBack.RemoveListenerFun();
			NextReplayButton.SetActive(false);
			b_thanSize = true;
			GameManager.GetInstance().IsButtonBack = false;
			ScenarioManager.GetInstance().LoadScene("LearnAddition");
		}

		/// <summary>
		/// 重新开始本关.
		/// </summary>
		public void ReplayButtonFuc()//点击按键
		{
			AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
			Clickparticle.PlayParticle(null);
			NextReplayButton.SetActive(false);
			// Setting i_bout to 1 releases the wait at the end of thanSizeUpdate, which then
			// starts a new set of ten rounds.
			i_bout = 1;
		}
	}
}
