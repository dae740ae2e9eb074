/*
 * Holds one iterator that callers start or stop as a coroutine on this behaviour. CurIenumerator
 * must be set before either call.
 */
namespace WelvoNix
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class belvavelMonoBase : MonoBehaviour
    {

        public IEnumerator CurIenumerator;
        public void StopCurIenumerator()
        {
            StopCoroutine(CurIenumerator);
        }

        public void StartCurIenumerator()
        {
            StartCoroutine(CurIenumerator);
        }
    }
}
