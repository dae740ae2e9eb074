/*
 * Runs a two-part subtraction lesson as one long coroutine: five squirrel rounds on View1, then
 * five mouse rounds on View2. Each round lays out a row of items, animates a character taking some
 * of them away, and shows the problem with a row of number cards. UpdateView drives the rounds and
 * hands control to Update by setting b_wait. Update turns presses and releases into feedback and
 * clears b_wait on a right pick or after a crystal click, which lets UpdateView continue.
 * RightName, the difference fields and i_bout are shared between these paths and are reset between
 * rounds. After the last mouse round a crystal is spawned, and its click unlocks and saves the
 * level and loads ClassRoom.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using BranoNex;
using DragonBones;

namespace WelvoNix
{
    public class LearnSubtraction : belvavelMonoBase
    {
        public ButtonBack buttonBack;
        public ButtonSkip buttonSkip;
        public GameObject CurcrystalPrefab;

        /// <summary>
        /// Object hit on press. The release handler reuses it instead of casting again, and it is
        /// set back to null after every release.
        /// </summary>
        GameObject cur_obj = null;
        /// <summary>
        /// Handshake flag. UpdateView sets it and spins until Update or ClickCrystal clears it, and
        /// Update ignores input while it is false, so clicks during animations have no effect.
        /// </summary>
        bool b_wait = false;

        /// <summary>
        /// Round index within the current view, running 0 to 4. Both loops reset it to 0, and
        /// rounds 0 and 4 get different voices and end-of-view steps.
        /// </summary>
        int i_bout;
        /// <summary>
        /// Name of the card showing the correct difference. It is set while the cards are laid out,
        /// compared with the released object's name in Update, and emptied after each round.
        /// </summary>
        string RightName;

        /// <summary>
        /// 【0-9】
        /// </summary>
        public Sprite[] NumSprites;

        /// <summary>
        /// 选择的随机数
        /// </summary>
        int[] iChoiceNum;

        /// <summary>
        /// Static, so after the first finish dogVoice28 plays instead of dogVoice19 for the rest of
        /// the run, even when the scene is loaded again.
        /// </summary>
        private static bool b_dogvoice19 = true;

        /// <summary>
        /// 松鼠减法
        /// </summary>
        public GameObject View1;
        /// <summary>
        /// Set when squirrel round 4 finishes, which ends the first loop; b_view2 does the same for
        /// the mouse view.
        /// </summary>
        bool b_view1 = false;
        /// <summary>
        /// 凯奇
        /// </summary>
        public GameObject Squirrel;
        UnityArmatureComponent SquirrelArmature;
        /// <summary>
        /// 所有松果
        /// </summary>
        public GameObject Allpinecones;
        public GameObject SquirrelSubProblem;

        /// <summary>
        /// The minuend is 4 to 8 and the subtrahend is 2 to minuend-1, because integer Random.Range
        /// excludes its maximum. The difference is therefore 1 to 6; for example 7 - 3 leaves 4.
        /// </summary>
        int SquirrelMinuendNum;
        int SuqirrelReductionNum;
        int SquirrelPoorNum;

        public SpriteRenderer SquirrelMinuend;
        public SpriteRenderer SuqirrelReduction;
        public SpriteRenderer SquirrelPoor;
        /// <summary>
        /// Answer cards. Each one is filled from iChoiceNum, and the one holding SquirrelPoorNum
        /// becomes RightName.
        /// </summary>
        public SpriteRenderer[] SquirrelChoice;

        /// <summary>
        /// 老鼠减法
        /// </summary>
        public GameObject View2;
        bool b_view2 = false;
        /// <summary>
        /// 恰克
        /// </summary>
        public GameObject Mouse;
        UnityArmatureComponent MouseArmature;
        /// <summary>
        /// 所有奶酪
        /// </summary>
        public GameObject AllCheese;
        public GameObject MouseSubProblem;

        int MouseMinuendNum;
        int MouseReductionNum;
        int MousePoorNum;

        public SpriteRenderer MouseMinuend;
        public SpriteRenderer MouseReduction;
        public SpriteRenderer MousePoor;
        public SpriteRenderer[] MouseChoice;

        public AudioClip clickaudio;
        public AudioClip Trueaudio;
        public AudioClip rightaudio;
        public AudioClip eataudio;

        public AudioClip erroraudio1;
        public AudioClip erroraudio2;
        public AudioClip erroraudio3;
        /// <summary>
        /// Counts every release on a hit object, not just wrong picks, and a right pick resets
        /// it, so from the sixth miss in a round no error voice plays.
        /// </summary>
        int erroraudioNum;

        public ParticleSystem clickparticle;

        public AudioClip dogVoice24;
        public AudioClip dogVoice25;
        public AudioClip dogVoice26;
        public AudioClip dogVoice27;
        public AudioClip dogVoice28;
        public AudioClip dogVoice19;

        /// <summary>
        /// Animator trigger hashes shared by pinecones and cheeses: play for the blink and press
        /// effect, eat when an item is taken.
        /// </summary>
        int play = Animator.StringToHash("play");
        int eat = Animator.StringToHash("eat");
        /// Start is called before the first frame update
        void Start()
        {
            // The DragonBones armature is expected on the first child of each character.
            SquirrelArmature = Squirrel.transform.GetChild(0).GetComponent<UnityArmatureComponent>();
            MouseArmature = Mouse.transform.GetChild(0).GetComponent<UnityArmatureComponent>();

            CurIenumerator = UpdateView();
            StartCoroutine(CurIenumerator);
        }

        /// <summary>
        /// Skip handler, registered only after the first squirrel round when the level is already
        /// unlocked. It detaches both button listeners before loading ClassRoom.
        /// </summary>
        void ButtonSkipFuc()
        {
            buttonBack.RemoveListenerFun();
            buttonSkip.RemoveAllListenerFun();
            GameManager.GetInstance().IsButtonBack = false;
            ScenarioManager.GetInstance().LoadScene("ClassRoom");
        }

        void Update()
        {
            // On press, remembers the hit object and gives instant feedback: items replay their
            // play trigger, and anything else, such as a card or the crystal, grows to 1.1 until
            // release.
            if (b_wait && Input.GetMouseButtonDown(0))
            {
                cur_obj = RayCast._instance.Getfirst();
                if (cur_obj != null)
                {
                    BranoNex.MyExtension.PlayParticle(clickparticle, null);
                    AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio);

                    if (cur_obj.name == "pinecone" || cur_obj.name == "cheese")
                    {
                        cur_obj.GetComponent<Animator>().SetTrigger(play);
                    }
                    else
                    {
                        BranoNex.MyExtension.SetLocalScaleXY(cur_obj.transform, 1.1f, 1.1f);
                    }
                }
            }
            else if (b_wait && Input.GetMouseButtonUp(0))
            {
                //点击屏幕
                if (cur_obj != null)
                {
                    if (cur_obj.name == "pinecone" || cur_obj.name == "cheese")
                    {
                        cur_obj.GetComponent<Animator>().SetTrigger(play);
                    }
                    else
                    {
                        BranoNex.MyExtension.SetLocalScaleXY(cur_obj.transform, 1, 1);
                    }

                    // Incremented before the check, so the first wrong card gives 1 and plays
                    // erroraudio1, counts 2 and 3 play erroraudio2, and counts 4 and 5 play
                    // erroraudio3.
                    erroraudioNum++;
                    // A right pick clears b_wait, which ends the wait loop in UpdateView so the
                    // difference is revealed.
                    if (cur_obj.name == RightName)
                    {
                        erroraudioNum = 0;
                        b_wait = false;
                        AudioManager.GetInstance().Play(AudioManager.AudioType.sound, rightaudio);
                    }
                    else if (cur_obj.name != RightName && cur_obj.name.Contains("num"))
                    {
                        if (erroraudioNum == 1)
                        {
                            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, erroraudio1);
                        }
                        else if (erroraudioNum > 1 && erroraudioNum <= 3)
                        {
                            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, erroraudio2);
                        }
                        else if (erroraudioNum > 3 && erroraudioNum <= 5)
                        {
                            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, erroraudio3);
                        }
                    }
                    else if (cur_obj.name.Contains("CurCrystal"))
                    {
                        // The crystal releases the wait only after its own Click coroutine
                        // finishes.
                        StartCoroutine(ClickCrystal(cur_obj));
                    }
                }

                cur_obj = null;
            }
        }

        /// <summary>
        /// Lets the crystal's Click run to completion before clearing b_wait, which releases the
        /// final wait in UpdateView.
        /// </summary>
        IEnumerator ClickCrystal(GameObject crystal)
        {
            yield return crystal.GetComponent<CurCryStal>().Click();
            b_wait = false;
        }

        /// <summary>
        /// UpdateView
        /// </summary>
        IEnumerator UpdateView()
        {
            // The squirrel view comes first, and View2 stays hidden until all five squirrel rounds
            // are done.
            View1.SetActive(true);
            View2.SetActive(false);

            i_bout = 0;
            while (!b_view1)
            {
                SquirrelMinuendNum = Random.Range(4, 9);
                SuqirrelReductionNum = Random.Range(2, SquirrelMinuendNum);

                // Round 0 plays the intro voice and rounds 1 and 4 play dogVoice25; rounds 2 and 3
                // play no voice.
                if (i_bout == 0)
                {
                    AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice24);
                }
                else if (i_bout == 1 || i_bout == 4)
                {
                    AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice25);
                }

                // Runs the whole layout, take-away animation and card display before any input is
                // accepted.
                yield return SuqirrelLayPinecone();

                //等待玩家选择
                b_wait = true;
                // Checks once per frame until Update sees the right card.
                while (b_wait)
                {
                    yield return null;
                }

                //显示出差数
                SquirrelPoor.sprite = NumSprites[SquirrelPoorNum];
                // The difference slot's parent is switched on only now, so the answer appears
                // after the pick.
                SquirrelPoor.transform.parent.gameObject.SetActive(true);
                //播放正确音效
                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, Trueaudio);
                // Waits the full length of the success sound before clearing the board.
                yield return new WaitForSeconds(Trueaudio.length);
                //隐藏选择
                for (int i = 0; i < SquirrelChoice.Length; i++)
                {
                    // Cards lose their sprite and vanish one by one, 0.1 s apart.
                    SquirrelChoice[i].sprite = null;
                    SquirrelChoice[i].gameObject.SetActive(false);
                    yield return new WaitForSeconds(0.1f);
                }
                //隐藏出题
                for (int i = 0; i < SquirrelSubProblem.transform.childCount; i++)
                {
                    SquirrelSubProblem.transform.GetChild(i).gameObject.SetActive(false);
                }

                //收集所有松果
                for (int i = 0; i < Allpinecones.transform.childCount; i++)
                {
                    //播放闪烁
                    if (Allpinecones.transform.GetChild(i).GetChild(0).gameObject.activeSelf)
                    {
                        // Only items still whole (child 0 active) blink, each costing 0.2 s; taken
                        // items are hidden straight away.
                        Allpinecones.transform.GetChild(i).GetChild(0).GetComponent<Animator>().SetTrigger(play);
                        yield return new WaitForSeconds(0.2f);
                    }

                    // Every slot is hidden, including any beyond this round's count, so the next
                    // layout starts from an empty row.
                    Allpinecones.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                    Allpinecones.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                    Allpinecones.transform.GetChild(i).gameObject.SetActive(false);
                }
                yield return null;


                // Cleared so that no card matches until the next round sets a new answer.
                RightName = string.Empty;
                SquirrelPoorNum = -1;

                //解冻跳过按钮
                if (i_bout == 0 && SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])
                {
                    // After round 0, if the save already marks this level unlocked, the skip
                    // button gets its listener.
                    buttonSkip.AddListenerFun(ButtonSkipFuc);
                }

                // i_bout counts 0 to 4, and when round 4 finishes the flag ends the loop, giving
                // five rounds.
                if (i_bout < 4)
                {
                    i_bout += 1;
                }
                else if (i_bout == 4)
                {
                    b_view1 = true;
                }
            }


            // Switches to the mouse view and restarts the round count.
            View1.SetActive(false);
            View2.SetActive(true);

            i_bout = 0;
            while (!b_view2)
            {
                // The minuend is 5 to 8 and the subtrahend 1 to minuend-1, so the difference is 1
                // to 7; for example 5 - 1 leaves 4.
                MouseMinuendNum = Random.Range(5, 9);
                MouseReductionNum = Random.Range(1, MouseMinuendNum);

                if (i_bout == 0)
                {
                    AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice26);
                }
                else if (i_bout == 1 || i_bout == 4)
                {
                    AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice27);
                }

                yield return MouseLayCheese();

                //等待玩家选择
                b_wait = true;
                while (b_wait)
                {
                    yield return null;
                }

                //显示出差数
                MousePoor.sprite = NumSprites[MousePoorNum];
                MousePoor.transform.parent.gameObject.SetActive(true);

                //播放正确音效
                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, Trueaudio);
                yield return new WaitForSeconds(Trueaudio.length);

                //隐藏选择
                for (int i = 0; i < MouseChoice.Length; i++)
                {
                    MouseChoice[i].sprite = null;
                    MouseChoice[i].gameObject.SetActive(false);
                    yield return new WaitForSeconds(0.1f);
                }
                //隐藏出题
                for (int i = 0; i < MouseSubProblem.transform.childCount; i++)
                {
                    MouseSubProblem.transform.GetChild(i).gameObject.SetActive(false);
                }

                //收集所有奶酪
                if (i_bout < 4)
                {
                    // Rounds 0 to 3 clear the cheese row and reset state as in the squirrel view.
                    // Round 4 leaves the row on screen and moves to the crystal finish instead.
                    for (int i = 0; i < AllCheese.transform.childCount; i++)
                    {
                        //播放闪烁
                        if (AllCheese.transform.GetChild(i).GetChild(0).gameObject.activeSelf)
                        {
                            AllCheese.transform.GetChild(i).GetChild(0).GetComponent<Animator>().SetTrigger(play);
                            yield return new WaitForSeconds(0.2f);
                        }

                        AllCheese.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                        AllCheese.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                        AllCheese.transform.GetChild(i).gameObject.SetActive(false);
                    }
                    yield return null;

                    RightName = string.Empty;
                    MousePoorNum = -1;
                    i_bout += 1;
                }
                else if (i_bout == 4)
                {
                    // The back button listener is removed before the crystal appears.
                    buttonBack.RemoveListenerFun();

                    Instantiate(CurcrystalPrefab);
                    yield return new WaitForSeconds(1f);

                    if (b_dogvoice19)
                    {
                        b_dogvoice19 = false;
                        AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice19);
                    }
                    else
                    {
                        AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice28);
                    }

                    //等待玩家点击
                    b_wait = true;
                    // Here ClickCrystal is what clears b_wait, after the crystal's click
                    // animation.
                    while (b_wait)
                    {
                        yield return null;
                    }

                    b_view2 = true;
                    //解锁本关卡
                    if (!SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])
                    {
                        // Unlocks and saves only on the first completion; a level that is already
                        // unlocked is not saved again.
                        SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName] = true;
                        SaveManager.GetInstance().PermanentData.DetectionPermanent();
                        SaveManager.GetInstance().SavePermanentData();
                    }

                    // Ends the lesson by loading ClassRoom.
                    GameManager.GetInstance().IsButtonBack = false;
                    ScenarioManager.GetInstance().LoadScene("ClassRoom");
                }
            }
        }

        IEnumerator SuqirrelLayPinecone()
        {
            // Shifts the row right by 0.65 for each pinecone short of eight. For example, 5
            // pinecones gives -4 + 3*0.65 = -2.05, and 8 gives -4.
            BranoNex.MyExtension.SetLocalPositionX(Allpinecones.transform, 8 - SquirrelMinuendNum == 0 ? -4 : -4 + (8 - SquirrelMinuendNum) * 0.65f);

            // Shows the first SquirrelMinuendNum slots, 0.1 s apart, each with its whole pinecone
            // (child 0) active.
            for (int i = 0; i < SquirrelMinuendNum; i++)
            {
                Allpinecones.transform.GetChild(i).gameObject.SetActive(true);
                Allpinecones.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                Allpinecones.transform.GetChild(i).GetChild(0).GetComponent<Animator>().SetTrigger(play);
                yield return new WaitForSeconds(0.1f);
            }

            // The squirrel takes away the subtrahend, so the difference is left behind; the answer
            // card uses SquirrelPoorNum.
            SquirrelPoorNum = SquirrelMinuendNum - SuqirrelReductionNum;
            // Curindex gives the slots the squirrel visits, one per subtracted pinecone, in the
            // order used below.
            int[] Curindex = BranoNex.MyExtension.GetRandoms(SuqirrelReductionNum, 0, SquirrelMinuendNum);
            Debug.Log("Curindex:" + Curindex.Length);
            for (int i = 0; i < SuqirrelReductionNum; i++)
            {
                SquirrelArmature.animation.Play("run");
                yield return null;
                // Walks the squirrel to 1 unit left of the target pinecone at speed 4 and waits
                // for it to arrive.
                yield return BranoNex.MyExtension.MoveTo(Squirrel.transform,
                    new Vector3(Allpinecones.transform.GetChild(Curindex[i]).position.x - 1f, 0, 0), 4, false);

                SquirrelArmature.animation.Play("pick");
                //捡松果效果
                yield return new WaitForSeconds(0.5f);
                Allpinecones.transform.GetChild(Curindex[i]).GetChild(0).GetComponent<Animator>().SetTrigger(eat);
                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, eataudio);
                // The eat trigger fires 0.5 s into the pick clip, and this waits out the rest of
                // the clip. For example, a 1.2 s pick waits 0.5 s and then 0.7 s.
                yield return new WaitForSeconds(SquirrelArmature.animation.lastAnimationState.totalTime - 0.5f);
                // Swaps the whole pinecone (child 0) for child 1, which marks the slot as taken.
                Allpinecones.transform.GetChild(Curindex[i]).GetChild(0).gameObject.SetActive(false);
                Allpinecones.transform.GetChild(Curindex[i]).GetChild(1).gameObject.SetActive(true);
                yield return null;
            }


            SquirrelArmature.animation.Play("run");
            yield return null;
            // Runs off to x = 8, then jumps back to x = -8, ready to enter in the next round.
            yield return BranoNex.MyExtension.MoveTo(Squirrel.transform, new Vector3(8, 0, 0), 6, false);
            BranoNex.MyExtension.SetPositionXY(Squirrel.transform, -8, 0);

            SquirrelMinuend.sprite = NumSprites[SquirrelMinuendNum];
            SuqirrelReduction.sprite = NumSprites[SuqirrelReductionNum];

            // Turns on every problem child except the last; UpdateView turns on the difference
            // sprite's parent after a right pick.
            for (int i = 0; i < SquirrelSubProblem.transform.childCount - 1; i++)
            {
                SquirrelSubProblem.transform.GetChild(i).gameObject.SetActive(true);
            }
            //选择题
            iChoiceNum = BranoNex.MyExtension.GetRandoms(5, 1, 10, true, new int[] { SquirrelPoorNum });
            // Each card gets the sprite for its iChoiceNum value, and the card whose value equals
            // the difference is recorded as RightName. A right pick is only possible if that value
            // is among the choices.
            for (int i = 0; i < SquirrelChoice.Length; i++)
            {
                if (iChoiceNum[i] == SquirrelPoorNum)
                {
                    RightName = SquirrelChoice[i].name;
                }

                SquirrelChoice[i].sprite = NumSprites[iChoiceNum[i]];
                SquirrelChoice[i].gameObject.SetActive(true);
                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>
        /// Follows the same sequence as the squirrel layout for the cheese row: lay out the
        /// cheeses, let the mouse eat MouseReductionNum of them, run off, then show the problem and
        /// the cards.
        /// </summary>
        IEnumerator MouseLayCheese()
        {
            // Shifts the row right by 0.84 per missing cheese from eight; e.g. 6 cheeses gives
            // 0.37 + 2*0.84 = 2.05.
            BranoNex.MyExtension.SetLocalPositionX(AllCheese.transform, 8 - MouseMinuendNum == 0 ? 0.37f : 0.37f + (8 - MouseMinuendNum) * 0.84f);

            for (int i = 0; i < MouseMinuendNum; i++)
            {
                AllCheese.transform.GetChild(i).gameObject.SetActive(true);
                AllCheese.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                AllCheese.transform.GetChild(i).GetChild(0).GetComponent<Animator>().SetTrigger(play);
                yield return new WaitForSeconds(0.1f);
            }

            // Difference left after the mouse eats, which UpdateView reads to show the answer.
            MousePoorNum = MouseMinuendNum - MouseReductionNum;
            int[] Curindex = BranoNex.MyExtension.GetRandoms(MouseReductionNum, 0, MouseMinuendNum);
            for (int i = 0; i < MouseReductionNum; i++)
            {
                MouseArmature.animation.Play("run");
                yield return null;
                yield return BranoNex.MyExtension.MoveTo(Mouse.transform,
                    new Vector3(AllCheese.transform.GetChild(Curindex[i]).position.x - 1, -0.22f, 0), 4, false);

                // The cheese's eat trigger fires 0.5 s into the mouse's eat clip, and the next
                // wait covers the rest of that clip.
                MouseArmature.animation.Play("eat");
                //吃奶酪效果
                yield return new WaitForSeconds(0.5f);
                AllCheese.transform.GetChild(Curindex[i]).GetChild(0).GetComponent<Animator>().SetTrigger(eat);
                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, eataudio);
                yield return new WaitForSeconds(MouseArmature.animation.lastAnimationState.totalTime - 0.5f);
                AllCheese.transform.GetChild(Curindex[i]).GetChild(0).gameObject.SetActive(false);
                AllCheese.transform.GetChild(Curindex[i]).GetChild(1).gameObject.SetActive(true);
                yield return null;
            }


            MouseArmature.animation.Play("run");
            yield return null;
            yield return BranoNex.MyExtension.MoveTo(Mouse.transform, new Vector3(8, -0.22f, 0), 6, false);
            // Reset off-screen left at the -0.22 it walks at, for the next round.
            BranoNex.MyExtension.SetPositionXY(Mouse.transform, -8, -0.22f);

            MouseMinuend.sprite = NumSprites[MouseMinuendNum];
            MouseReduction.sprite = NumSprites[MouseReductionNum];

            for (int i = 0; i < MouseSubProblem.transform.childCount - 1; i++)
            {
                MouseSubProblem.transform.GetChild(i).gameObject.SetActive(true);
            }
            //选择题
            iChoiceNum = BranoNex.MyExtension.GetRandoms(4, 1, 10, true, new int[] { MousePoorNum });
            // As with the squirrel cards, the card that matches MousePoorNum becomes RightName and
            // is logged.
            for (int i = 0; i < MouseChoice.Length; i++)
            {
                if (iChoiceNum[i] == MousePoorNum)
                {
                    RightName = MouseChoice[i].name;
                    Debug.Log(RightName);
                }

                MouseChoice[i].sprite = NumSprites[iChoiceNum[i]];
                MouseChoice[i].gameObject.SetActive(true);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
