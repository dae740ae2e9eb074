/*
 * Plays the inherited particle system and waits its mainModule duration without stopping it; Stop
 * halts it. Unlike the rain and thunder effects, there is no audio.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace BranoNex
{
    public class SunLightParticle : ParticleBase
    {
        public override IEnumerator Play()
        {
            curparticle.Play();
            yield return new WaitForSeconds(mainModule.duration);
        }
        public override void Stop()
        {
            curparticle.Stop();
        }
    }

}
