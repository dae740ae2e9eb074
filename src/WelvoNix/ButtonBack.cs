/*
 * Returns from the current scene to BackSceneName when its button is clicked or Escape is pressed.
 * Before loading, it clears AudioManager sounds and plays this object's own AudioSource if one is
 * present. It also records in GameManager that the return came from the back button and which
 * scene was left.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using BranoNex;

namespace WelvoNix {
    public class ButtonBack : MonoBehaviour
    {
        private AudioSource cur_audio;
        private Button cur_Button;
        [System.NonSerialized]
        public string CurSceneName;
        public string BackSceneName;
        /// <summary>
        /// One-shot guard shared by the click and Escape paths, so the scene load starts at most
        /// once; nothing here resets it.
        /// </summary>
        private bool b_holdDown = true;

        void Start()
        {
            // Captured at Start, so it names the scene this button lives in.
            CurSceneName = SceneManager.GetActiveScene().name;
            cur_Button = GetComponent<Button>();
            cur_Button.onClick.AddListener(BackScene);
            cur_audio = GetComponent<AudioSource>();
        }
        void Update()
        {
            //监听 ESC 按下
            if (b_holdDown && Input.GetKeyDown(KeyCode.Escape))
            {
                b_holdDown = false;
                LoadScene();
            }
        }
        /// <summary>
        /// 移除监听
        /// </summary>
        public void RemoveListenerFun()
        {
            cur_Button.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// 场景回退  选关界面
        /// </summary>
        private void BackScene()
        {
            if (b_holdDown)
            {
                b_holdDown = false;
                LoadScene();
            }
        }
        /// <summary>
        /// 加载场景
        /// </summary>
        private void LoadScene()
        {
            AudioManager.GetInstance().ClearAudioComponents();
            if (cur_audio != null)
            {
                cur_audio.Play();
            }
            // 记录 当前页面 为按钮返回
            GameManager.GetInstance().IsButtonBack = true;
            GameManager.GetInstance().LastName = CurSceneName;
            // The second argument is the click clip's length, or 0 when this object has no
            // AudioSource.
            StartCoroutine(ScenarioManager.GetInstance().LoadSceneAsync(BackSceneName, cur_audio != null ? cur_audio.clip.length : 0f));
            Debug.Log("返回选关页面");
        }
    }
}
