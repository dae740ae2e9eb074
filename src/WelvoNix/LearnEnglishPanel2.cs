/*
 * Shows one letter's card. OnEnable fills the big letter, the item picture and the English and
 * Chinese words from LearnEnglish.Instance dictionaries keyed by CurLetterName, then starts
 * IESetAnimator_Show. That coroutine triggers Show and plays a chain of voice clips, waiting each
 * clip's length before the next, and it reveals the English and Chinese text as their audio
 * begins. At the end it starts IESetAnimator_Exit, which hides the text, triggers Exit, waits out
 * that state and activates panel3. Two static flags let the intro and outro dog clips play once
 * until the next Awake.
 */
using System.Collections;
using WelvoNix;
using BranoNex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace WelvoNix
{
    public class LearnEnglishPanel2 : MonoBehaviour
    {
        private Animator CurAnimator;
        public Image CurLetter;
        public Image CurItems;
        public Text EnglishText;
        public Text ChineseText;
        public string CurLetterName;
        public AudioClip dogVoice33;
        /// <summary>
        /// Static, so it is shared by every instance; it is cleared after its first use and set
        /// back to true in Awake.
        /// </summary>
        private static bool b_dogVoice33 = true;
        public AudioClip dogVoice34;
        public AudioClip dogVoice35;
        private static bool b_dogVoice35 = true;
        private int HashCode_Show = Animator.StringToHash("Show");
        private int HashCode_Exit = Animator.StringToHash("Exit");
        private void Awake()
        {
            // Each new instance's Awake restores both shared flags, so the intro and outro clips
            // can play again.
            b_dogVoice33 = b_dogVoice35 = true;
            CurAnimator = GetComponent<Animator>();
        }
        private void OnEnable()
        {
            // CurLetterName must be set before the panel is enabled, because it keys every lookup
            // here and in the coroutines.
            CurLetter.sprite = LearnEnglish.Instance.DicBigLetterSprites[CurLetterName];
            CurItems.sprite = LearnEnglish.Instance.DicItemSprites[CurLetterName];
            EnglishText.text = LearnEnglish.Instance.DicEnglishNames[CurLetterName];
            ChineseText.text = LearnEnglish.Instance.DicChineseNames[CurLetterName];
            // Sprites differ per letter, so each Image is resized to its new sprite's native pixel
            // size.
            CurLetter.SetNativeSize();
            CurItems.SetNativeSize();
            StartCoroutine(IESetAnimator_Show());
        }
        public IEnumerator IESetAnimator_Exit()
        {
            // Only the first exit since the last Awake plays dogVoice35, and it is not waited for,
            // so the Exit animation runs alongside it.
            if (b_dogVoice35)
            {
                b_dogVoice35 = false;
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice35, 1);
            }
            EnglishText.enabled = false;
            ChineseText.enabled = false;
            CurAnimator.SetTrigger(HashCode_Exit);
            // Waiting one frame lets the Animator move into Exit, so the length read next belongs
            // to that state and not to the previous one.
            yield return null;
            yield return new WaitForSeconds(CurAnimator.GetCurrentAnimatorStateInfo(0).length);
            // This panel is not deactivated here; panel4's cleanup turns panels 2 to 4 off
            // together.
            LearnEnglish.Instance.panel3.SetActive(true);
        }
        public IEnumerator IESetAnimator_Show()
        {
            CurAnimator.SetTrigger(HashCode_Show);
            // Only the first Show since the last Awake plays dogVoice33 and waits its full length;
            // later letters go straight to the letter audio.
            if (b_dogVoice33)
            {
                b_dogVoice33 = false;
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice33, 1);
                yield return new WaitForSeconds(dogVoice33.length);
            }
            // The order is letter, dogVoice34, English word, Chinese word, then letter and English
            // again. Each wait equals its clip's length, so if the letter clip is 1.2 s the next
            // clip starts 1.2 s later.
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, LearnEnglish.Instance.DicLetterAudios[CurLetterName], 1);
            yield return new WaitForSeconds(LearnEnglish.Instance.DicLetterAudios[CurLetterName].length);
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice34, 1);
            yield return new WaitForSeconds(dogVoice34.length);
            // The English text appears as its audio starts; IESetAnimator_Exit disables both texts
            // again.
            EnglishText.enabled = true;
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, LearnEnglish.Instance.DicEnglishAudios[CurLetterName], 1);
            yield return new WaitForSeconds(LearnEnglish.Instance.DicEnglishAudios[CurLetterName].length);
            ChineseText.enabled = true;
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, LearnEnglish.Instance.DicChineseAudios[CurLetterName], 1);
            yield return new WaitForSeconds(LearnEnglish.Instance.DicChineseAudios[CurLetterName].length);

            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, LearnEnglish.Instance.DicLetterAudios[CurLetterName], 1);
            yield return new WaitForSeconds(LearnEnglish.Instance.DicLetterAudios[CurLetterName].length);
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, LearnEnglish.Instance.DicEnglishAudios[CurLetterName], 1);
            yield return new WaitForSeconds(LearnEnglish.Instance.DicEnglishAudios[CurLetterName].length);
            // Exit runs as a separate coroutine on this component instead of being yielded.
            StartCoroutine(IESetAnimator_Exit());
        }
        public void SetActive(bool _active)
        {
            gameObject.SetActive(_active);
        }
    }

}
