/*
 * Runs a two-stage addition lesson. In the first stage a chicken lays eggs into two nests; in the
 * second a rabbit plants two rows of radishes. Each round builds an "a + b" problem and a row of
 * number choices. UpdateView is the single driving coroutine: it plays each round's animation,
 * then sets b_wait and spins until Update clears it when the choice whose name matches StrRight is
 * released. Each stage runs five rounds, counted by i_bout. After the last radish round a crystal
 * is spawned; clicking it ends the wait, the scene is marked in saved data and the subtraction
 * scene is loaded.
 */
using System.Collections;
using UnityEngine;
using BranoNex;
using DragonBones;
using System;
using UnityEngine.Events;

namespace WelvoNix
{
    public class LearnAddition : belvavelMonoBase
    {
        public ButtonBack buttonBack;
        public ButtonSkip buttonSkip;
        public GameObject CurcrystalPrefab;
        GameObject cur_obj;
        /// <summary>
        /// Handshake flag between UpdateView and Update. UpdateView sets it and polls it each
        /// frame. Update only reacts to clicks while it is true and clears it on a correct pick.
        /// ClickCrystal clears it after the crystal's click finishes.
        /// </summary>
        bool b_wait = false;
        /// <summary>
        /// Round index within the current stage, reset to 0 at each stage start. Rounds 0 to 3
        /// advance it and round 4 ends the stage, giving five rounds per stage.
        /// </summary>
        int i_bout;
        //第一关
        public GameObject View1;
        bool b_view1 = false;
        public GameObject chicken;
        UnityArmatureComponent chickenArmature;
        public GameObject lNestEggs;
        public GameObject rNestEggs;
        int lNestEggNums;
        int rNestEggNums;
        int NumAnswerEggs;
        public GameObject EggadditionProblem;
        public SpriteRenderer NumL;
        public SpriteRenderer NumR;
        public SpriteRenderer NumAnswer;
        public SpriteRenderer[] ChoiceNum;
        /// <summary>
        /// Candidate answers, shared by both stages. Entry i is shown on choice renderer i, so it
        /// must hold at least as many values as the choice array it fills.
        /// </summary>
        int[] iChoiceNums;
        /// <summary>
        /// Name of the choice renderer that holds the correct sum; Update compares the released
        /// object's name against it.
        /// </summary>
        string StrRight = string.Empty;
        public Sprite[] NumSprites;
        //第二关
        public GameObject View2;
        bool b_view2 = false;
        public GameObject Rabbit;
        UnityArmatureComponent RabbitArmature;
        public GameObject RadishsL;
        public GameObject RadishsR;
        public Sprite[] radishSprites;
        int i_radishSprite;
        int lRadishNums;
        int rRadishNums;
        int NumAnswerRadish;
        public GameObject RabbitadditionProblem;
        public SpriteRenderer RadishNumL;
        public SpriteRenderer RadishNumR;
        public SpriteRenderer RadishNumAnswer;
        public SpriteRenderer[] RadishChoiceNum;

        public AudioClip clickaudio;
        public AudioClip Trueaudio;
        public AudioClip rightaudio;
        
        public AudioClip erroraudio1;
        public AudioClip erroraudio2;
        public AudioClip erroraudio3;
        /// <summary>
        /// Counts mouse releases on any hit object since the last correct answer. It is reset to 0
        /// on a right pick and selects the escalating wrong-answer sound.
        /// </summary>
        int erroraudioNum;
        public ParticleSystem clickparticle;

        public AudioClip dogVoice21;
        public AudioClip dogVoice22;
        public AudioClip dogVoice23;
        /// <summary>
        /// Static, so it is shared by every instance and is not reset when a new instance starts.
        /// After the first completion, dogVoice20 plays instead of dogVoice19.
        /// </summary>
        static bool b_dogvoice19 = true;
        public AudioClip dogVoice19;
        public AudioClip dogVoice20;
        public AudioSource chickeSound1;
        public AudioClip chickeSound2;

        public AudioClip radishSound;

