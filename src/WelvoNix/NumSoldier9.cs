/*
 * Runs the number-9 soldier, which, like number 7, jumps before striking and is put back at its
 * saved x by ToStand. Show and Exit use "9run", and Death plays "9death" once and clears b_alive.
 * Exit walks off or hides the object according to that flag, then resets it.
 */
using UnityEngine;
using System.Collections;
using BranoNex;
using ARPG;
using DG.Tweening;

namespace WelvoNix
{
    public class NumSoldier9: NumSoldierBase
    {
        /// <summary>
        /// Holds the pre-jump x between attack and ToStand; only ToStand reads it.
        /// </summary>
        float fx;
        private bool b_alive = true;
        public override IEnumerator attack()
        {
            fx = transform.position.x;
            if (transform.position.x < 0)
            {
                transform.SetLocalScaleX(-1);
                CurArmature.animation.Play("9jump_fall");
                // Both jump targets lie right of centre, at x 0.57 from the left side and x 0.22
                // from the right, both at y -2.75, so the two sides land at different points.
                yield return transform._ParabolicTo(new Vector3(0.57f ,-2.75f), 0.5f, -10f);
            }
            else
            {
        
                CurArmature.animation.Play("9jump_fall");
                yield return transform._ParabolicTo(new Vector3(0.22f , -2.75f), 0.5f, -10f);
            }
            CurArmature.animation.Play("9attack");
            yield return null;
            // The sound plays 0.8 s after the attack clip starts, and ToStand waits the remainder;
            // for example, a 1.2 s clip gives 0.4 s.
            yield return new WaitForSeconds(0.8f);
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, attackaudio);
            StartCoroutine(ToStand(CurArmature.animation.lastAnimationState.totalTime-0.8f));
        }

        public override IEnumerator Death()
        {
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, NumSoliderDeath);
            CurArmature.animation.Play("9death", 1);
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
                    CurArmature.animation.Play("9run");
                    yield return null;
                    // The exit speed is _Speed + 2, faster than the walk in Show.
                    yield return transform.MoveTo(new Vector3(-8, -5), _Speed+2, false);
                }
                else
                {
                    transform.SetLocalScaleX(-1);
                    CurArmature.animation.Play("9run");
                    yield return null;
                    yield return transform.MoveTo(new Vector3(8, -5), _Speed+2, false);
                    transform.SetLocalScaleX(1);
                }
                CurArmature.animation.Play("9stand");
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
                gameObject.SetActive(false);
            }
            // Reset so the next appearance begins alive.
            b_alive = true;
        }

        public override IEnumerator Show(Vector3 destpos)
        {
            // Reactivates a soldier that Exit hid after its death.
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
            CurArmature.animation.Play("9run");
            yield return null;
            yield return transform.MoveTo(destpos, _Speed, false);
            transform.SetLocalScaleX(1);
            CurArmature.animation.Play("9stand");
        }

        public override IEnumerator ToStand(float time)
        {
            yield return new WaitForSeconds(time);
            // Only x is restored, so y stays where the jump left it.
            transform.SetPositionX(fx);
            CurArmature.animation.Play("9stand");
        }

        void Start()
        {
            SetOrderLayer();
        }
}
}
