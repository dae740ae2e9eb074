/*
 * A mask that moves toward endPos at f_sp while a container fills and snaps back to its start
 * position when reset.
 */
using UnityEngine;
using System.Collections;
using BranoNex;
namespace WelvoNix{
	public class DessertSpriteMask : MonoBehaviour {
		private Vector3 starPos;
		public Vector3 endPos;
		public float f_sp = 1f;
		void Start () {
			starPos = transform.localPosition;
		}
		public IEnumerator InsideMask(){
			yield return transform.MoveTo(endPos,f_sp);
		}
		public IEnumerator OutsideMask(){
			// The reset is instant; the one-frame yield only keeps it usable as a coroutine.
			transform.localPosition =starPos;
			yield return null;
		}
	}
}
