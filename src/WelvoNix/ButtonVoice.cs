/*
 * Shows a voice button with a caller-supplied click handler and plays voice clips through
 * AudioManager. b_play blocks PlayCurVoice while a clip is playing, so repeated presses do not
 * stack.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using BranoNex;
using System.Collections;

namespace WelvoNix
{
    public class ButtonVoice : MonoBehaviour
    {
        private Button voiceButton;
        private Image voiceImage;
        private bool b_play = true;

        void Start()
        {
            voiceButton = GetComponent<Button>();
            voiceImage = GetComponent<Image>();
        }

        public void AddListenerFun(UnityAction callFun)
        {
            voiceImage.enabled = true;
            // Handlers add up across calls; RemoveAllListenerFun hides the button and drops them
            // all.
            voiceButton.onClick.AddListener(callFun);      
        }

        public void RemoveAllListenerFun()
        {
            voiceImage.enabled = false;
            voiceButton.onClick.RemoveAllListeners();
        }

        public void PlayCurVoice(AudioClip _clip)
        {
            if (b_play==false)
                return;

            b_play = false;
            StartCoroutine(PlayVoice(_clip));
        }

        private IEnumerator PlayVoice(AudioClip curClip)
        {
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, curClip, 1f);
            // Waits the clip's length in scaled time before accepting another play request.
            yield return new WaitForSeconds(curClip.length);
            b_play = true;
        }
    }
}
