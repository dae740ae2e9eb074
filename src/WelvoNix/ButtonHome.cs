/*
 * Loads the Home scene when its button is clicked or Escape is pressed, after clearing
 * AudioManager sounds and playing this object's own AudioSource if it has one. B_holdDown exposes
 * whether that return has already been triggered.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using BranoNex;

namespace WelvoNix {
    public class ButtonHome : MonoBehaviour
    {
        private AudioSource cur_audio;
        private Button cur_Button;
        /// <summary>
        /// Cleared on the first trigger, so a click and Escape together start only one load.
        /// </summary>
        private bool b_holdDown = true;
        public bool B_holdDown { get { return b_holdDown; } }

        void Start()
        {
            cur_Button = GetComponent<Button>();
            cur_Button.onClick.AddListener(BackScene);
            cur_audio = GetComponent<AudioSource>();
        }
        void Update()
        {
            //监听 ESC 按下
            if (B_holdDown && Input.GetKeyDown(KeyCode.Escape))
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
        /// 场景回退  
        /// </summary>
        private void BackScene()
        {
            if (B_holdDown)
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
            // Passes the click clip's length, or 0 without an AudioSource, to LoadSceneAsync.
            StartCoroutine(ScenarioManager.GetInstance().LoadSceneAsync("Home",cur_audio != null ? cur_audio.clip.length : 0f));
            Debug.Log("返回主页面");
        }
    }
}
