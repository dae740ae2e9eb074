/*
 * Plays a rain effect. Play starts the inherited particle system and this object's AudioSource,
 * waits the inherited mainModule duration, then stops only the audio. Stop halts both at once. The
 * AudioSource is fetched in Start, so Play needs Start to have run first.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace BranoNex
{
    public class RainParticle : ParticleBase
    {
        private AudioSource Curaudio;
        private void Start()
        {
            Curaudio = GetComponent<AudioSource>();
        }
        public override IEnumerator Play()
        {
            curparticle.Play();
            Curaudio.Play();
            yield return new WaitForSeconds(mainModule.duration);
            Curaudio.Stop();
        }
        public override void Stop()
        {
            curparticle.Stop();
            Curaudio.Stop();
        }
    }

}
