/*
 * Animates a DragonBones character that idles, talks and opens the extension panel when clicked.
 * Every 3 seconds RandomIdle picks run or stand, but only while interactable and not talking. Talk
 * plays a clip through AudioPlayer and shows the talk animation for the clip's length, then
 * returns to standing. Meanwhile isTalking blocks idle changes and new click-talks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Extend_FlyDog : MonoBehaviour
{
    #region
    const string standAnimation = "stand";
    const string runAnimation = "run";
    const string talkAnimation = "stand_talk";
    #endregion

    public DragonBones.UnityArmatureComponent dragonbone;
    public Extend extend;
    public AudioClip[] audioTalks;

    /// <summary>
    /// Interaction stays off until something sets this, such as Extend.SetDogInteractable.
    /// </summary>
    public bool setInteractable
    {
        get
        {
            return isInteractable;
        }
        set
        {
            isInteractable = value;
        }
    }
    bool isTalking;
    bool isInteractable;
    string[] animations;

    void Start()
    {
        animations = new string[] { runAnimation, standAnimation };
        // RandomIdle is called by name, so renaming that method silently stops the idle cycle.
        InvokeRepeating("RandomIdle", 3f, 3f);
    }

    public void Stand()
    {
        dragonbone.animation.Play(standAnimation);
    }

    public void Run()
    {
        dragonbone.animation.Play(runAnimation);
    }

    public void Talk(AudioClip audioTalk)
    {
        StartCoroutine(_Talk(audioTalk));
    }

    IEnumerator _Talk(AudioClip audioTalk)
    {
        isTalking = true;
        AudioPlayer.GetInstance().PlayAudio(this, audioTalk);
        dragonbone.animation.Play(talkAnimation);
        yield return new WaitForSeconds(audioTalk.length);
        dragonbone.animation.Play(standAnimation);
        isTalking = false;
    }

    void OnMouseDown()
    {
        if (!isInteractable)
        {
            return;
        }
        if (!isTalking)
        {
            // Int Random.Range excludes the upper bound, so indices 0 to Length-1 can be picked.
            Talk(audioTalks[Random.Range(0, audioTalks.Length)]);
        }
        // The panel opens on every interactable click, even while the dog is already talking.
        extend.ShowExtend();
    }

    void RandomIdle()
    {
        if (!isTalking && isInteractable)
        {
            dragonbone.animation.Play(animations[Random.Range(0, animations.Length)]);
        }
    }
}
