/*
 * One of the letter choices in the quiz. It shows a sprite with an animation and takes the
 * sprite's name as its answer value. It also plays a click animation on demand, blocking repeats
 * until the animation ends. Every instance hides itself when the shared static
 * ExitCurLetterSelectAction is invoked.
 */
namespace WelvoNix
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    public class ChoiceLetter : MonoBehaviour
    {

        public SpriteRenderer CurLetter;
        int HashCode_Click = Animator.StringToHash("Click");
        public Animator curanimator;
        bool b_click=true;
        public string CurName=string.Empty;
        public static System.Action ExitCurLetterSelectAction;

        /// <summary>
        /// This is called before the instances run Start, so subscribers left from an earlier scene
        /// load are dropped before the new ones add themselves.
        /// </summary>
        public static void ExitCurLetterSelectAction_Clear()
        {
            ExitCurLetterSelectAction = null;
        }
        private void Start()
        {
            ExitCurLetterSelectAction += ExitCurLetterSelectFunc;
        }
        public IEnumerator ShowCurLetterSelect(Sprite _sprite)
        {
            CurLetter.sprite = _sprite;
            // The sprite's asset name becomes the answer that callers compare, so each letter
            // sprite must be named after its letter, such as "C".
            CurName = _sprite.name;
            this.gameObject.SetActive(true);
            curanimator.SetTrigger(HashCode_Click);
            // Waiting one frame lets the animator enter the triggered state before its length is
            // read.
            yield return null;
            yield return new WaitForSeconds(curanimator.GetCurrentAnimatorStateInfo(0).length);
        }

        void ExitCurLetterSelectFunc()
        {
            StartCoroutine(ExitCurLetterSelect());
        }

        IEnumerator ExitCurLetterSelect()
        {
            curanimator.SetTrigger(HashCode_Click);
            yield return null;
            yield return new WaitForSeconds(curanimator.GetCurrentAnimatorStateInfo(0).length);
            this.gameObject.SetActive(false);
            // With its name cleared, a hidden choice no longer matches any answer.
            CurName = string.Empty;
        }

        public void Click()
        {
            if (!b_click)
                return;
            // The flag blocks new clicks until the animation has finished.
            b_click = false;
            StartCoroutine(click());
        }

        IEnumerator click()
        {
            curanimator.SetTrigger(HashCode_Click);
            yield return null;
            yield return new WaitForSeconds(curanimator.GetCurrentAnimatorStateInfo(0).length);
            b_click = true;
        }
    }
}
