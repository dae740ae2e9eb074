/*
 * Base for the letter buttons on the learn-English panel. Awake caches the animator, image and
 * button, plus the text on the button's first child. It routes the button click to the virtual
 * ButtonClickFuc and binds PanelAction to panel1's SetpanelFuc1. Subclasses supply the click and
 * learned behavior; other code can read b_Learning and trigger the show or default animations.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
namespace WelvoNix{
	public class EnglishItemBase : MonoBehaviour {
		public LearnEnglishPanel1 learnEnglishpanel1;
		protected Animator CurAnimator;
		protected Image CurImage;
		protected Button CurButton;
		protected Text CurText;
		protected Action<bool> PanelAction;
		protected bool b_Learning;
		public AudioClip Cem_dateAudio;

		protected int HashCode_Show = Animator.StringToHash ("Show");
		protected int HashCode_Click = Animator.StringToHash ("Click");
		protected int HashCode_default = Animator.StringToHash("default");
		void Awake () {
			CurAnimator = GetComponent<Animator> ();
			CurImage = GetComponent<Image> ();
			CurButton = GetComponent<Button> ();
			// The letter text must be on the button's first child, because subclasses read the
			// letter from it.
			CurText = CurButton.transform.GetChild (0).GetComponent<Text> ();
			// Binding the virtual method means the subclass override runs on each click.
			CurButton.onClick.AddListener (ButtonClickFuc);
			// learnEnglishpanel1 has to be assigned before Awake runs, since this line reads it.
			PanelAction =learnEnglishpanel1.SetpanelFuc1;
		}
		public virtual void ButtonClickFuc ()
		{

		}
		public virtual void b_LearningTrue()
		{
			
		}
		public bool Getb_Learning()
		{
			return b_Learning;
		}
		public void PlayAnimatorShow()
		{
			CurAnimator.SetTrigger(HashCode_Show);
		}
		public void PlayAnimatorDefault(){
			CurAnimator.SetTrigger(HashCode_default);
		}
	}
}
