using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BranoNex {
public class ParticleBase : MonoBehaviour {
	protected ParticleSystem				curparticle;
	protected ParticleSystem.MainModule 	mainModule = new ParticleSystem.MainModule();

	/// <summary>
	/// Needs a ParticleSystem on the same object; main is a struct handle that writes through to
	/// that system.
	/// </summary>
	private void Awake(){
		curparticle = GetComponent<ParticleSystem> ();
		mainModule = curparticle.main;
	}

	/// <summary>
	/// 协程版本Play 协程中yield return null 播放特效
	/// 目的是可以在Play函数中播放场景动画特效
	/// </summary>
	public virtual IEnumerator Play(){
		yield return null;
	}
	/// <summary>
	/// 当播放完毕后 自动停止特效
	/// </summary>
	public virtual void Stop(){
	}
}
}
