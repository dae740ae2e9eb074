/*
 * A collectible that first grows to full scale, then bobs up and down. Click plays a sound,
 * disables its collider, flies the object toward a point offset from the camera, adds one to the
 * saved crystal count and saves, then hides and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BranoNex;

namespace WelvoNix {
public class CurCryStal : MonoBehaviour {
	private bool                    b_move;
	public Animator                 curAnima;
	public ParticleSystem           Loop;
	public AudioClip                GetcrystalAudio;
	public float                    moveSpeed = 0.4f;
	public float                    range = 0.5f;
	private Vector3                 destPos1;
	private Vector3                 destPos2 = Vector3.zero;
	private Vector3                 vector;
	public SpriteRenderer           CurCrystalSpriteRenderer;
	public Sprite                   crystalSprite;
	public Sprite                   flowerSprite;

	private void Awake(){
		CurCrystalSpriteRenderer.sprite = flowerSprite;
	}

	private IEnumerator Start(){
		vector = new Vector3 (0, range, 0);
		destPos1 = transform.position + vector;
		while (true) {
			// Each frame scale moves 10% of the way to 1; from 0.5 it goes 0.55, 0.595 and so on.
			// Once x is within the range 0.995 to 1.005, it snaps to exactly 1.
			float fx = Mathf.Lerp (transform.localScale.x, 1f, 0.1f);
			float fy = Mathf.Lerp (transform.localScale.y, 1f, 0.1f);
			transform.SetLocalScaleXY (fx, fy);
			if (transform.localScale.x >= 0.995f && transform.localScale.x < 1.005f) {
				transform.SetLocalScaleXY (1,1);
				break;
			}
			yield return null;
		}
		// The camera position is sampled once, when growing ends; until then destPos2 is zero.
		destPos2 = new Vector3 (Camera.main.transform.position.x+5.25f, Camera.main.transform.position.y+3.12f,transform.position.z);
		b_move = true;
	}

	void Update(){
		if (b_move) {
			// MoveTowards lands exactly on the target, so the equality holds and the offset flips.
			// With range 0.5 from y 0, targets alternate 0.5, 0, 0.5, and so on.
			if (transform.position == destPos1) {
				vector = -vector;
				destPos1 += vector;
			}
			gameObject.transform.position = Vector3.MoveTowards (transform.position,destPos1,moveSpeed*Time.deltaTime);
		}
	}

	public IEnumerator Click(){
		AudioManager.GetInstance ().Play (AudioManager.AudioType.sound, GetcrystalAudio);
		GetComponent<BoxCollider2D> ().enabled = false;
		Loop.gameObject.SetActive (false);
		curAnima.enabled = true;
		// Waiting one frame lets the newly enabled Animator report its current state.
		yield return null;

		// The bob stops so it does not pull against the flight.
		b_move = false;
		StartCoroutine (transform.MoveTo (destPos2, 8));
		yield return new WaitForSeconds (curAnima.GetCurrentAnimatorStateInfo(0).length);
		SaveManager.GetInstance ().PermanentData.iAllcrystal += 1;
		SaveManager.GetInstance ().SavePermanentData ();
		GetComponent<SpriteRenderer> ().enabled = false;
		// The object is destroyed one second after its sprite is hidden.
		Destroy (gameObject,1.0f);
	}

	public void SetSortingOrder( int _sort ){
		CurCrystalSpriteRenderer.sortingOrder = _sort;
	}
}
}
