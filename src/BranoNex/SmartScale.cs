/*
 * Sets up the display once at Start: keeps the screen awake and forces Camera.main to a 1280:720
 * aspect with orthographicSize 3.6. If the device has no network at that moment, it plays the clip
 * of the AudioSource on the same object, so that component and its clip must exist.
 */
using UnityEngine;
using System.Collections;



namespace BranoNex
{
    public class SmartScale : MonoBehaviour
    {

        private static float devWidth = 1280;
        private static float devHeight = 720;
        private static float devAspect = devWidth / devHeight;


        private Camera mainCamera;
        private AudioSource Nowifi;
        private bool isplay = true;
        // Use this for initialization
        void Start()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Nowifi = this.GetComponent<AudioSource>();
            mainCamera = Camera.main;
            mainCamera.aspect = devAspect;
            // 720 * 0.01 / 2 = 3.6 units of half-height, so the view is 7.2 units tall, or 720
            // design pixels at 100 pixels per unit.
            mainCamera.orthographicSize = devHeight * 0.01f / 2;

            // Reachability is checked only here, so losing the connection later does not play the
            // clip.
            if (Application.internetReachability == NetworkReachability.NotReachable && isplay == true)
            {
                StartCoroutine(PlayNowifi());
            }


        }

        IEnumerator PlayNowifi()
        {
            isplay = false;
            Nowifi.Play();
            // Waits one frame, then the clip's length in seconds, before isplay is set back to
            // true.
            yield return 0;
            yield return new WaitForSeconds(Nowifi.clip.length);
            isplay = true;
        }
    }
}
