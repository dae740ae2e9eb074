/*
 * Plays a DragonBones click animation when the object is clicked, then returns to the animation
 * that was running before it; the manager's coroutine is paused for as long as the click animation
 * lasts.
 */
using DragonBones;
using System.Collections;
using UnityEngine;

namespace WelvoNix
{
    public class CPlayClickAnima : MonoBehaviour
    {
        public belvavelMonoBase CurManager;
        public UnityArmatureComponent curarmature;
        public string clickName;
        /// <summary>
        /// Blocks a second click while the click animation runs; only the end of ClickAnima sets it
        /// back to true.
        /// </summary>
        bool b_click = true;
        string CurName;
        void OnMouseUp()
        {
            if (b_click)
            {
                b_click = false;
                StartCoroutine(ClickAnima());
            }
        }
        IEnumerator ClickAnima()
        {
            CurManager.StopCurIenumerator();
            CurName = curarmature.animation.lastAnimationName;
            curarmature.animation.Play(clickName, -1);
            yield return null;
            // The frame wait above comes before this state's totalTime is read as the click
            // animation's length.
            yield return new WaitForSeconds(curarmature.animation.lastAnimationState.totalTime);
            curarmature.animation.Play(CurName, -1);
            b_click = true;
            CurManager.StartCurIenumerator();
        }
    }
}
