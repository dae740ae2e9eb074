/*
 * A letter button for the LearnEnglish panel 4 step. Each click plays a water sound, and while
 * LearnEnglishPanel4.b_buttonItem is set, the button compares its text with
 * LearnEnglish.Instance.CurLetterName. A match runs the click animation twice, swaps in that
 * letter's item picture and voice, counts a hit on panel4 and hides the button. A miss plays a dog
 * voice, then has panel4 reset its count and redeal the letters.
 */
namespace WelvoNix
{
    using BranoNex;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class ButtonItem : MonoBehaviour
    {

        public Image CurImage;

        public Button Curbutton;

        public Text CurText;
        Animator curanimator;
        int HashCode_Click = Animator.StringToHash("Click");

        public AudioClip dogVoice38;

        public AudioClip waterClickAudio;
        private void Awake()
        {
            Curbutton.onClick.AddListener(buttonClick);
            curanimator = GetComponent<Animator>();
        }

        private void buttonClick()
        {
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, waterClickAudio);
            // When the static flag is off, a click only plays the water sound. Otherwise the
            // branches split on the text, so text "B" with CurLetterName "B" is a right click.
            if (LearnEnglishPanel4.b_buttonItem &&
                CurText.text.Equals(LearnEnglish.Instance.CurLetterName))
            {
                StartCoroutine(ClickRight(true));
            }
            else if (LearnEnglishPanel4.b_buttonItem &&
                !CurText.text.Equals(LearnEnglish.Instance.CurLetterName))
            {
                StartCoroutine(ClickRight(false));
            }
        }

        IEnumerator ClickRight(bool _b)
        {
            if (_b)
            {
                curanimator.SetTrigger(HashCode_Click);
                yield return new WaitForSeconds(0.3f);
                if (_b)
                {
                    AudioManager.GetInstance().Play(AudioManager.AudioType.Voice,
                        LearnEnglish.Instance.DicEnglishAudios[LearnEnglish.Instance.CurLetterName]);
                    CurImage.sprite = LearnEnglish.Instance.DicItemSprites[LearnEnglish.Instance.CurLetterName];
                    CurImage.SetNativeSize();
                }


                curanimator.SetTrigger(HashCode_Click);
                yield return new WaitForSeconds(0.3f);
                if (_b)
                {
                    LearnEnglish.Instance.panel4.Num++;
                    // The hit count on panel4 runs 1, 2, 3. Only the third hit removes the voice
                    // button's listeners, clears the static flag so later clicks just make the
                    // water sound, and starts deleting every item.
                    if (LearnEnglish.Instance.panel4.Num == 3)
                    {
                        LearnEnglish.Instance.panel4.buttonVoice.RemoveAllListenerFun();
                        LearnEnglishPanel4.b_buttonItem = false;
                        // This is started on LearnEnglish.Instance rather than here because this
                        // object is deactivated just below, and Unity stops coroutines running on
                        // a deactivated object.
                        LearnEnglish.Instance.StartCoroutine(LearnEnglish.Instance.panel4.DeleteAllButtonItems());
                    }
                    SetActive(false);
                }
            }
            else
            {
                curanimator.SetTrigger(HashCode_Click);
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice38);
                yield return new WaitForSeconds(1);
                // A miss wipes progress: the hit count goes back to zero and panel4 redeals the
                // letters.
                LearnEnglish.Instance.panel4.Num = 0;
                LearnEnglish.Instance.panel4.RandomButtonLetter();
            }
        }

        public void SetActive(bool _active)
        {
            this.gameObject.SetActive(_active);
        }

        /// <summary>
        /// Plays the click animation and, when _active is false, hides the object 0.3 seconds
        /// later, so a caller can yield it to wait for the hide.
        /// </summary>
        public IEnumerator AnimatorCLick(bool _active = true)
        {
            curanimator.SetTrigger(HashCode_Click);
            yield return new WaitForSeconds(0.3f);
            if (!_active)
            {
                SetActive(false);
            }
        }
    }
}
