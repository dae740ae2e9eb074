/*
 * Runs the number-7 soldier, whose attack differs from the walking soldiers. It jumps along a
 * parabola to a fixed point near the centre and strikes, and then ToStand snaps it back to its
 * saved x. Show and Exit use a "7run" clip, and Death plays a clip named "death" rather than a
 * "7"-prefixed one. b_alive links Death to Exit, and fx links attack to ToStand.
 */
using UnityEngine;
using System.Collections;
using BranoNex;
using ARPG;
using DG.Tweening;

namespace WelvoNix
{
    public class NumSoldier7: NumSoldierBase
    {
        /// <summary>
        /// attack saves the x position here at its start, and ToStand writes it back. Only x is
        /// kept, so the height after landing is not undone.
        /// </summary>
        float fx;
        private bool b_alive = true;

        public override IEnumerator attack()
        {
            fx = transform.position.x;
            if (transform.position.x < 0)
            {
                transform.SetLocalScaleX(-1);
                CurArmature.animation.Play("7jump_fall");
                // The jump target mirrors by side: x 0.83 for a soldier left of centre and -0.83
                // otherwise, both at y -2.85. The 7jump_fall clip plays during the flight.
                yield return transform._ParabolicTo(new Vector3(0.83f, -2.85f), 0.5f, -10f);
            }
            else
            {

                CurArmature.animation.Play("7jump_fall");
                yield return transform._ParabolicTo(new Vector3(-0.83f, -2.85f), 0.5f, -10f);
            }
            CurArmature.animation.Play("7attack");
            yield return null;
            yield return new WaitForSeconds(0.6f);
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, attackaudio);
            // ToStand gets the clip length minus the 0.6 s already waited; for example, a 1.0 s
            // clip gives 0.4 s.
            StartCoroutine(ToStand(CurArmature.animation.lastAnimationState.totalTime-0.6f));
        }

        public override IEnumerator Death()
        {
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, NumSoliderDeath);
            CurArmature.animation.Play("death", 1);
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
                    CurArmature.animation.Play("7run");
                    yield return null;
                    yield return transform.MoveTo(new Vector3(-8, -5), _Speed+2, false);
                }
                else
                {
                    transform.SetLocalScaleX(-1);
                    CurArmature.animation.Play("7run");
                    yield return null;
                    yield return transform.MoveTo(new Vector3(8, -5), _Speed+2, false);
                    transform.SetLocalScaleX(1);
                }
                CurArmature.animation.Play("7stand");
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
            CurArmature.animation.Play("7run");
            yield return null;
            yield return transform.MoveTo(destpos, _Speed, false);
            transform.SetLocalScaleX(1);
            CurArmature.animation.Play("7stand");
        }

        public override IEnumerator ToStand(float time)
        {
            yield return new WaitForSeconds(time);
            // Returns the soldier to the x saved before the jump. For example, a soldier that
            // jumps from x = -3 to 0.83 is back at x = -3 when the stand clip starts.
            transform.SetPositionX(fx);
            CurArmature.animation.Play("7stand");
        }

        void Start()
        {
            SetOrderLayer();
        }
    }
}
