/*
 * Base class for the cup, box and glass containers. It holds the letter sprite and its name, the
 * right and error sounds, the animator trigger hashes and one static DessertStation reference. Its
 * virtual coroutines only yield a frame, so a subclass overrides just the steps its stage calls.
 */
using UnityEngine;
using System.Collections;
using BranoNex;
namespace WelvoNix{
	public class DessertContainerBase : MonoBehaviour {
		public SpriteRenderer CurLetter;
		public DessertSpriteMask spriteMask;
		protected string curLetterName;
		public AudioClip erroraudio;
		public AudioClip rightaudio;
		protected int HashCode_Show = Animator.StringToHash("Show");
		protected int HashCode_Click = Animator.StringToHash("Click");
		protected int HashCode_Exit = Animator.StringToHash("Exit");
		void Awake(){
			// The reference is static, so the first container to wake finds the station and later
			// containers reuse it.
			if (dessertStation == null) {
				dessertStation = FindObjectOfType (typeof(DessertStation)) as DessertStation;
			}
		}
		public string CurLetterName{
			get{ return curLetterName;}
			set{ curLetterName = value;}

		}
		/// <summary>
		/// Sprite and name are set together so the letter shown matches the name Click compares
		/// with the station's rightName.
		/// </summary>
		public void SetCurLetterSprite(string _name,Sprite _sprite){
			CurLetter.sprite = _sprite;
			curLetterName = _name;
		}

		public virtual IEnumerator Show(){
			yield return null;
		}


		public virtual IEnumerator Exit(bool _b = false){
			yield return null;
		}
		public virtual IEnumerator Click(){
			yield return null;
		}
		public virtual IEnumerator CreatCream(){
			yield return null;
		}
		public virtual IEnumerator DontCreatCream(){
			yield return null;
		}
		public virtual IEnumerator CreatCream(int _index){
			yield return null;
		}

		public void PlayErrorAudio(){
			AudioManager.GetInstance ().Play(AudioManager.AudioType.sound,erroraudio);
		}
		public void PlayRightAudio (){
			AudioManager.GetInstance ().Play(AudioManager.AudioType.sound,rightaudio);
		}

		/// <summary>
		/// One field shared by every container instance of every subclass.
		/// </summary>
		static protected DessertStation dessertStation = null;
	}
}
