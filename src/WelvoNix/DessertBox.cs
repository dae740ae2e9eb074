/*
 * Moves a box into view with its letter, waits for the player to click it, and on a correct pick
 * plays the syrup and lollipop sequence. OnMouseUp claims the station's shared CurDessert slot and
 * starts Click. Click plays the right or error sound and the click animation, then clears the
 * station's B_wait so the waiting stage coroutine resumes. CreatCream chooses a syrup from the
 * box's index, raises the mask, hides the syrup sprite and shows the lollipop. Exit puts the mask,
 * the box position and the syrup alpha back for the next round.
 */
using UnityEngine;
using System.Collections;
using BranoNex;
namespace WelvoNix{
	public class DessertBox : DessertContainerBase
	{
		public lollipop_Machine machine;
		Transform box;
		Animator boxAnimator;
		public SpriteRenderer syrup;
		public lollipopShow lollipop;
		private Vector3 firstpos = Vector3.zero;
		private Vector3 destpos = Vector3.zero;
		float f_sp = 8;
		/// <summary>
		/// Stays false from the click until the click animation ends, so repeated clicks cannot
		/// start a second Click coroutine.
		/// </summary>
		bool b_click = true;
		void Start(){
			box = transform.GetChild(0);
			boxAnimator = box.GetComponent<Animator>();
			// Start position of the child box, which both Exit branches restore.
			firstpos = box.localPosition;
		}
		void OnMouseUp(){
			// A click counts only while the station is waiting, this box is not mid-click, and no
			// container has been chosen yet this round.
			if (dessertStation.B_wait && b_click && dessertStation.CurDessert == null) {
				b_click = false;
				dessertStation.CurDessert = this;
				StartCoroutine(Click());
			}
		}
		/// <summary>
		/// _index is this box's slot in the station's Boxs array: 0 to 2 select syrup1 to syrup3,
		/// and any other value skips the machine step but still runs the mask and lollipop steps.
		/// </summary>
		public override IEnumerator CreatCream(int _index){
			CurLetter.gameObject.SetActive(false);
			switch (_index) {
			case 0:
				yield return machine.CreatSyrup(lollipop_Machine.SyrupType.syrup1);
				break;
			case 1:
				yield return machine.CreatSyrup(lollipop_Machine.SyrupType.syrup2);
				break;
			case 2:
				yield return machine.CreatSyrup(lollipop_Machine.SyrupType.syrup3);
				break;
			}
			yield return spriteMask.InsideMask();
			// The syrup sprite is hidden before the lollipop appears; Exit sets its alpha back to
			// 1.
			syrup.SetColorAlpha(0);
			yield return lollipop.ShowLollipop();
		}
		public override IEnumerator Show()
		{
			CurLetter.gameObject.SetActive(true);
			yield return box.MoveTo(destpos,f_sp);
			boxAnimator.SetTrigger(HashCode_Show);
			// Waiting one frame lets the animator enter the triggered state, so the length read
			// below is the show clip's and not the previous state's.
			yield return null;
			yield return new WaitForSeconds(boxAnimator.GetCurrentAnimatorStateInfo(0).length);
		}
		public override IEnumerator Click(){
			if (dessertStation.rightName.Equals(CurLetterName)) {
				PlayRightAudio();
			} else {
				PlayErrorAudio();
			}
			boxAnimator.SetTrigger(HashCode_Click);
			yield return null;
			yield return new WaitForSeconds(boxAnimator.GetCurrentAnimatorStateInfo(0).length);
			dessertStation.B_wait = false;
			b_click = true;
		}
		public override IEnumerator Exit(bool _b = false)
		{
			if(!_b){
				box.localPosition = firstpos;
				yield return spriteMask.OutsideMask();
				syrup.SetColorAlpha(1f);
			}else{
				// With _b the box first slides to the negated start position at twice f_sp (16),
				// then snaps back to firstpos so the next Show starts from there.
				yield return box.MoveTo(-firstpos,f_sp*2);
				box.localPosition = firstpos;
				yield return spriteMask.OutsideMask();
				syrup.SetColorAlpha(1f);
			}
		}
	}
}
