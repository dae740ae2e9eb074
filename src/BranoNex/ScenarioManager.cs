/*
 * Loads scenes by name in three ways: asynchronously, with activation held until loading nears
 * completion plus an optional wait; after a delay; or at once. The two coroutine methods must be
 * started with StartCoroutine, as Home does. The instance lives on the GameManager object, which
 * survives the scene change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BranoNex {
/// <summary>
/// 情景管理器
/// </summary>
public class ScenarioManager : MonoBehaviour {
	private static ScenarioManager _instance = null;

	/// <summary>
	/// 单例封装
	/// </summary>
	/// <returns></returns>
	public static ScenarioManager GetInstance()
	{
		if( _instance == null )
		{
			_instance = GameManager.GetInstance().gameObject.AddComponent<ScenarioManager>();
		}
		return _instance;
	}

	/// <summary>
	/// 异步读取场景方法
	/// </summary>
	/// <param name="scene_name">场景名称</param>
	/// <param name="waittime">读取完成后的等待时间</param>
	public IEnumerator LoadSceneAsync( string scene_name,float waittime = 0 ){
		AsyncOperation curoperation = SceneManager.LoadSceneAsync( scene_name );
		curoperation.allowSceneActivation = false;
		// While activation is held back, progress stops at 0.9 rather than 1, so the loop waits
		// for that value.
		while (curoperation.progress < 0.9f) {
			yield return 0;
		}
		yield return new WaitForSeconds (waittime);
		// The new scene replaces the current one only after this flag is set.
		curoperation.allowSceneActivation = true;
	}

	/// <summary>
	/// 延时读取场景方法
	/// </summary>
	/// <param name="scene_name">场景名称</param>
	/// <param name="waittime">读取前的等待时间</param>
	public IEnumerator LoadScene( string scene_name,float waittime = 0 ){
		yield return new WaitForSeconds (waittime);
		SceneManager.LoadScene( scene_name );
	}

	/// <summary>
	/// 同步读取场景
	/// </summary>
	/// <param name="scene_name"></param>
	public void LoadScene( string scene_name ){
		SceneManager.LoadScene( scene_name );
	}
}
}
