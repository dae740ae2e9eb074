/*
 * A cup whose outcome is played by moving the whole cup rather than a child. On a correct pick it
 * arcs to the machine, fills, slides while the mask rises, and arcs back. On a wrong pick it arcs
 * to the machine and runs the machine's empty step. The BoxCollider2D is off during these moves,
 * so OnMouseUp cannot fire mid-flight. Show puts the cup back at its start and plays the show
 * animation. Exit plays the exit animation and resets the letter alpha, and the mask too when
 * asked.
 */
using UnityEngine;
using System.Collections;
using BranoNex;
namespace WelvoNix{
	public class DessertCup : DessertContainerBase {
		public Machine machine;
		Animator curCupAnimator;
		BoxCollider2D box;
		bool b_click = true;
		public Vector3 destpos1 = Vector3.zero;
		public Vector3 destpos2 = Vector3.zero;
		public float speed = 1;
		private Vector3 firstpos = Vector3.zero;
		void Start () {
			box = GetComponent<BoxCollider2D> ();
			// World position of the whole cup, unlike box and glass, which store their child's
			// local position; Show and CreatCream return the cup here.
			firstpos = transform.position;
			curCupAnimator = transform.GetChild (0).GetComponent<Animator> ();
		}
		void OnMouseUp(){
			// Same gate as the other containers: the station is waiting, the cup is not mid-click,
			// and no container has been chosen yet.
			if (dessertStation.B_wait && b_click && dessertStation.CurDessert == null) {
				b_click = false;
				dessertStation.CurDessert = this;
				StartCoroutine (Click ());
			}
		}
		public override IEnumerator CreatCream(){
			CurLetter.SetColorAlpha (0f);
			box.enabled = false;
			yield return transform._ParabolicTo(destpos1, 1, -10);
			yield return null;
			yield return machine.StartCreatCream ();
			// Not awaited, so the cup slides toward destpos2 while the mask animation runs
			// alongside.
			StartCoroutine(transform.MoveTo(destpos2,1));
			yield return spriteMask.InsideMask ();
			yield return machine.StopCreatCream();
			yield return transform._ParabolicTo(firstpos, 1, -10);
			box.enabled = true;
		}
		public override IEnumerator DontCreatCream(){
			CurLetter.SetColorAlpha (0f);
			box.enabled = false;
			yield return transform._ParabolicTo(destpos1, 1, -10);
			// The cup is left at destpos1 here; the next Show sets it back to firstpos.
			yield return machine.NonCreatCream ();
			box.enabled = true;
		}
		public override IEnumerator Show()
		{
			transform.position = firstpos;
			curCupAnimator.SetTrigger(HashCode_Show);
			yield return null;
			yield return new WaitForSeconds(curCupAnimator.GetCurrentAnimatorStateInfo(0).length);
		}

		public override IEnumerator Click(){
			if (dessertStation.rightName.Equals(CurLetterName)) {
				PlayRightAudio();
			} else {
				PlayErrorAudio();
			}
			curCupAnimator.SetTrigger(HashCode_Click);
			yield return null;
			yield return new WaitForSeconds(curCupAnimator.GetCurrentAnimatorStateInfo(0).length);
			dessertStation.B_wait = false;
			b_click = true;
		}
		public override IEnumerator Exit(bool _b = false)
		{
			curCupAnimator.SetTrigger(HashCode_Exit);
			yield return null;
			yield return new WaitForSeconds(curCupAnimator.GetCurrentAnimatorStateInfo(0).length);
			// The station passes true only for the chosen cup, so only that cup's mask is reset;
			// the other cups just play the exit animation.
			if (_b) {
				yield return spriteMask.OutsideMask ();
			}
			CurLetter.SetColorAlpha (1f);
		}

	}
}