        private void Start()
        {
            // Both armatures sit on the first child of their character objects. They must be
            // fetched before UpdateView starts, because its animation coroutines use them.
            chickenArmature = chicken.transform.GetChild(0).GetComponent<UnityArmatureComponent>();
            RabbitArmature = Rabbit.transform.GetChild(0).GetComponent<UnityArmatureComponent>();

            CurIenumerator = UpdateView();
            StartCoroutine(CurIenumerator);
        }
        /// <summary>
        /// Skip handler, registered only after the first egg round when the scene is already marked
        /// in LevelLock. It detaches both button listeners and loads the same next scene as
        /// finishing, without touching saved data.
        /// </summary>
        void ButtonSkipFuc()
        {
            buttonBack.RemoveListenerFun();
            buttonSkip.RemoveAllListenerFun();
            GameManager.GetInstance().IsButtonBack = false;
            ScenarioManager.GetInstance().LoadScene(typeof(LearnSubtraction).Name);
        }
        void Update()
        {
            // On press, the first raycast hit is scaled to 1.1 and gets a particle and click
            // sound. It is held in cur_obj until release, so the outcome depends on what was under
            // the pointer at press time.
            if (b_wait && Input.GetMouseButtonDown(0))
            {
                cur_obj = RayCast._instance.Getfirst();
                if (cur_obj != null)
                {
                    cur_obj.transform.SetLocalScaleXY(1.1f, 1.1f);
                    if (cur_obj != null)
                    {
                        clickparticle.PlayParticle();
                        AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
                    }
                }
            }
            else if (b_wait && Input.GetMouseButtonUp(0))
            {

                if (cur_obj != null)
                {
                    cur_obj.transform.SetLocalScaleXY(1, 1);
                    // Incremented for every hit object before the checks, so a correct pick is
                    // counted too but is then reset to 0.
                    erroraudioNum++;
                    if (cur_obj.name == StrRight)
                    {
                        erroraudioNum = 0;
                        b_wait = false;
                        AudioManager.GetInstance().Play(AudioManager.AudioType.sound, rightaudio, 1);
                    }
                    else if (cur_obj.name != StrRight && cur_obj.name.Contains("num"))
                    {
                        // Only objects whose name contains "num" get an error sound. The first
                        // wrong release plays erroraudio1, the second and third play erroraudio2,
                        // the fourth and fifth play erroraudio3, and from the sixth on no error
                        // sound plays.
                        if (erroraudioNum == 1)
                        {
                            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, erroraudio1, 1);
                        }
                        else if (erroraudioNum > 1 && erroraudioNum <= 3)
                        {
                            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, erroraudio2, 1);
                        }
                        else if (erroraudioNum > 3 && erroraudioNum <= 5)
                        {
                            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, erroraudio3, 1);
                        }
                    }
                    else if (cur_obj.name.Contains("CurCrystal"))
                    {
                        // For a crystal, b_wait stays true until the crystal's own Click coroutine
                        // completes inside ClickCrystal.
                        StartCoroutine(ClickCrystal(cur_obj));
                    }
                }
                // Cleared so that a release without a fresh press cannot act on the previous
                // object.
                cur_obj = null;
            }
        }
        //点击水晶领取奖励
        IEnumerator ClickCrystal(GameObject crystal)
        {
            // Waits for the crystal's Click coroutine to finish before releasing UpdateView's
            // final wait.
            yield return crystal.GetComponent<CurCryStal>().Click();
            b_wait = false;
        }
        IEnumerator UpdateView()
        {
            View1.SetActive(true);
            View2.SetActive(false);
            i_bout = 0;
            while (!b_view1)
            {
                // Range with int bounds excludes the max, so the left count is 1 to 5. When the
                // left is 5 the right is capped at 4, so the sum is at most 9 (for example 5+4 or
                // 4+5) and NumSprites is indexed no higher than 9.
                lNestEggNums = UnityEngine.Random.Range(1, 6);
                if (lNestEggNums == 5)
                {
                    rNestEggNums = UnityEngine.Random.Range(1, 5);
                }
                else
                {
                    rNestEggNums = UnityEngine.Random.Range(1, 6);
                }
                if (i_bout == 0)
                {
                    // The instruction voice plays only on the first round of the stage.
                    AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice21, 1);
                }
                yield return ChickenLayEgg();
                // Hands control to Update; this loop exits once the correct choice is released.
                b_wait = true;
                while (b_wait)
                {
                    yield return null;
                }
                // The sum is shown only after the correct pick, by activating the answer
                // renderer's parent.
                NumAnswer.sprite = NumSprites[NumAnswerEggs];
                NumAnswer.transform.parent.gameObject.SetActive(true);
                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, Trueaudio, 1);
                yield return new WaitForSeconds(Trueaudio.length);
                // Choices are cleared and hidden one by one, 0.1 seconds apart.
                for (int i = 0; i < ChoiceNum.Length; i++)
                {
                    ChoiceNum[i].sprite = null;
                    ChoiceNum[i].gameObject.SetActive(false);
                    yield return new WaitForSeconds(0.1f);
                }
                for (int i = 0; i < EggadditionProblem.transform.childCount; i++)
                {
                    EggadditionProblem.transform.GetChild(i).gameObject.SetActive(false);
                }
                for (int i = 0; i < lNestEggs.transform.childCount; i++)
                {
                    // The right nest's egg fades in the background while the left one's is
                    // awaited, so the loop relies on both nests having the same child count.
                    StartCoroutine(rNestEggs.transform.GetChild(i).GetComponent<SpriteRenderer>().SetColorAlphaTo(0, 0.4f));
                    yield return lNestEggs.transform.GetChild(i).GetComponent<SpriteRenderer>().SetColorAlphaTo(0, 0.4f);
                    lNestEggs.transform.GetChild(i).gameObject.SetActive(false);
                    rNestEggs.transform.GetChild(i).gameObject.SetActive(false);
                    yield return new WaitForSeconds(0.1f);
                }
                // Reset so the previous round's winning name cannot match before ChickenLayEgg
                // sets a new one.
                StrRight = string.Empty;
                NumAnswerEggs = 0;
                if (i_bout < 4)
                {
                    i_bout += 1;
                }
                else if (i_bout == 4)
                {
                    b_view1 = true;
                }
                // i_bout was raised above, so 1 here means the first round has just ended.
                if (i_bout == 1 && SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])
                {
                    buttonSkip.AddListenerFun(ButtonSkipFuc);
                }
            }
            View1.SetActive(false);
            View2.SetActive(true);
            i_bout = 0;
            while (!b_view2)
            {
                // Left row is 1 to 5 and right row 1 to 4, so the sum ranges from 2 to 9.
                lRadishNums = UnityEngine.Random.Range(1, 6);
                rRadishNums = UnityEngine.Random.Range(1, 5);
                if (i_bout == 0)
                {
                    AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice22, 1);
                }
                yield return RabbitLayradishs();
                b_wait = true;
                while (b_wait)
                {
                    yield return null;
                }
                RadishNumAnswer.sprite = NumSprites[NumAnswerRadish];
                RadishNumAnswer.transform.parent.gameObject.SetActive(true);
                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, Trueaudio, 1);
                yield return new WaitForSeconds(Trueaudio.length);
                for (int i = 0; i < RadishChoiceNum.Length; i++)
                {
                    RadishChoiceNum[i].sprite = null;
                    RadishChoiceNum[i].gameObject.SetActive(false);
                    yield return new WaitForSeconds(0.1f);
                }
                for (int i = 0; i < RabbitadditionProblem.transform.childCount; i++)
                {
                    RabbitadditionProblem.transform.GetChild(i).gameObject.SetActive(false);
                }
                // Rounds 0 to 3 fade the left row and then the right row one radish at a time and
                // reset the round state. Round 4 leaves the radishes in place and goes to the
                // reward.
                if (i_bout < 4)
                {
                    for (int i = 0; i < RadishsL.transform.childCount; i++)
                    {
                        yield return RadishsL.transform.GetChild(i).GetComponent<SpriteRenderer>().SetColorAlphaTo(0, 0.4f);
                        RadishsL.transform.GetChild(i).gameObject.SetActive(false);
                    }
                    for (int i = 0; i < RadishsR.transform.childCount; i++)
                    {
                        yield return RadishsR.transform.GetChild(i).GetComponent<SpriteRenderer>().SetColorAlphaTo(0, 0.4f);
                        RadishsR.transform.GetChild(i).gameObject.SetActive(false);
                    }
                    StrRight = string.Empty;
                    NumAnswerRadish = 0;
                    i_bout += 1;
                }
                else if (i_bout == 4)
                {
                    buttonBack.RemoveListenerFun();
                    AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice23, 1);
                    yield return new WaitForSeconds(dogVoice23.length);
                    // Spawns the reward crystal. A click on an object whose name contains
                    // "CurCrystal" is what clears the b_wait set below.
                    Instantiate(CurcrystalPrefab);
                    yield return new WaitForSeconds(1);
                    // The first-completion voice plays once per run; every later completion plays
                    // dogVoice20.
                    if (b_dogvoice19)
                    {
                        b_dogvoice19 = false;
                        AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice19, 1);
                    }
                    else
                    {

                        AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice20, 1);
                    }
                    b_wait = true;
                    while (b_wait)
                    {
                        yield return null;
                    }
                    // The scene is marked in LevelLock and saved only on first completion. This
                    // same flag enables the skip button on later visits.
                    if (!SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])
                    {
                        SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName] = true;
                        SaveManager.GetInstance().PermanentData.DetectionPermanent();
                        SaveManager.GetInstance().SavePermanentData();
                    }
                    //跳转下一关
                    b_view2 = true;
                    // The reward path ends by loading the same scene as the skip button.
                    GameManager.GetInstance().IsButtonBack = false;
                    ScenarioManager.GetInstance().LoadScene(typeof(LearnSubtraction).Name);
                }
            }
        }
        /// <summary>
        /// Plants lRadishNums radishes on the left and rRadishNums on the right, then hops the
        /// rabbit off screen, fills in the problem and deals the choice numbers.
        /// </summary>
        IEnumerator RabbitLayradishs()
        {
            int index = 0;
            i_radishSprite = UnityEngine.Random.Range(0, radishSprites.Length);
            while (index < lRadishNums)
            {
                RabbitArmature.animation.Play("jump");
                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, radishSound, 1);
                yield return null;
                // The rabbit lands one unit left of each slot. Slots are taken in child order, so
                // RadishsL needs at least five children and RadishsR at least four.
                yield return Rabbit.transform._ParabolicTo(new Vector3(RadishsL.transform.GetChild(index).position.x - 1, 0, 0), 0.3f, -10);
                RabbitArmature.animation.Play("seeding");
                yield return null;
                yield return new WaitForSeconds(0.5f);
                RadishsL.transform.GetChild(index).GetComponent<SpriteRenderer>().sprite = radishSprites[i_radishSprite];
                // Alpha is restored to 1 because the previous round's fade left it at 0.
                RadishsL.transform.GetChild(index).GetComponent<SpriteRenderer>().SetColorAlpha(1);
                RadishsL.transform.GetChild(index).gameObject.SetActive(true);
                index++;
                yield return null;
            }
            index = 0;
            // Swaps sprites 0 and 1 so that the two rows differ: index 0 gives the left row sprite
            // 0 and the right row sprite 1. Any index above 1 is used unchanged on both rows.
            if (i_radishSprite == 0)
            {
                i_radishSprite = 1;
            }
            else if (i_radishSprite == 1)
            {
                i_radishSprite = 0;
            }
            while (index < rRadishNums)
            {
                RabbitArmature.animation.Play("jump");
                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, radishSound, 1);
                yield return null;
                yield return Rabbit.transform._ParabolicTo(new Vector3(RadishsR.transform.GetChild(index).position.x - 1, 0, 0), 0.3f, -10);
                RabbitArmature.animation.Play("seeding");
                yield return null;
                yield return new WaitForSeconds(0.5f);
                RadishsR.transform.GetChild(index).GetComponent<SpriteRenderer>().sprite = radishSprites[i_radishSprite];
                RadishsR.transform.GetChild(index).GetComponent<SpriteRenderer>().SetColorAlpha(1);
                RadishsR.transform.GetChild(index).gameObject.SetActive(true);
                index++;
                yield return null;
            }
            // Hops +2 until x reaches 8, then teleports to -8 for the next round. For example,
            // from x=3 it lands at 5, 7 and 9.
            while (Rabbit.transform.position.x < 8)
            {
                RabbitArmature.animation.Play("jump");
                yield return null;
                yield return Rabbit.transform._ParabolicTo(new Vector3(Rabbit.transform.position.x + 2, 0, 0), 0.3f, -20);
                yield return null;
            }
            Rabbit.transform.SetPositionXY(-8, 0);
            RadishNumL.sprite = NumSprites[lRadishNums];
            RadishNumR.sprite = NumSprites[rRadishNums];
            // Every problem child except the last is shown here; the answer's parent is activated
            // in UpdateView after the correct pick.
            for (int i = 0; i < RabbitadditionProblem.transform.childCount - 1; i++)
            {
                RabbitadditionProblem.transform.GetChild(i).gameObject.SetActive(true);
            }
            NumAnswerRadish = lRadishNums + rRadishNums;
            // Requests four candidates. The loop records the name of the renderer whose value
            // equals the sum; if several match, the last one wins.
            iChoiceNums = MyExtension.GetRandoms(4, 1, 10, true, NumAnswerRadish);
            for (int i = 0; i < RadishChoiceNum.Length; i++)
            {
                if (iChoiceNums[i] == NumAnswerRadish)
                {
                    StrRight = RadishChoiceNum[i].name;
                }
                RadishChoiceNum[i].sprite = NumSprites[iChoiceNums[i]];
                RadishChoiceNum[i].gameObject.SetActive(true);
                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>
        /// Scripted chicken run: it walks in, hops to the left nest and lays, then hops across
        /// while the problem's pieces appear in child order 0 to 3. It lays into the right nest,
        /// leaves, and deals five choices.
        /// </summary>
        IEnumerator ChickenLayEgg()
        {
            chickenArmature.animation.Play("walk");
            yield return null;
            yield return chicken.transform.MoveTo(new Vector3(-6, -0.35f, 0), 2);
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, chickeSound2, 1);
            chickenArmature.animation.Play("jump");
            yield return null;
            // The arc duration is read from the current animation state's totalTime, so the hop
            // lasts as long as the jump animation.
            yield return chicken.transform._ParabolicTo(new Vector3(-3, -0.35f, 0), chickenArmature.animation.lastAnimationState.totalTime, -10);
            chickenArmature.animation.Play("lay_egg");
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < lNestEggNums; i++)
            {
                // Egg alpha is reset after the previous fade. With up to five eggs per side, each
                // nest needs at least five children.
                lNestEggs.transform.GetChild(i).GetComponent<SpriteRenderer>().SetColorAlpha(1);
                lNestEggs.transform.GetChild(i).gameObject.SetActive(true);
            }
            yield return new WaitForSeconds(0.5f);
            NumL.sprite = NumSprites[lNestEggNums];
            EggadditionProblem.transform.GetChild(0).gameObject.SetActive(true);
            // chickeSound1 is enabled only across the two middle hops and is disabled once the
            // chicken reaches x=5.
            chickeSound1.enabled = true;
            chickenArmature.animation.Play("jump");
            yield return null;
            yield return chicken.transform._ParabolicTo(new Vector3(-0.40f, -0.35f, 0), chickenArmature.animation.lastAnimationState.totalTime, -10);
            yield return null;
            EggadditionProblem.transform.GetChild(1).gameObject.SetActive(true);
            chickenArmature.animation.Play("jump");
            yield return null;
            yield return chicken.transform._ParabolicTo(new Vector3(2.48f, -0.35f, 0), chickenArmature.animation.lastAnimationState.totalTime, -10);
            chickenArmature.animation.Play("lay_egg");
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < rNestEggNums; i++)
            {
                rNestEggs.transform.GetChild(i).GetComponent<SpriteRenderer>().SetColorAlpha(1);
                rNestEggs.transform.GetChild(i).gameObject.SetActive(true);
            }
            yield return new WaitForSeconds(0.5f);
            NumR.sprite = NumSprites[rNestEggNums];
            EggadditionProblem.transform.GetChild(2).gameObject.SetActive(true);
            chickenArmature.animation.Play("jump");
            yield return null;
            yield return chicken.transform._ParabolicTo(new Vector3(5, -0.35f, 0), chickenArmature.animation.lastAnimationState.totalTime, -10);
            chickeSound1.enabled = false;
            EggadditionProblem.transform.GetChild(3).gameObject.SetActive(true);
            chickenArmature.animation.Play("walk");
            yield return null;
            yield return chicken.transform.MoveTo(new Vector3(7.5f, -0.35f, 0), 2);
            // Moved back off screen to the left, so the next round's walk-in starts from x=-10.
            chicken.transform.SetPositionXY(-10, -0.35f);
            NumAnswerEggs = lNestEggNums + rNestEggNums;
            // Requests five candidates. The chosen renderer's name becomes StrRight; if several
            // values equal the sum, the last one wins.
            iChoiceNums = MyExtension.GetRandoms(5, 1, 10, true, NumAnswerEggs);
            for (int i = 0; i < ChoiceNum.Length; i++)
            {
                if (iChoiceNums[i] == NumAnswerEggs)
                {
                    StrRight = ChoiceNum[i].name;
                }
                ChoiceNum[i].sprite = NumSprites[iChoiceNums[i]];
                ChoiceNum[i].gameObject.SetActive(true);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
