/*
 * Plays a thunder effect. Play starts the inherited particle system and this object's AudioSource,
 * waits the inherited mainModule duration, then stops the audio but leaves the particles running.
 * Stop ends both immediately. Start fetches the AudioSource.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace BranoNex
{
    public class ThunderParticle : ParticleBase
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
