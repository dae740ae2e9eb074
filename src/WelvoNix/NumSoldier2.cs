/*
 * Plays a soldier's "2"-prefixed DragonBones animations as coroutines for a caller. Show walks it
 * in to a position, attack plays one strike with its sound 1 s in, Death plays the death clip
 * once, and Exit either hides a dead soldier or walks a living one off the edge on its own side.
 * b_alive links Death to Exit and is set back to true at the end of Exit, so the object can be
 * reused.
 */
using System.Collections;
using UnityEngine;
using BranoNex;
using DragonBones;
namespace WelvoNix
{
    public class NumSoldier2 : NumSoldierBase
    {
        /// <summary>
        /// Cleared only after Death has waited out its clip, and Exit reads it to choose between
        /// hiding and walking off.
        /// </summary>
        bool b_alive = true;

        /// <summary>
        /// Mirrors the soldier when it is left of x = 0, plays the hit sound 1 s into the attack,
        /// and lets ToStand return it to standing once the remaining clip time has passed.
        /// </summary>
        public override IEnumerator attack()
        {
            if (transform.position.x < 0)
            {
                BranoNex.MyExtension.SetLocalScaleX(transform, -1);
            }

            CurArmature.animation.Play("2attack");

            yield return null;
            yield return new WaitForSeconds(1);

            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, attackaudio);
            StartCoroutine(ToStand(CurArmature.animation.lastAnimationState.totalTime - 1));
        }

        public override IEnumerator Death()
        {
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, NumSoliderDeath);
            CurArmature.animation.Play("2death", 1);
            // Waits exactly the clip length before marking the soldier dead.
            yield return new WaitForSeconds(CurArmature.animation.lastAnimationState.totalTime);
            b_alive = false;
        }

        public override IEnumerator Exit()
        {
            if (!b_alive)
            {
                yield return new WaitForSeconds(0.5f);
                gameObject.SetActive(false);
            }
            else
            {
                if (transform.position.x < 0)
                {
                    BranoNex.MyExtension.SetLocalScaleX(transform, 1);
                    CurArmature.animation.Play("2walk");
                    yield return null;
                    // Walks off at _Speed + 2 to y = -5 at the edge on its own side.
                    yield return BranoNex.MyExtension.MoveTo(transform, new Vector3(-8f, -5f, 0), _Speed + 2f, false);
                }
                else
                {
                    BranoNex.MyExtension.SetLocalScaleX(transform, -1);
                    CurArmature.animation.Play("2walk");
                    yield return null;
                    yield return BranoNex.MyExtension.MoveTo(transform, new Vector3(8f, -5f, 0), _Speed + 2f, false);
                    BranoNex.MyExtension.SetLocalScaleX(transform, 1);
                }
                CurArmature.animation.Play("2stand");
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
                BranoNex.MyExtension.SetLocalScaleX(transform, -1);
            }
            else
            {
                BranoNex.MyExtension.SetLocalScaleX(transform, 1);
            }

            CurArmature.animation.Play("2walk");
            yield return null;
            // Show faces the soldier by the side of destpos, walks there at _Speed, and resets the
            // scale to 1 on arrival.
            yield return BranoNex.MyExtension.MoveTo(transform, destpos, _Speed, false);

            BranoNex.MyExtension.SetLocalScaleX(transform, 1);

            CurArmature.animation.Play("2stand");
        }

        public override IEnumerator ToStand(float time)
        {
            yield return new WaitForSeconds(time);
            CurArmature.animation.Play("2stand");
        }

        void Start()
        {
            // -1 applies the default sorting order.
            SetOrderLayer(-1);
        }

        void Update()
        {

        }
    }
}
