/*
 * Moves a juice machine to one of three glass positions, plays its show animation and then a
 * drinking sound chosen by glass type, and later undoes this. CreatFruitJuice detaches the object
 * from its parent before it moves. ExitFruitJuice stops the sound and plays the exit animation,
 * then puts the object back under tfJuiceBase and moves it to (0,0,0). Both methods use the
 * AudioSource and Animator fetched in Start, so neither may run before Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BranoNex;
namespace WelvoNix
{
    public class juice_Machine : MonoBehaviour
    {
        AudioSource Curaudio;
        public AudioClip drinkWater1;
        public AudioClip drinkWater2;
        public AudioClip drinkWater3;
        public Transform tfJuiceBase;
        /// <summary>
        /// Picks both the target position and the clip: glass1 to glass3 map to drinkWater1 to
        /// drinkWater3.
        /// </summary>
        public enum GlassType
        {
            glass1 = 0,
            glass2,
            glass3
        }

        private Animator Curanimator;
        protected int HashCode_Show = Animator.StringToHash("Show");
        protected int HashCode_Exit = Animator.StringToHash("Exit");

        public IEnumerator CreatFruitJuice(GlassType _type)
        {
            transform.parent = null;
            switch (_type)
            {
                case GlassType.glass1:
                    Curaudio.clip = drinkWater1;
                    yield return transform.MoveTo(new Vector3(-3.49f, -1.15f, 0), 5.0f, false);
                    break;
                case GlassType.glass2:
                    Curaudio.clip = drinkWater2;
                    yield return transform.MoveTo(new Vector3(-1.19f, -1.37f, 0), 5.0f, false);
                    break;
                case GlassType.glass3:
                    Curaudio.clip = drinkWater3;
                    yield return transform.MoveTo(new Vector3(1.32f, -1.33f, 0), 5.0f, false);
                    break;
                default:
                    break;
            }
            Curanimator.SetTrigger(HashCode_Show);
            yield return null;
            // After a one-frame wait so the new state's length can be read, the sound starts 0.1 s
            // before the show clip ends.
            yield return new WaitForSeconds(Curanimator.GetCurrentAnimatorStateInfo(0).length - 0.1f);
            Curaudio.Play();
        }

        public IEnumerator ExitFruitJuice()
        {
            Curaudio.Stop();
            Curanimator.SetTrigger(HashCode_Exit);
            yield return null;
            yield return new WaitForSeconds(Curanimator.GetCurrentAnimatorStateInfo(0).length);
            transform.SetParent(tfJuiceBase);
            yield return transform.MoveTo(new Vector3(0, 0, 0), 8.0f, true);
        }

        void Start()
        {
            Curaudio = GetComponent<AudioSource>();
            Curanimator = GetComponent<Animator>();
        }
    }
}
