/*
 * Drives the extension panel's Animator and forwards commands to its fly dog. Start waits until
 * AdManager reports its config ready, then sets the Enable flag only if ads are open and
 * cfg1_info.sh is positive. Show and hide both play the close sound and toggle the Show bool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Extend : MonoBehaviour
{
    public Animator animator;
    public Extend_FlyDog dog;
    public AudioClip audioBtnClose;

    /// <summary>
    /// Parameter hashes are computed once so SetBool avoids string lookups on each call.
    /// </summary>
    int showHash = Animator.StringToHash("Show");
    int enableHash = Animator.StringToHash("Enable");

    IEnumerator Start()
    {
        AdManager adManager = AdManager.Instance;
        while (!adManager.isConfigReady)
        {
            yield return null;
        }

        if (adManager.isAdOpened&& adManager.cfg1_info.sh > 0)
        {
            animator.SetBool(enableHash, true);
        }
    }

    public void HideExtend()
    {
        AudioPlayer.GetInstance().PlayAudio(this, audioBtnClose);
        animator.SetBool(showHash, false);
    }

    public void ShowExtend()
    {
        AudioPlayer.GetInstance().PlayAudio(this, audioBtnClose);
        animator.SetBool(showHash, true);
    }

    public void SetDogInteractable()
    {
        dog.setInteractable = true;
    }

    public void DogTalk(AudioClip audioTalk)
    {
        dog.Talk(audioTalk);
    }

    public void DogStand()
    {
        dog.Stand();
    }

    public void DogRun()
    {
        dog.Run();
    }
}
