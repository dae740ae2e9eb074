/*
 * Runs the number-5 soldier's appearance with "5"-prefixed clips. Show walks the reactivated
 * object to its target at _Speed. attack fires the sound 0.4 s into the strike clip and schedules
 * ToStand for the remainder. Death plays its clip once and then clears b_alive, and Exit uses that
 * flag to either walk off at _Speed + 2 or hide the object, resetting the flag afterwards.
 */
using UnityEngine;
using System.Collections;
using BranoNex;
using ARPG;
using DG.Tweening;

namespace WelvoNix
{
    public class NumSoldier5: NumSoldierBase
    {
        private bool b_alive = true;

        public override IEnumerator attack()
        {
            if (transform.position.x < 0)
            {
                transform.SetLocalScaleX(-1);
            }
            CurArmature.animation.Play("5attack");
            yield return null;
            yield return new WaitForSeconds(0.4f);
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, attackaudio);
            // For example, a 1.5 s attack clip gives ToStand(1.1).
            StartCoroutine(ToStand(CurArmature.animation.lastAnimationState.totalTime - 0.4f));
        }

        public override IEnumerator Death()
        {
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, NumSoliderDeath);
            // The second argument limits the clip to one play, so lastAnimationState.totalTime
            // covers a single run and the wait ends as the clip does.
            CurArmature.animation.Play("5death", 1);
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
                    CurArmature.animation.Play("5walk");
                    yield return null;
                    yield return transform.MoveTo(new Vector3(-8, -5), _Speed+2, false);
                }
                else
                {
                    transform.SetLocalScaleX(-1);
                    CurArmature.animation.Play("5walk");
                    yield return null;
                    yield return transform.MoveTo(new Vector3(8, -5), _Speed+2, false);
                    transform.SetLocalScaleX(1);
                }
                CurArmature.animation.Play("5stand");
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
            
            // Facing while walking depends on the target's side. After arrival the scale returns
            // to 1, and attack flips it again for soldiers standing at x < 0.
            if (destpos.x < 0)
            {
                transform.SetLocalScaleX(-1);
            }
            else
            {
                transform.SetLocalScaleX(1);
            }
            CurArmature.animation.Play("5walk");
            yield return null;
            yield return transform.MoveTo(destpos, _Speed, false);
            transform.SetLocalScaleX(1);
            CurArmature.animation.Play("5stand");
        }

        public override IEnumerator ToStand(float time)
        {
            yield return new WaitForSeconds(time);
            CurArmature.animation.Play("5stand");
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
