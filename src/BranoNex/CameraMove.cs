/*
 * Each frame, eases this transform toward the current look point's x, with y fixed at 0 and z
 * taken from the main camera, then clamps x to the range left to right. SetLookAtPoint swaps the
 * target, and passing null restores lookPoint.
 */
using UnityEngine;

namespace BranoNex {
public class CameraMove : MonoBehaviour {
	/// <summary>
	/// 摄像机 看向点
	/// </summary>
	[Header("摄像机 看向点")]
	public Transform lookPoint;
	/// <summary>
	/// 缓冲点
	/// </summary>
	private Transform cur_lookpoint;
	/// <summary>
	///  摄像机移动速度 
	/// </summary>
	public float speed;
	/// <summary>
	/// 边界点(左)
	/// </summary>
	[Header("边界点")]
	public float left;
	/// <summary>
	/// 边界点(右)
	/// </summary>
	[Header("边界点")]
	public float right;

	private void Start(){
		cur_lookpoint = lookPoint;
	}

	private void Update () {
		Vector3 des = new Vector3 (cur_lookpoint.position.x, 0, Camera.main.transform.position.z);
		float distance = Vector2.Distance (transform.position, cur_lookpoint.position);
		float time = distance / speed;
		// A factor of deltaTime/time equals deltaTime*speed/distance, so each step covers about
		// speed*deltaTime. With speed 2, distance 4 and deltaTime 0.02, the factor is 0.01 and the
		// camera moves 0.04.
		transform.position = Vector3.Lerp (transform.position, des, Time.deltaTime/time);

		if(transform.position.x <= left){
			transform.SetPositionX (left);
		}else if(transform.position.x >= right){
			transform.SetPositionX (right);
		}
	}

	/// <summary>
	/// 设置摄像机看向点位
	/// </summary>
	/// <param name="_point">物体</param>
	public void SetLookAtPoint( Transform _point = null ){
		if (_point == null) {
			cur_lookpoint = lookPoint;
		} else {
			cur_lookpoint = _point; 
		}
	}
}
}
