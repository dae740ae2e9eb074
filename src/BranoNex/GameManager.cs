using UnityEngine.Assertions;
using UnityEngine;

namespace BranoNex {
/// <summary>
/// 游戏管理器    游戏全局控制
/// 声音管理器  AudioManager
/// 存储管理器  SaveManager
/// 情景管理器  ScenarioManager
/// </summary>
public class GameManager : MonoBehaviour {
	/// <summary>
	/// Unity creates MonoBehaviours itself; instances come from GetInstance via AddComponent, not
	/// from this constructor.
	/// </summary>
	private GameManager()
	{
		IsButtonBack = false;
		LastName = string.Empty;
	}
	/// <summary>
	/// 唯一
	/// </summary>
	/// <returns></returns>
	public static GameManager GetInstance()
	{
		if( _instance == null )
		{
			// The other managers attach to this object, so all of them persist across scenes
			// through this DontDestroyOnLoad.
			_instance = new GameObject( "GameManager" ).AddComponent<GameManager>();
			// 在游戏过程中一直保持该游戏对象，不会被回收。
			DontDestroyOnLoad( _instance.gameObject );
		}

		return _instance;
	}

	private static GameManager _instance = null;
	[System.NonSerialized]
	public  bool     IsButtonBack;
	[System.NonSerialized]
	public  string   LastName = string.Empty;
}
}
