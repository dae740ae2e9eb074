/*
 * Plays clips on AudioSource components that it adds to its own GameObject, keeping them in a
 * dictionary grouped by channel type, with KeyList recording the order each channel was first
 * used. BGM keeps a single looping source and restarts it only when the current clip is null or
 * the new clip has a different name. Sound and Voice reuse a disabled source when one exists, and
 * add a new non-looping source otherwise. Update disables finished sources every fifth frame,
 * which returns them to the pool that Play searches, and ClearAudioComponents stops them early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BranoNex {
/// <summary>
///  声音管理器 外挂在游戏物体上， 采用AudioSource组件。
///  在声音管理器中会将声音组件进行分类播放。
///  可以进单次单 同种类型的背景音乐。
///  声音不可打断
/// </summary>
public class AudioManager : MonoBehaviour {
	/// <summary>
	/// 枚举类型 
	/// </summary>
	public enum AudioType {
		BGM = 0,
		sound,
		Voice
	}
	private static AudioManager _instance = null;

	/// <summary>
	/// 字典 将声音组件进行分类存储播放
	/// </summary>
	private Dictionary<AudioType, List<AudioSource>> AudioComponents = new Dictionary<AudioType, List<AudioSource>>();
	/// <summary>
	/// 按添加播放顺序将枚举类型存储至容器
	/// </summary>
	private List<AudioType>                KeyList = new List<AudioType>();

	/// <summary>
	/// 单例声音管理器
	/// </summary>
	/// <returns></returns>
	public static AudioManager GetInstance()
	{
		if( _instance == null )
		{
			// The manager sits on the GameManager object, which DontDestroyOnLoad keeps across
			// scenes, so its sources and pools persist between scenes.
			_instance = GameManager.GetInstance().gameObject.AddComponent<AudioManager>();
		}
		return _instance;
	}

	/// <summary>
	/// 播放函数
	/// </summary>
	/// <param name="_type">选择分类</param>
	/// <param name="_clip">需要播放的声音</param>
	/// <param name="_volume">音量 默认1</param>
	public void Play( AudioType _type, AudioClip _clip, float _volume = 1f ) {
		if (_clip == null) {
			return;
		}
		// BGM only ever has one source, at index 0 of its list.
		if (_type == AudioType.BGM) {
			if (AudioComponents.ContainsKey(_type)) {
				AudioClip _current = AudioComponents [_type] [0].clip;
				// Comparing names lets a scene that asks for the BGM already playing leave it
				// uninterrupted. _volume is applied only when the source is created, so later BGM
				// calls keep the first volume.
				if (_current == null || _clip.name != _current.name) {
					AudioComponents [_type] [0].clip = _clip;
					AudioComponents [_type] [0].Play ();
				}
			} else {
				AudioComponents.Add (_type, new List<AudioSource> ());
				KeyList.Add (_type);
				AudioSource _acc = gameObject.AddComponent<AudioSource> ();
				AudioComponents [_type].Add (_acc);
				_acc.playOnAwake = false;
				_acc.clip = _clip;
				_acc.volume = _volume;
				_acc.loop = true;
				_acc.Play ();
			}
		}
		if (_type == AudioType.sound) {
			if(AudioComponents.ContainsKey(_type) ){
				int index = 0;
				// Finds the first disabled source and re-enables it. For example, with three
				// sources where Update disabled index 1, index stops at 1 and that source is
				// reused. If none is disabled, index ends equal to Count.
				for (; index < AudioComponents [_type].Count; index++) {
					if (AudioComponents [_type] [index].enabled == false) {
						AudioComponents [_type] [index].enabled = true;
						break;
					}
				}
				if (index != AudioComponents [_type].Count) {
					AudioComponents[_type][index].clip = _clip;
					AudioComponents[_type][index].volume = _volume;
					AudioComponents [_type] [index].Play ();
				} else {
					// Sources are never removed, so each pool grows to the largest number of clips
					// that overlapped at once.
					AudioSource soundsource = gameObject.AddComponent<AudioSource> ();
					AudioComponents[_type].Add(soundsource);
					soundsource.playOnAwake = false;
					soundsource.clip = _clip;
					soundsource.volume = _volume;
					soundsource.loop = false;
					soundsource.Play ();
				}
			}else{
				AudioComponents.Add(_type, new List<AudioSource>());
				KeyList.Add(_type);
				AudioSource soundsource = gameObject.AddComponent<AudioSource> ();
				AudioComponents [_type].Add (soundsource);
				soundsource.playOnAwake = false;
				soundsource.clip = _clip;
				soundsource.volume = _volume;
				soundsource.loop = false;
				soundsource.Play ();
			}
		}
		// Voice repeats the sound pooling with its own list, so voices and effects never take each
		// other's sources.
		if (_type == AudioType.Voice) {
			if(AudioComponents.ContainsKey(_type) ){
				int index = 0;
				for (; index < AudioComponents [_type].Count; index++) {
					if (AudioComponents [_type] [index].enabled == false) {
						AudioComponents [_type] [index].enabled = true;
						break;
					}
				}
				if (index != AudioComponents [_type].Count) {
					AudioComponents[_type][index].clip = _clip;
					AudioComponents[_type][index].volume = _volume;
					AudioComponents [_type] [index].Play ();
				} else {
					AudioSource soundsource = gameObject.AddComponent<AudioSource> ();
					AudioComponents[_type].Add(soundsource);
					soundsource.playOnAwake = false;
					soundsource.clip = _clip;
					soundsource.volume = _volume;
					soundsource.loop = false;
					soundsource.Play ();
				}
			}else{
				AudioComponents.Add(_type, new List<AudioSource>());
				KeyList.Add(_type);
				AudioSource soundsource = gameObject.AddComponent<AudioSource> ();
				AudioComponents [_type].Add (soundsource);
				soundsource.playOnAwake = false;
				soundsource.clip = _clip;
				soundsource.volume = _volume;
				soundsource.loop = false;
				soundsource.Play ();
			}
		}
	}

	/// <summary>
	/// 以Coroutine方式按顺序播放多个声音
	/// </summary>
	public IEnumerator Play(AudioType _Type, params AudioClip[] clips) {
		for(int i = 0; i < clips.Length; ++i) {
			Play(_Type, clips[i],1);
			// The last clip is not waited for. With clips of 2 s and 3 s, the first plays, the
			// coroutine waits 2 s, the second starts, and the coroutine ends at once.
			if (i != clips.Length-1) {
				yield return new WaitForSeconds (clips [i].length);
			}			
		}
	}

	public void Pause() {
	}

	public void Stop() {
	}

	/// <summary>
	/// 清空声音播放
	/// </summary>
	public void ClearAudioComponents(){
		// BGM is skipped, whatever the order the channels were added in.
		for (int i = 0; i < KeyList.Count; i++) {
			// Only BGM is spared; every other channel in KeyList is cleared.
			if (KeyList [i] == AudioType.BGM) {
				continue;
			}
			for (int j = 0; j < AudioComponents [KeyList [i]].Count; j++) {
				// A disabled source is immediately available to Play again.
				if (AudioComponents [KeyList [i]] [j].enabled && AudioComponents [KeyList [i]] [j].isPlaying) {
					AudioComponents [KeyList [i]] [j].Stop ();
					AudioComponents [KeyList [i]] [j].enabled = false;
				}
			}
		}
	}
	/// <summary>
	/// 每隔5帧检测AudioSource  播放完毕后禁用组件
	/// </summary>
	private void Update() {
		// Every 5 frames, sources that have finished are disabled so Play can reuse them; BGM is
		// skipped as in ClearAudioComponents.
		if (Time.frameCount % 5 == 0) {
			for (int i = 0; i < KeyList.Count; i++) {
				if (KeyList [i] == AudioType.BGM) {
					continue;
				}
				for (int j = 0; j < AudioComponents [KeyList [i]].Count; j++) {
					// Sound and Voice sources never loop, so an enabled source that is not playing
					// has reached the end of its clip.
					if (AudioComponents [KeyList [i]] [j].enabled && !AudioComponents [KeyList [i]] [j].isPlaying) {
						AudioComponents [KeyList [i]] [j].enabled = false;
					}
				}
			}
		}
	}
}
}
