/*
 * A glass that fills with juice when picked correctly. Show makes the letter visible and slides
 * the glass child into place, with no animator trigger. A click plays the right or error sound and
 * the click animation, then releases the station's wait. CreatCream fills using one of three glass
 * types chosen by index, raises the mask and then runs the machine's exit step. Exit resets the
 * glass position and the mask; with _b the glass first slides quickly away.
 */
using UnityEngine;
using System.Collections;
using BranoNex;
namespace WelvoNix{
	public class DessertGlass : DessertContainerBase {
		public juice_Machine machine;
		Transform glass;
		Animator glassAnimator;
		private Vector3 firstpos = Vector3.zero;
		private Vector3 destpos = Vector3.zero;
		float f_sp = 10;
		bool b_click = true;
		void Start(){
			glass = transform.GetChild(0);
			glassAnimator = glass.GetComponent<Animator>();
			firstpos = glass.localPosition;
		}
		/// <summary>
		/// _index is this glass's slot in the station's Glasss array: 0 to 2 select glass1 to
		/// glass3, and any other value skips the fill. The letter stays hidden until the next Show.
		/// </summary>
		public override IEnumerator CreatCream(int _index){
			CurLetter.gameObject.SetActive(false);
			switch (_index) {
			case 0:
				yield return machine.CreatFruitJuice (juice_Machine.GlassType.glass1);
				break;
			case 1:
				yield return machine.CreatFruitJuice (juice_Machine.GlassType.glass2);
				break;
			case 2:
				yield return machine.CreatFruitJuice (juice_Machine.GlassType.glass3);
				break;
			}
			yield return spriteMask.InsideMask ();
			yield return machine.ExitFruitJuice();
		}

		public override IEnumerator Show()
		{
			CurLetter.gameObject.SetActive (true);
			yield return glass.MoveTo(destpos,f_sp);
		}
		public override IEnumerator Click(){
			if (dessertStation.rightName.Equals(CurLetterName)) {
				PlayRightAudio();
			} else {
				PlayErrorAudio();
			}
			glassAnimator.SetTrigger(HashCode_Click);
			yield return null;
			yield return new WaitForSeconds(glassAnimator.GetCurrentAnimatorStateInfo(0).length);
			dessertStation.B_wait = false;
			b_click = true;
		}
		public override IEnumerator Exit(bool _b = false)
		{
			if(!_b){
				glass.localPosition = firstpos;
				yield return spriteMask.OutsideMask();
			}else{
				// Slides to the negated start position at twice f_sp (20), then snaps back to the
				// start for the next round.
				yield return glass.MoveTo(-firstpos,f_sp*2);
				glass.localPosition = firstpos;
				yield return spriteMask.OutsideMask();
			}
		}
		void OnMouseUp(){
			// Accepts a click only while the station is waiting, this glass is not mid-click, and
			// no container has been chosen.
			if (dessertStation.B_wait && b_click && dessertStation.CurDessert == null) {
				b_click = false;
				dessertStation.CurDessert = this;
				StartCoroutine(Click());
			}
		}
	}
}
