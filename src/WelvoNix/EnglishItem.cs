/*
 * A letter button that acts only when the first panel allows a choice. It plays a sound, removes
 * the hint, animates, and passes its letter text to LearnEnglish and each of its panels. It can
 * also mark itself learned once, tinting its image and firing LearnEnglish's counter action.
 */
using UnityEngine;
namespace WelvoNix{
	public class EnglishItem : EnglishItemBase {
		public override void ButtonClickFuc ()
		{  if (!learnEnglishpanel1.b_choice) {return;}
			BranoNex.AudioManager.GetInstance ().Play(BranoNex.AudioManager.AudioType.sound,Cem_dateAudio);
			LearnEnglish.Instance.ExitHintPoint ();
			CurAnimator.SetTrigger (HashCode_Click);
			// PanelAction is panel1's SetpanelFuc1, bound in the base Awake.
			PanelAction.Invoke (false);
			StartCoroutine (learnEnglishpanel1.IESetAnimator_Exit ());
			LearnEnglish.Instance.CurLetterName = CurText.text;
			learnEnglishpanel1.CurLetterName = CurText.text;
			LearnEnglish.Instance.panel2.CurLetterName = CurText.text;
			LearnEnglish.Instance.panel3.CurLetterName = CurText.text;
			LearnEnglish.Instance.panel4.CurLetterName = CurText.text;
		}
		public override void b_LearningTrue ()
		{
			// The guard makes the learned counter fire at most once per item.
			if (b_Learning)
				return;
			b_Learning = true;
			// Only red and green change; blue and alpha keep their current values.
			CurImage.color = new Color (0.42352942f, 0.75686276f, CurImage.color.b, CurImage.color.a);
			LearnEnglish.Instance.LearnEnglishNumAddOneAction.Invoke();
		}

	}
}
