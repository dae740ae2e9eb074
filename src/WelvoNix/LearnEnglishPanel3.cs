/*
 * Second stage for a letter. OnEnable shows the big letter and item sprites, creates the
 * Paintbrush from BrushPrefab on the first enable and only reactivates it later, then starts
 * CurIen. CurIen waits while the brush traces the letter's path, hides the brush and plays Show.
 * It then repositions and animates the small image and swaps in the small-letter sprite. After
 * that it plays a run of voice clips, each awaited for its length, triggers Exit on both animators
 * and activates panel4. The instance flag b_dogVoice36 lets dogVoice36 play only on this object's
 * first run.
 */
using WelvoNix;
using BranoNex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace WelvoNix
{
    public class LearnEnglishPanel3 : MonoBehaviour
    {
        public GameObject BrushPrefab;
        /// <summary>
        /// It is created once from BrushPrefab and kept across enables, so later enables only
        /// switch it back on.
        /// </summary>
        private Paintbrush brush;
        public string CurLetterName;
        private Animator curanimator;
        public Animator smallAnimator;
        public Image bigLetterImage;
        public Image smallLetterImage;
        public AudioClip dogVoice;
        public AudioClip dogVoice36;
        public AudioClip dogVoice37;
        /// <summary>
        /// Instance field, unlike the static flags in panels 2 and 4, so it starts true again only
        /// when this object is created.
        /// </summary>
        private bool b_dogVoice36 = true;
        private int HashCode_Show = Animator.StringToHash("Show");
        private int HashCode_Exit = Animator.StringToHash("Exit");
        private int HashCode_Show1 = Animator.StringToHash("Show1");
        private int HashCode_Show2 = Animator.StringToHash("Show2");
        private int HashCode_Exit2 = Animator.StringToHash("Exit2");
        private void Awake()
        {
            curanimator = GetComponent<Animator>();
        }
        private void OnEnable()
        {
            bigLetterImage.sprite = LearnEnglish.Instance.DicBigLetterSprites[CurLetterName];
            smallLetterImage.sprite = LearnEnglish.Instance.DicItemSprites[CurLetterName];
            bigLetterImage.SetNativeSize();
            smallLetterImage.SetNativeSize();
            if (brush == null)
            {
                // Instantiate without a parent puts the brush at the scene root, and the prefab
                // must carry a Paintbrush for GetComponent to return one.
                brush = Instantiate(BrushPrefab).GetComponent<Paintbrush>();
            }
            else
            {
                brush.SetActive(true);
            }
            StartCoroutine(CurIen());
        }
        private IEnumerator CurIen()
        {
            // Yielding the enumerator from DrowLineAI makes CurIen wait until the tracing ends.
            // The path and the index list are both keyed by CurLetterName.
            yield return brush.DrowLineAI(LearnEnglish.Instance.LetterPaths[CurLetterName], LearnEnglish.Instance.LetterGuaidianIndexs[CurLetterName], 0.04f,true,600);
            brush.SetActive(false);
            curanimator.SetTrigger(HashCode_Show);
            // One frame passes so that GetCurrentAnimatorStateInfo reports the Show state's
            // length.
            yield return null;
            yield return new WaitForSeconds(curanimator.GetCurrentAnimatorStateInfo(0).length);
            // The small image is parked at (216, -51) before Show1 plays; the switch below may
            // then move it for the small-letter sprite.
            smallLetterImage.rectTransform.anchoredPosition = new Vector2(216, -51);
            smallAnimator.SetTrigger(HashCode_Show1);
            yield return null;
            yield return new WaitForSeconds(smallAnimator.GetCurrentAnimatorStateInfo(0).length);
            #region
            // Unlisted letters keep y = -51. Each listed letter gets its own y while x stays 216;
            // for example, G moves to -75.8 and P and Q to -98.5.
            switch (CurLetterName)
            {
                case "B":
                    smallLetterImage.rectTransform.anchoredPosition = new Vector2(216, -7.5f); break;
                case "D":
                    smallLetterImage.rectTransform.anchoredPosition = new Vector2(216, -7.5f); break;
                case "F":
                    smallLetterImage.rectTransform.anchoredPosition = new Vector2(216, -13.39f); break;
                case "G":
                    smallLetterImage.rectTransform.anchoredPosition = new Vector2(216, -75.8f); break;
                case "H":
                    smallLetterImage.rectTransform.anchoredPosition = new Vector2(216, -8.2f); break;
                case "I":
                    smallLetterImage.rectTransform.anchoredPosition = new Vector2(216, -27.8f); break;
                case "J":
                    smallLetterImage.rectTransform.anchoredPosition = new Vector2(216, -63.6f); break;
                case "K":
                    smallLetterImage.rectTransform.anchoredPosition = new Vector2(216, -4.8f); break;
                case "L":
                    smallLetterImage.rectTransform.anchoredPosition = new Vector2(216, -3.9f); break;
                case "P":
                    smallLetterImage.rectTransform.anchoredPosition = new Vector2(216, -98.5f); break;
                case "Q":
                    smallLetterImage.rectTransform.anchoredPosition = new Vector2(216, -98.5f); break;
                case "T":
                    smallLetterImage.rectTransform.anchoredPosition = new Vector2(216, -23.9f); break;
                case "Y":
                    smallLetterImage.rectTransform.anchoredPosition = new Vector2(216, -95.5f); break;
            }
            #endregion
            // dogVoice36 starts before the sprite swap but is waited for after it, so the swap
            // happens while the clip plays. The second check clears the flag, so later runs skip
            // both.
            if (b_dogVoice36)
            {
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice36, 1);
            }
            smallAnimator.SetTrigger(HashCode_Show2);
            smallLetterImage.sprite = LearnEnglish.Instance.DicSmallLetterSprites[CurLetterName];
            smallLetterImage.SetNativeSize();
            if (b_dogVoice36)
            {
                b_dogVoice36 = false;
                yield return new WaitForSeconds(dogVoice36.length);
            }
            // Next come dogVoice37, the letter, dogVoice, the letter again and the English word,
            // each awaited for its clip length, then a 0.5 s pause.
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice37, 1);
            yield return new WaitForSeconds(dogVoice37.length);

            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, LearnEnglish.Instance.DicLetterAudios[CurLetterName], 1);
            yield return new WaitForSeconds(LearnEnglish.Instance.DicLetterAudios[CurLetterName].length);
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice, 1);
            yield return new WaitForSeconds(dogVoice.length);

            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, LearnEnglish.Instance.DicLetterAudios[CurLetterName], 1);
            yield return new WaitForSeconds(LearnEnglish.Instance.DicLetterAudios[CurLetterName].length);
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, LearnEnglish.Instance.DicEnglishAudios[CurLetterName], 1);
            yield return new WaitForSeconds(LearnEnglish.Instance.DicEnglishAudios[CurLetterName].length);
            yield return new WaitForSeconds(0.5f);
            curanimator.SetTrigger(HashCode_Exit);
            // The wait that follows uses curanimator's Exit length only; smallAnimator's Exit2 is
            // triggered but not awaited on its own.
            yield return null;
            smallAnimator.SetTrigger(HashCode_Exit2);
            yield return new WaitForSeconds(curanimator.GetCurrentAnimatorStateInfo(0).length);
            // panel4 is activated while this panel stays enabled.
            LearnEnglish.Instance.panel4.SetActive(true);
        }
        public void SetActive(bool _active)
        {
            gameObject.SetActive(_active);
        }
    }

}
