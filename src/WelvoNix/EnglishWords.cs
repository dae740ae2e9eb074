/*
 * Lays out a row of three to six letter sprites, slides the row into view, and slides it out again
 * later. ShowEngLishWords fills and places the letters and records how many there are.
 * ShowFirstLetter swaps the shadow on slot 0 for the real first letter and lowers every active
 * letter. ExitEnglishWords uses the recorded count to choose its exit distance, then resets all
 * state. The lights and rotators run only while the row is moving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BranoNex;

namespace WelvoNix
{
    public class EnglishWords : MonoBehaviour
    {
        public EnglishLetters[] englishLetters;
        int CurCount;
        public float speed = 8.0f;
        public Sprite shadownSprite;
        public Sprite cookiesprite;
        /// <summary>
        /// First sprite of the last list. It is kept because slot 0 shows only the shadow sprite
        /// until ShowFirstLetter puts the letter back.
        /// </summary>
        Sprite CurFirstLetterSprite;

        public LightMove[] lights;
        public BranoNex.LoopRoationSelf[] roats;
        /// <summary>
        /// Local offsets per slot for a three-letter word, read by slot index; the f_x4/f_y4 to
        /// f_x6/f_y6 pairs do the same for four to six letters.
        /// </summary>
        readonly float[] f_x3 = { 0, 3.07f, 6.22f };
        readonly float[] f_y3 = { 0, -0.43f, 0.25f };

        readonly float[] f_x4 = { 0, 2.39f, 4.72f, 7.18f };
        readonly float[] f_y4 = { 0, -0.43f, 0.25f, -0.36f };

        readonly float[] f_x5 = { 0, 2.68f, 5.19f, 7.57f, 9.74f };
        readonly float[] f_y5 = { 0, -0.43f, 0.25f, -0.36f, 0.28f };

        readonly float[] f_x6 = { 0, 2.04f, 4.23f, 6.27f, 8.33f, 10.33f };
        readonly float[] f_y6 = { 0, -0.43f, 0.25f, -0.36f, 0.28f, -0.53f };

        readonly float[] f_xTofirst = { 0, 2.04f, 4.23f, 6.27f, 8.33f, 10.33f };

        /// <summary>
        /// Expects a non-empty list no longer than englishLetters. For four letters, slots 1 to 3
        /// go to (2.39, -0.43), (4.72, 0.25) and (7.18, -0.36), and the row moves to x -3.3. With
        /// any count outside 3 to 6 the letters are activated but neither placed nor moved.
        /// </summary>
        public IEnumerator ShowEngLishWords(List<Sprite> _list)
        {
            CurCount = _list.Count;
            CurFirstLetterSprite = _list[0];
            for (int i = 0; i < _list.Count; i++)
            {
                englishLetters[i].SetActive(true);
                if (i == 0) englishLetters[0].SetCookiesSprite(shadownSprite);
                else
                {
                    englishLetters[i].SetCurLetter(_list[i]);
                    if (_list.Count == 3)
                    {
                        englishLetters[i].transform.SetLocalPositionXY(f_x3[i], f_y3[i]);
                    }
                    else if (_list.Count == 4)
                    {
                        englishLetters[i].transform.SetLocalPositionXY(f_x4[i], f_y4[i]);
                    }
                    else if (_list.Count == 5)
                    {
                        englishLetters[i].transform.SetLocalPositionXY(f_x5[i], f_y5[i]);
                    }
                    else if (_list.Count == 6)
                    {
                        englishLetters[i].transform.SetLocalPositionXY(f_x6[i], f_y6[i]);
                    }
                }
            }
            PlayLights();
            switch (_list.Count)
            {
                case 3:
                    yield return transform.MoveTo(new Vector3(-3.13f, 0.63f, 0), speed, false);
                    break;
                case 4:
                    yield return transform.MoveTo(new Vector3(-3.3f, 0.63f, 0), speed, false);
                    break;
                case 5:
                    yield return transform.MoveTo(new Vector3(-4.9f, 0.63f, 0), speed, false);
                    break;
                case 6:
                    yield return transform.MoveTo(new Vector3(-5.14f, 0.63f, 0), speed, false);
                    break;
                default:
                    break;
            }
            StopLights();
        }

        /// <summary>
        /// Moves at twice the entrance speed to a point chosen by CurCount, so ShowEngLishWords
        /// must run first; if CurCount is 0, only the reset happens.
        /// </summary>
        public IEnumerator ExitEnglishWords()
        {
            PlayLights();
            switch (CurCount)
            {
                case 3:
                    yield return transform.MoveTo(new Vector3(-14.0f, 0.63f, 0), speed * 2, false);
                    break;
                case 4:
                    yield return transform.MoveTo(new Vector3(-15.0f, 0.63f, 0), speed * 2, false);
                    break;
                case 5:
                case 6:
                    yield return transform.MoveTo(new Vector3(-18.0f, 0.63f, 0), speed * 2, false);
                    break;
                default:
                    break;

            }
            StopLights();
            // Resets every slot, not only the used ones, so the next ShowFirstLetter stops at the
            // right place.
            for (int i = 0; i < englishLetters.Length; i++)
            {
                englishLetters[i].transform.SetLocalPositionXY(0, 0);
                englishLetters[i].SetActive(false);
            }
            CurCount = 0;
            CurFirstLetterSprite = null;
            englishLetters[0].SetCurLetter(null);
            englishLetters[0].SetCookiesSprite(null);
            transform.SetPositionXY(8.0f, 0.63f);
        }

        /// <summary>
        /// Stops at the first inactive slot, which relies on ShowEngLishWords activating slots in
        /// order from 0. Each active letter keeps its x, and its own coroutine moves it to y -0.24,
        /// so all the letters move together.
        /// </summary>
        public void ShowFirstLetter()
        {
            englishLetters[0].SetCookiesSprite(cookiesprite);
            englishLetters[0].SetCurLetter(CurFirstLetterSprite);
            for (int i = 0; i < englishLetters.Length; i++)
            {
                if (!englishLetters[i].gameObject.activeSelf) break;
                StartCoroutine(englishLetters[i].MoveToZero(new Vector3(englishLetters[i].transform.localPosition.x, -0.24f, 0), 2.0f));
            }
        }

        void PlayLights()
        {
            for (int i = 0; i < lights.Length; i++)
            {
                lights[i].Ismove = true;
            }
            for (int i = 0; i < roats.Length; i++)
            {
                roats[i].SetCurDirect(BranoNex.LoopRoationSelf.r_direct.forward);
            }
        }

        void StopLights()
        {
            for (int i = 0; i < lights.Length; i++)
            {
                lights[i].Ismove = false;
            }
            for (int i = 0; i < roats.Length; i++)
            {
                roats[i].SetCurDirect(BranoNex.LoopRoationSelf.r_direct.Zero);
            }
        }
    }
}
