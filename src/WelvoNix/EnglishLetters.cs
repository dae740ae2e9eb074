/*
 * A letter display whose letter and cookie sprites can be swapped, and which can be shown, hidden,
 * or moved toward a local target.
 */
using UnityEngine;
using System.Collections;
namespace WelvoNix{
	public class EnglishLetters : MonoBehaviour {
		public SpriteRenderer CurLetter;
		public SpriteRenderer cookies;
		public void SetCurLetter(Sprite _sprite){
			CurLetter.sprite = _sprite;
		}
		public void SetCookiesSprite(Sprite _sprite){
			cookies.sprite = _sprite;
		}
		public void SetActive(bool _active){
			// SetActive is skipped when the object is already in the requested state.
			if (this.gameObject.activeSelf == _active)
				return;
			this.gameObject.SetActive (_active);
		}

		public IEnumerator MoveToZero(Vector3 traget,float _sp=2){
			// MoveTowards lands exactly on the target once it is within one step, so the loop
			// ends. At _sp 2 and 60 fps, each frame moves about 0.033 units.
			while (transform.localPosition != traget) {
				transform.localPosition = Vector3.MoveTowards(transform.localPosition,traget,_sp * Time.deltaTime);
				yield return 0;
			}
		}
	}
}
