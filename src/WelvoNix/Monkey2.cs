/*
 * Moves a DragonBones monkey between hand points. Each public coroutine plays an armature
 * animation and flies the monkey along a parabola timed to that animation's totalTime. It then
 * re-parents the monkey to the target, resets its local transform, and fires a list of Animator
 * triggers on another object. Swing_fall drops the monkey straight down, and Arrive moves it to a
 * given point. PlayStand and PlaySway hide or restore the rattan and the hand. Update plays water
 * sound and particles while the monkey is within a fixed height band.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using BranoNex;

namespace WelvoNix
{
    public class Monkey2 : MonoBehaviour
    {
        public UnityArmatureComponent curArmature;

        /// <summary>
        /// Shown while the monkey hangs; hidden during swings, the drop and arrival.
        /// </summary>
        public GameObject Hand;
        public GameObject rattan1;
        /// <summary>
        /// Local position saved in Start, which PlaySway restores after PlayStand has moved the
        /// rattan away.
        /// </summary>
        private Vector3 rattanPos;

        public ParticleSystem waterparticle;
        public AudioClip wateraudio;

        /// <summary>
        /// Gates only the tip shown at the end of Swing_after.
        /// </summary>
        private bool b_operationtip = true;
        public bool B_operationtip
        {
            set { b_operationtip = value; }
            get { return b_operationtip; }
        }

        void Start()
        {
            rattanPos = rattan1.transform.localPosition;
        }

        void Update()
        {
            // Runs the check only on every fifth frame: frames 10 and 15 pass, while 11 to 14 do
            // not. A splash plays 1 unit below the monkey while its y is between -3.2 and -2.3
            // inclusive.
            if (Time.frameCount % 5 == 0)
            {
                if (transform.position.y <= -2.3f && transform.position.y >= -3.2f)
                {
                    AudioManager.GetInstance().Play(AudioManager.AudioType.sound, wateraudio);
                    waterparticle.PlayParticle(new Vector3(transform.position.x, transform.position.y - 1f, 0f));
                }
            }
        }

        public IEnumerator Jump(Transform _Handpoint, Animator anima, params int[] animaHashcode)
        {
            // Waits one frame after starting the clip, then uses the clip's totalTime as the
            // flight time.
            curArmature.animation.Play("jump", -1);
            yield return null;
            yield return transform._ParabolicTo(_Handpoint.position, curArmature.animation.lastAnimationState.totalTime, -10f);

            // Re-parenting and then zeroing local position, scale and Z rotation pins the monkey
            // exactly onto the hand point.
            transform.SetParent(_Handpoint);

            Hand.SetActive(true);

            transform.SetLocalPositionXY(0f, 0f);
            transform.SetLocalScaleXY(1f, 1f);
            transform.SetlocalEulerAnglesZ(0f);

            curArmature.animation.Play("sway", -1);

            // The triggers run in a separate coroutine, so Jump finishes without waiting for them.
            StartCoroutine(CurPlayAnimaHashcode(anima, animaHashcode));
        }

        /// <summary>
        /// Sets each trigger, waits one frame, then waits the length of the current layer-0 state
        /// before the next trigger; nothing follows the last one. Example with three hashes: A,
        /// wait, B, wait, C.
        /// </summary>
        private IEnumerator CurPlayAnimaHashcode(Animator _animator, int[] _animaHashcode)
        {
            for (int i = 0; i < _animaHashcode.Length; i++)
            {
                _animator.SetTrigger(_animaHashcode[i]);
                yield return null;
                if (i != _animaHashcode.Length - 1)
                    yield return new WaitForSeconds(_animator.GetCurrentAnimatorStateInfo(0).length);
            }
        }

        /// <summary>
        /// Like Jump, but starts with swing. After landing it waits the whole swing_after clip
        /// before switching to sway and showing curTip.
        /// </summary>
        public IEnumerator Swing_after(Transform _NextHandpoint, Animator Nextanima, GameObject curTip, params int[] NextanimaHashcode)
        {
            Hand.SetActive(false);

            curArmature.animation.Play("swing", -1);
            yield return null;

            yield return transform._ParabolicTo(_NextHandpoint.position, curArmature.animation.lastAnimationState.totalTime, -10f);

            curArmature.animation.Play("swing_after", -1);
            transform.SetParent(_NextHandpoint);

            Hand.SetActive(true);

            transform.SetLocalPositionXY(0f, 0f);
            transform.SetLocalScaleXY(1f, 1f);
            transform.SetlocalEulerAnglesZ(0f);

            yield return new WaitForSeconds(curArmature.animation.lastAnimationState.totalTime);

            curArmature.animation.Play("sway", -1);
            if (b_operationtip && curTip != null)
                curTip.SetActive(true);

            StartCoroutine(CurPlayAnimaHashcode(Nextanima, NextanimaHashcode));
        }

        /// <summary>
        /// Lands on the next hand point and starts swing_fall once. After one frame it detaches the
        /// monkey and moves it straight down to y = -8 while the triggers play.
        /// </summary>
        public IEnumerator Swing_fall(Transform _NextHandpoint, Animator Nextanima, params int[] NextanimaHashcode)
        {
            Hand.SetActive(false);
            curArmature.animation.Play("swing", -1);
            yield return null;

            yield return transform._ParabolicTo(_NextHandpoint.position, curArmature.animation.lastAnimationState.totalTime, -10f);

            transform.SetParent(_NextHandpoint);

            Hand.SetActive(true);

            transform.SetLocalPositionXY(0f, 0f);
            transform.SetLocalScaleXY(1f, 1f);
            transform.SetlocalEulerAnglesZ(0f);

            curArmature.animation.Play("swing_fall", 1);
            yield return null;

            transform.SetParent(null);
            StartCoroutine(transform.MoveTo(new Vector3(transform.position.x, -8f, 0f), 10f));

            StartCoroutine(CurPlayAnimaHashcode(Nextanima, NextanimaHashcode));
        }


        /// <summary>
        /// Fires one trigger, waits one frame and then 1 s, then starts every passed coroutine at
        /// once without waiting for any of them.
        /// </summary>
        public IEnumerator Swing_ChangeScene(Animator Nextanima, int NextanimaHashcode, params IEnumerator[] Curienu)
        {
            Nextanima.SetTrigger(NextanimaHashcode);
            yield return null;

            yield return new WaitForSeconds(1f);

            for (int i = 0; i < Curienu.Length; i++)
                StartCoroutine(Curienu[i]);
        }

        /// <summary>
        /// Detaches the monkey, plays arrive once and hides the hand, moves to tf's position, and
        /// switches to stand only after the move ends.
        /// </summary>
        public IEnumerator Arrive(Transform tf)
        {
            transform.SetParent(null);

            curArmature.animation.Play("arrive", 1);
            Hand.SetActive(false);
            yield return null;

            yield return transform.MoveTo(tf.position, 8f, false);

            curArmature.animation.Play("stand", -1);

        }

        /// <summary>
        /// Hides the hand, sends the rattan up to y = 8 and deactivates it there, and plays stand.
        /// </summary>
        public void PlayStand()
        {
            Hand.SetActive(false);
            StartCoroutine(rattanMoveUp());
            curArmature.animation.Play("stand", -1);
        }

        private IEnumerator rattanMoveUp()
        {
            yield return rattan1.transform.MoveTo(new Vector3(rattanPos.x, 8f, 0f), 8f, true);
            rattan1.SetActive(false);
        }

        /// <summary>
        /// Restores what PlayStand changed: hand and rattan become active again, the rattan returns
        /// to its saved local position, and sway plays.
        /// </summary>
        public void PlaySway()
        {
            Hand.SetActive(true);
            rattan1.SetActive(true);
            rattan1.transform.localPosition = rattanPos;
            curArmature.animation.Play("sway", -1);
        }
    }
}
