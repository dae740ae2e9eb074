/*
 * Quits the application after two Escape presses within timeDelay seconds. The first press starts
 * StartTimer, which shows imageTip at full alpha and fades it out over that window. A second press
 * in the window raises clickTime to 2 and calls Application.Quit.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

namespace BranoNex
{
    public class GameQuit : MonoBehaviour
    {
        public Image imageTip;

        //在规定时间内是否单击，clickTime等于2为单击。
        int clickTime = 0;

        float timer = 0f;

        public float timeDelay = 1f;

        IEnumerator StartTimer()
        {
            Color tempColor;
            tempColor = imageTip.color;
            tempColor.a = 1;
            imageTip.color = tempColor;

            while (timer < timeDelay)
            {
                timer += Time.deltaTime;

                // Linear fade: with timeDelay 1, alpha is 0.75 after 0.25 s.
                tempColor.a = 1 - (timer / timeDelay);
                imageTip.color = tempColor;
                //暂停一帧
                yield return null;
            }

            tempColor.a = 0;
            imageTip.color = tempColor;

            // The window is over, so the next Escape counts as a first press again.
            clickTime = 0;
            timer = 0f;

        }

        void FocusOnEscape()
        {
            if (clickTime < 2)
            {
                StartCoroutine(StartTimer());
            }
            else{
                Application.Quit();   
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                clickTime++;
                FocusOnEscape();
            }
        }
    }
}
