/*
 * Drives the number-3 soldier through Show, attack, Death and Exit coroutines that play
 * "3"-prefixed DragonBones clips and move the transform. Show activates the object and walks it to
 * a target. attack plays the strike and its sound, then leaves the return to standing to ToStand.
 * Death plays its clip once before clearing b_alive, and Exit reads that flag. The sign of x picks
 * the screen side, which sets both the armature's mirroring through the local x scale and the exit
 * point.
 */
using UnityEngine;
using System.Collections;
using BranoNex;
using ARPG;
using DG.Tweening;

namespace WelvoNix
{
    /// <summary>
    /// Soldier "3". Show, attack, Death and Exit are coroutines run in that order for one
    /// appearance. b_alive records whether Death ran, and Exit uses it to choose between walking
    /// off and vanishing.
    /// </summary>
    public class NumSoldier3: NumSoldierBase
    {
        /// <summary>
        /// Exit sets this back to true at its end, so each later appearance starts alive even if
        /// the last one ended in Death.
        /// </summary>
        private bool b_alive = true;

        public override IEnumerator attack()
        {
            if (transform.position.x < 0)
            {
                transform.SetLocalScaleX(-1);
            }
            CurArmature.animation.Play("3attack");
            yield return null;
            // The sound plays 0.4 s after the clip starts, and ToStand waits out the rest. For
            // example, a 1.0 s clip gives ToStand(0.6), so the stand clip follows the attack clip.
            yield return new WaitForSeconds(0.4f);
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, attackaudio);
            // ToStand is started as its own coroutine, so a caller yielding on attack resumes
            // right after the sound, not when the stand begins.
            StartCoroutine(ToStand(CurArmature.animation.lastAnimationState.totalTime - 0.4f));
        }

        public override IEnumerator Death()
        {
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, NumSoliderDeath);
            CurArmature.animation.Play("3death", 1);
            yield return new WaitForSeconds(CurArmature.animation.lastAnimationState.totalTime);
            b_alive = false;
        }

        public override IEnumerator Exit()
        {
            if (b_alive)
            {
                if (transform.position.x < 0)
                {
                    transform.SetLocalScaleX(1);
                    CurArmature.animation.Play("3walk");
                    yield return null;
                    yield return transform.MoveTo(new Vector3(-8, -5), _Speed+2, false);
                }
                else
                {
                    transform.SetLocalScaleX(-1);
                    CurArmature.animation.Play("3walk");
                    yield return null;
                    yield return transform.MoveTo(new Vector3(8, -5), _Speed+2, false);
                    transform.SetLocalScaleX(1);
                }
                CurArmature.animation.Play("3stand");
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
                gameObject.SetActive(false);
            }
            b_alive = true;
        }

        public override IEnumerator Show(Vector3 destpos)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            
            if (destpos.x < 0)
            {
                transform.SetLocalScaleX(-1);
            }
            else
            {
                transform.SetLocalScaleX(1);
            }
            CurArmature.animation.Play("3walk");
            yield return null;
            yield return transform.MoveTo(destpos, _Speed, false);
            transform.SetLocalScaleX(1);
            CurArmature.animation.Play("3stand");
        }

        public override IEnumerator ToStand(float time)
        {
            yield return new WaitForSeconds(time);
            CurArmature.animation.Play("3stand");
        }

        void Start()
        {
            SetOrderLayer();
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
