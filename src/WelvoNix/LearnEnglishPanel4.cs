/*
 * Quiz stage for a letter. OnEnable plays the letter audio, preceded by dogVoice31 on the first
 * enable since an Awake. It then picks three random button indexes as right answers, builds an
 * index list covering the buttons and calls RandomButtonLetter to fill them. RandomButtonLetter
 * shuffles that list, shows and animates each button, and gives the right ones CurLetterName and
 * the rest different other letters. DeleteAllButtonItems animates the visible buttons away, resets
 * Num, hides panels 2 to 4, calls b_LearningTrue on the letter's item and restarts panel1's Show.
 */
using WelvoNix;
using BranoNex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
namespace WelvoNix
{
    public class LearnEnglishPanel4 : MonoBehaviour
    {
        /// <summary>
        /// It survives between calls, so the big and small sprites alternate across right answers
        /// and across rounds.
        /// </summary>
        private bool b_bigLetter = true;
        public string CurLetterName;
        public ButtonItem[] buttonItems;
        private int[] rightindex;
        private int[] Allindex;
        private List<string> curKeyist;
        private int curindex;
        public int Num;
        /// <summary>
        /// Static, so all instances share one value; OnEnable sets it to true.
        /// </summary>
        public static bool b_buttonItem;
        public AudioClip dogVoice31;
        /// <summary>
        /// Shared by every instance; the first enable clears it and each Awake sets it back to
        /// true.
        /// </summary>
        private static bool b_dogvoice31 = true;
        public ButtonVoice buttonVoice;
        private void Awake()
        {
            b_dogvoice31 = true;
        }
        private void OnEnable()
        {
            if (b_dogvoice31)
            {
                b_dogvoice31 = false;
                // This two-clip overload of Play returns an enumerator, so it has to run through
                // StartCoroutine.
                StartCoroutine(AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice31,LearnEnglish.Instance.DicLetterAudios[CurLetterName]));
            }
            else
            {
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, LearnEnglish.Instance.DicLetterAudios[CurLetterName], 1);
            }
            // The next line reads rightindex[0] to [2], so there must be at least three buttons.
            rightindex = MyExtension.GetRandoms(3, 0, buttonItems.Length, true);
            // RandomButtonLetter uses every entry as an index into buttonItems, so each value must
            // be below buttonItems.Length.
            Allindex = MyExtension.GetRandoms(buttonItems.Length, 0, buttonItems.Length, false, new int[] { rightindex[0], rightindex[1], rightindex[2] });
            RandomButtonLetter();
            b_buttonItem = true;
            buttonVoice.AddListenerFun(ButtonVoiceFunc);
        }
        private void ButtonVoiceFunc()
        {
            buttonVoice.PlayCurVoice(LearnEnglish.Instance.DicLetterAudios[CurLetterName]);
        }
        public void RandomButtonLetter()
        {
            // Shuffling changes only the order of processing. Because b_bigLetter flips at each
            // right answer, the order decides which right buttons get the big sprite.
            MyExtension.Out_of_orderInt32(Allindex);
            // The list holds every letter key except the current one. Each wrong button removes
            // the letter it takes, so no two wrong buttons share a letter, and there must be at
            // least as many other letters as wrong buttons.
            curKeyist = new List<string>(LearnEnglish.Instance.DicBigLetterSprites.Keys);
            curKeyist.Remove(CurLetterName);
            for (int i = 0; i < Allindex.Length; i++)
            {
                buttonItems[Allindex[i]].SetActive(true);
                StartCoroutine(buttonItems[Allindex[i]].AnimatorCLick(true));
                // Every index in rightindex gets the right letter, whatever the shuffled order.
                if (System.Array.IndexOf(rightindex, Allindex[i]) >= 0)
                {
                    // b_bigLetter lives across calls, so right answers alternate between big
                    // sprites at 0.7 scale and small sprites at 0.8.
                    if (b_bigLetter)
                    {
                        buttonItems[Allindex[i]].CurImage.sprite = LearnEnglish.Instance.DicBigLetterSprites[CurLetterName];
                        b_bigLetter = false;
                        MyExtension.SetLocalScaleXY(buttonItems[Allindex[i]].transform.parent, 0.7f, 0.7f);
                    }
                    else
                    {
                        buttonItems[Allindex[i]].CurImage.sprite = LearnEnglish.Instance.DicSmallLetterSprites[CurLetterName];
                        b_bigLetter = true;
                        MyExtension.SetLocalScaleXY(buttonItems[Allindex[i]].transform.parent, 0.8f, 0.8f);
                    }
                    buttonItems[Allindex[i]].CurText.text = CurLetterName;
                }
                else
                {
                    // Integer Random.Range excludes its upper bound, so curindex is a valid index
                    // while the list is not empty.
                    curindex = UnityEngine.Random.Range(0, curKeyist.Count);
                    // Wrong buttons at odd indexes get big sprites at 0.7 scale and even ones
                    // small sprites at 0.8; for example, button 3 shows a big letter.
                    if (Allindex[i] % 2 == 1)
                    {
                        buttonItems[Allindex[i]].CurImage.sprite = LearnEnglish.Instance.DicBigLetterSprites[curKeyist[curindex]];
                        MyExtension.SetLocalScaleXY(buttonItems[Allindex[i]].transform.parent, 0.7f, 0.7f);
                    }
                    else
                    {
                        buttonItems[Allindex[i]].CurImage.sprite = LearnEnglish.Instance.DicSmallLetterSprites[curKeyist[curindex]];
                        MyExtension.SetLocalScaleXY(buttonItems[Allindex[i]].transform.parent, 0.8f, 0.8f);
                    }
                    buttonItems[Allindex[i]].CurText.text = curKeyist[curindex];
                    curKeyist.Remove(curKeyist[curindex]);
                }
                // The image is resized to the native size of whichever sprite was just set.
                buttonItems[Allindex[i]].CurImage.SetNativeSize();
            }
        }
        /// <summary>
        /// Only active buttons are animated out, one at a time with 0.2 s between them; inactive
        /// ones are skipped without a wait, so five active buttons take about 1 s.
        /// </summary>
        public IEnumerator DeleteAllButtonItems()
        {
            for (int i = 0; i < buttonItems.Length; i++)
            {
                if (buttonItems[i].gameObject.activeSelf)
                {
                    StartCoroutine(buttonItems[i].AnimatorCLick(false));
                    yield return new WaitForSeconds(0.2f);
                }
            }
            Num = 0;
            LearnEnglish.Instance.panel2.SetActive(false);
            LearnEnglish.Instance.panel3.SetActive(false);
            LearnEnglish.Instance.panel4.SetActive(false);
            LearnEnglish.Instance.DicEnglishItems[CurLetterName].b_LearningTrue();
            // The coroutine is started on LearnEnglish.Instance, not on this component, because
            // the panels were just deactivated.
            LearnEnglish.Instance.StartCoroutine(LearnEnglish.Instance.panel1.IESetAnimator_Show());
        }
        public void SetActive(bool _active)
        {
            gameObject.SetActive(_active);
        }
    }

}
