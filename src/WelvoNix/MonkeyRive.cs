/*
 * Runs a ten-round vine-swinging game. Each round fills the current screen's leaf slots with
 * random initial prefabs, speaks one of them and waits for the player to tap the matching leaf. A
 * right leaf swings the monkey onto the second rattan, and rightward swipes then drive the later
 * swings: MonkeyJump2, then MonkeyJump3 into the next round. A wrong leaf drops the monkey back to
 * the round's standpoint and the round repeats. Run, Update and the jump coroutines coordinate
 * through b_wait, b_Choice and the two jump flags. After the last round a crystal tap saves the
 * unlock and loads ClassRoom.
 */
using DragonBones;
using BranoNex;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace WelvoNix
{
    public class MonkeyRive : MonoBehaviour
    {
        public ButtonBack buttonBack;
        public ButtonSkip buttonSkip;
        public ButtonVoice buttonVoice;

        public GameObject CurcrystalPrefab;
        private GameObject cur_obj;
        private bool b_wait = false;
        private int ibout = 0;
        /// <summary>
        /// Equals ibout only when the monkey is not already hanging on this round's first rattan:
        /// at the start, and after a fall. In that case Run makes the monkey jump onto it. After a
        /// successful round, ibout moves ahead of it, because MonkeyJump3 already swings the monkey
        /// onto the next round's first rattan.
        /// </summary>
        private int lastIbout = 0;
        public GameObject[] bg;
        public Monkey2 monkey;
        public GameObject m_camera;
        public CameraMove cameraMove;
        /// <summary>
        /// Swipe stage gates. Only one of the two is true while a swipe is awaited, and both are
        /// false while MonkeyJump2 runs, so swipes made mid-swing are ignored.
        /// </summary>
        private bool b_MokeyJump2 = true;
        private bool b_MokeyJump3 = false;
        /// <summary>
        /// True after a right leaf. It enables swipe tracking in Update and makes Run take the
        /// success path. It is reset once the round's swipes are done.
        /// </summary>
        private bool b_Choice = false;


        /// <summary>
        /// Trigger hashes for the first rattan set, computed once. st1x, st2x and st3x drive the
        /// first, second and third rattan animators of each round.
        /// </summary>
        private int i_st11 = Animator.StringToHash("st11");
        private int i_st12 = Animator.StringToHash("st12");
        private int i_st13 = Animator.StringToHash("st13");
        private int i_st14 = Animator.StringToHash("st14");

        private int i_st21 = Animator.StringToHash("st21");
        private int i_st22 = Animator.StringToHash("st22");
        private int i_st23 = Animator.StringToHash("st23");
        private int i_st24 = Animator.StringToHash("st24");

        private int i_st31 = Animator.StringToHash("st31");
        private int i_st32 = Animator.StringToHash("st32");
        private int i_st33 = Animator.StringToHash("st33");
        private int i_st34 = Animator.StringToHash("st34");

        /// <summary>
        /// Triggers on the leaf slot animators, used to bring leaves in and out.
        /// </summary>
        private int i_show = Animator.StringToHash("show");
        private int i_exit = Animator.StringToHash("exit");

        /// <summary>
        /// Same sliding window as a list of background objects. Run calls it after incrementing
        /// ibout. At ibout 4 it hides bg[2] and shows bg[5]. bg needs entries up to index 9.
        /// </summary>
        void BackGroundLoop()
        {
            switch (ibout)
            {
                case 0:
                case 1:
                    bg[ibout + 1].SetActive(true);
                    break;
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                    bg[ibout - 2].SetActive(false);
                    bg[ibout + 1].SetActive(true);
                    break;
                case 9:
                    bg[ibout - 2].SetActive(false);
                    break;
            }
        }


        public GameObject[] initialprefabs;
        public GameObject leafPrefab;

        public Transform[] Standpoints;
        public Transform StandpointEnd;

        public Transform[] Handpoints1;
        public Animator[] rattanAnimators1;

        public Transform[] Handpoints2;
        public Animator[] rattanAnimators2;

        public Transform[] LeafPoss;

        public Transform[] Handpoints3;
        public Animator[] rattanAnimators3;

        /// <summary>
        /// Index and name of the target leaf among LeafPoss[ibout]'s slots. ButtonVoiceFunc reads
        /// the slot at ileaf while the leaves exist.
        /// </summary>
        private int ileaf = -1;
        private string sleaf;
        public AudioClip clickaudio;
        public AudioClip rightaudio;
        public AudioClip erroraudio1;
        public AudioClip erroraudio2;
        public ParticleSystem Clickparticle;
        public ParticleSystem rightparticle;
        public ParticleSystem errorparticle;
        public GameObject operation_tip;
        /// <summary>
        /// Screen-space press and release positions for swipe detection. Both are reset after every
        /// release.
        /// </summary>
        private Vector3 touchBegin = Vector3.zero;
        private Vector3 touchEnd = Vector3.zero;

        /// <summary>
        /// Counts leaf taps since the last right one. The first miss plays erroraudio1, the second
        /// and third play erroraudio2, and later misses play only the error particle.
        /// </summary>
        private int erroraudioNum = 0;
        public AudioClip dogVoice30;
        public AudioClip dogVoice32;
        public AudioClip dogVoice19;
        public AudioClip dogVoice20;

        /// <summary>
        /// Static, so across scene loads only the first completion plays dogVoice19, and each later
        /// completion plays dogVoice20.
        /// </summary>
        private static bool b_dogvoice19 = true;

        /// <summary>
        /// Main loop. Each pass is one attempt at round ibout: build the leaves, wait for a tap,
        /// remove the leaves, then either run the swipe stages and advance, or drop the monkey and
        /// repeat the same round.
        /// </summary>
        IEnumerator Run()
        {
           // Plays both intro voices through AudioManager's coroutine overload; Run waits only
           // dogVoice32's length before building the first round.
           StartCoroutine( AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice30, dogVoice32));
            yield return new WaitForSeconds(dogVoice32.length);
            while (true)
            {
                // One random initial prefab index per leaf slot of the current round.
                int[] _index = MyExtension.GetRandoms(LeafPoss[ibout].childCount, 0, initialprefabs.Length);
                for (int i = 0; i < LeafPoss[ibout].childCount; i++)
                {
                    GameObject _leafTmp = Instantiate(leafPrefab);
                    _leafTmp.GetComponent<leaf>().CreatInitial(initialprefabs[_index[i]]);


                    // Each leaf becomes the slot's first child at its origin and at unit scale.
                    // Later code reaches it as GetChild(0) of the slot.
                    _leafTmp.transform.SetParent(LeafPoss[ibout].GetChild(i));
                    _leafTmp.transform.SetLocalPositionXY(0, 0);
                    _leafTmp.transform.SetLocalScaleXY(1, 1);

                    // Slots left of their parent's origin get mirrored sprites.
                    if (LeafPoss[ibout].GetChild(i).localPosition.x < 0)
                    {
                        _leafTmp.GetComponent<SpriteRenderer>().flipX = true;
                    }
                    else
                    {
                        _leafTmp.GetComponent<SpriteRenderer>().flipX = false;
                    }
                    // The first use of a slot enables its Animator; a slot that already ran gets
                    // the show trigger instead.
                    if (!LeafPoss[ibout].GetChild(i).GetComponent<Animator>().enabled)
                    {
                        LeafPoss[ibout].GetChild(i).GetComponent<Animator>().enabled = true;

                    }
                    else
                    {
                        LeafPoss[ibout].GetChild(i).GetComponent<Animator>().SetTrigger(i_show);
                    }
                }
                // Lets the leaves finish appearing before the target is spoken.
                yield return new WaitForSeconds(2);

                // Starts the jump onto the first rattan only when the monkey is not already
                // hanging there (see lastIbout). It runs alongside the prompt.
                if (lastIbout == ibout)
                {
                    StartCoroutine(monkey.Jump(Handpoints1[ibout], rattanAnimators1[ibout], i_st12, i_st11));
                }



                // The target is drawn after every slot has its leaf, so GetChild(0) is present.
                ileaf = Random.Range(0, LeafPoss[ibout].childCount);
                sleaf = LeafPoss[ibout].GetChild(ileaf).GetChild(0).GetComponent<leaf>().Curname;
                Debug.Log("sleaf:" + sleaf);
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, LeafPoss[ibout].GetChild(ileaf).GetChild(0).GetComponent<leaf>().CurVoice);
                // Added on each pass and removed after the tap, before the leaves are destroyed,
                // so the button never replays a leaf that no longer exists.
                buttonVoice.AddListenerFun(ButtonVoiceFunc);
                b_wait = true;
                while (b_wait)
                {
                    yield return null;
                }

                buttonVoice.RemoveAllListenerFun();
                // Leaves leave one after another: each slot gets exit, then 0.2 s later its leaf
                // is destroyed. Six slots take about 1.2 s.
                for (int i = 0; i < LeafPoss[ibout].childCount; i++)
                {

                    LeafPoss[ibout].GetChild(i).GetComponent<Animator>().SetTrigger(i_exit);
                    yield return new WaitForSeconds(0.2f);
                    Destroy(LeafPoss[ibout].GetChild(i).GetChild(0).gameObject);
                }

                // The first rattan plays st13 whatever the answer. The branches below then reset
                // it with st14, st12, st11.
                rattanAnimators1[ibout].SetTrigger(i_st13);
                yield return null;
                yield return new WaitForSeconds(1);
                // b_Choice was set by Update from the leaf tap just judged.
                if (b_Choice)
                {
                    // The monkey swings to the second rattan and the operation tip is handed over,
                    // while the first rattan plays its reset sequence.
                    StartCoroutine(monkey.Swing_after(Handpoints2[ibout], rattanAnimators2[ibout], operation_tip, i_st22, i_st21));
                    StartCoroutine(RattanAnimatorPlay(rattanAnimators1[ibout], i_st14, i_st12, i_st11));
                    yield return new WaitForSeconds(1);
                    // Clears the camera's look-at point before the swipe stage; the success path
                    // below sets it to the next background.
                    cameraMove.SetLookAtPoint(null);
                    // Cleared by MonkeyJump3 for rounds 0 to 8, or by MonkeyJump2 in round 9. Both
                    // run in response to the swipes detected in Update.
                    b_wait = true;
                    while (b_wait)
                    {
                        yield return null;
                    }
                    operation_tip.SetActive(false);
                    b_Choice = false;
                    if (ibout < 9)
                    {
                        // The camera target is set to the next background before ibout advances,
                        // so it reads the same index the new round will use.
                        cameraMove.SetLookAtPoint(bg[ibout + 1].transform);
                        if (ibout == 0 && SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])
                        {
                            buttonSkip.AddListenerFun(ButtonSkipFuc);
                        }
                        ibout++;
                        BackGroundLoop();
                    }
                    else if (ibout == 9)
                    {

                        // Round 9 has no MonkeyJump3, so the monkey is sent to StandpointEnd after
                        // a 3 s pause.
                        yield return new WaitForSeconds(3);
                        StartCoroutine(monkey.Arrive(StandpointEnd));
                        buttonBack.RemoveListenerFun();
                        // Spawns the crystal at the camera's x and y, with z = -2, after the back
                        // button has been disabled.
                        Instantiate(CurcrystalPrefab).transform.position = new Vector3(m_camera.transform.position.x, m_camera.transform.position.y, -2);

                        yield return new WaitForSeconds(1f);
                        if (b_dogvoice19)
                        {
                            b_dogvoice19 = false;
                            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice19);
                        }
                        else
                        {
                            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice20);
                        }

                        // Released by ClickCrystal after the crystal's Click coroutine.
                        b_wait = true;
                        while (b_wait)
                        {
                            yield return null;
                        }
                        // The unlock is written and saved only on the first clear. On later clears
                        // the skip listeners armed after round 0 are removed instead.
                        if (!SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])
                        {
                            SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName] = true;

                            SaveManager.GetInstance().PermanentData.DetectionPermanent();
                            SaveManager.GetInstance().SavePermanentData();
                        }
                        else
                        {
                            buttonSkip.RemoveAllListenerFun();
                        }
                        GameManager.GetInstance().IsButtonBack = false;
                        ScenarioManager.GetInstance().LoadScene("ClassRoom");
                    }
                }
                else
                {
                    // Marks the monkey as off the first rattan, so the next pass makes it jump
                    // back on.
                    lastIbout = ibout;

                    StartCoroutine(monkey.Swing_fall(Handpoints2[ibout], rattanAnimators2[ibout], i_st22, i_st21));
                    StartCoroutine(RattanAnimatorPlay(rattanAnimators1[ibout], i_st14, i_st12, i_st11));
                    yield return new WaitForSeconds(3f);
                    // The monkey drops in from y = 6 above the round's standpoint, swaying, and
                    // lands at speed 8.
                    monkey.transform.SetPositionXY(Standpoints[ibout].position.x, 6);
                    monkey.PlaySway();
                    yield return monkey.transform.MoveTo(Standpoints[ibout].position, 8f, false);
                    
                    
                   
                    monkey.PlayStand();
                }



                yield return null;
            }
        }


        void Start()
        {
            StartCoroutine(Run());
        }



        /// <summary>
        /// Only acts while b_wait is set. A press on an object is judged as a leaf or crystal tap
        /// on release. A press on empty space while b_Choice is true starts a swipe, which is
        /// measured on release.
        /// </summary>
        void Update()
        {
            if (b_wait && Input.GetMouseButtonDown(0))
            {
                cur_obj = RayCast._instance.Getfirst();
                if (cur_obj != null)
                {
                    AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio);
                }
                else
                {
                    // Records the swipe start only when no object was hit, so a tap and a swipe
                    // never start together.
                    if (b_Choice)
                    {
                        touchBegin = Input.mousePosition;
                    }
                }



            }
            else if (b_wait && Input.GetMouseButtonUp(0))
            {

                if (cur_obj != null)
                {
                    // Leaves are recognised by name; a tap on any leaf ends the wait, right or
                    // wrong.
                    if (cur_obj.name.Contains("leaf"))
                    {


                        // Incremented before the comparison. A right leaf resets it, so only
                        // consecutive misses escalate the sound.
                        erroraudioNum++;

                        if (cur_obj.GetComponent<leaf>().Curname == sleaf)
                        {


                            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, rightaudio);
                            MyExtension.PlayParticle(rightparticle, null);
                            erroraudioNum = 0;
                            b_Choice = true;
                        }
                        else
                        {
                            if (erroraudioNum == 1)
                            {
                                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, erroraudio1);
                            }
                            else if (erroraudioNum > 1 && erroraudioNum <= 3)
                            {
                                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, erroraudio2);
                            }
                            MyExtension.PlayParticle(errorparticle, null);
                            
                            b_Choice = false;
                        }

                        // After a right leaf, b_Choice stays true and Run enters the swipe stage.
                        // After a wrong one, Run takes the fall path.
                        b_wait = false;
                    }
                    
                    // The crystal leaves b_wait set here; ClickCrystal clears it when its
                    // animation ends.
                    if (cur_obj.name.Contains("CurCrystal"))
                    {
                        StartCoroutine(ClickCrystal(cur_obj));
                    }
                }
                else
                {
                    // A swipe needs b_Choice and a rightward move of at least 80 pixels in screen
                    // coordinates. For example, a press at x 300 and a release at x 390 gives 90,
                    // which counts. If the press landed on an object, this branch is not reached.
                    touchEnd = Input.mousePosition;
                    if (b_Choice && (touchEnd.x - touchBegin.x >= 80f) )
                    {

                        // The first qualifying swipe starts MonkeyJump2 and the second starts
                        // MonkeyJump3. Each flag is cleared before its coroutine starts, so a
                        // repeated swipe cannot start the same stage twice.
                        if (b_MokeyJump2)
                        {
                            operation_tip.SetActive(false);
                            b_MokeyJump2 = false;
                            StartCoroutine(MonkeyJump2());
                        }
                        else if (b_MokeyJump3)
                        {
                            operation_tip.SetActive(false);
                            b_MokeyJump3 = false;
                            StartCoroutine(MonkeyJump3());
                        }
                    }
                }
                cur_obj = null;
                touchBegin = Vector3.zero;
                touchEnd = Vector3.zero;
            }
        }


        /// <summary>
        /// Second swing: the second rattan plays st23, then, 0.8 s later, resets with st24, st22,
        /// st21 while the monkey swings onto the third rattan.
        /// </summary>
        IEnumerator MonkeyJump2()
        {
            rattanAnimators2[ibout].SetTrigger(i_st23);
            yield return null;
            yield return new WaitForSeconds(0.8f);
            StartCoroutine(RattanAnimatorPlay(rattanAnimators2[ibout], i_st24, i_st22, i_st21));

            yield return monkey.Swing_after(Handpoints3[ibout], rattanAnimators3[ibout], null, i_st32, i_st31);
            // Below round 9, the next swipe is enabled for MonkeyJump3. In round 9 the swipe stage
            // ends here and Run's wait is released.
            if (ibout < 9)
            {
                b_MokeyJump3 = true;
            }
            else if (ibout == 9)
            {
                b_wait = false;
            }
        }


        /// <summary>
        /// Third swing into the next screen. Swing_ChangeScene receives two ready-made coroutines:
        /// the catch on the next round's first rattan and the reset of the third rattan. It reads
        /// index ibout + 1, which is only reached when ibout is below 9.
        /// </summary>
        IEnumerator MonkeyJump3()
        {
            StartCoroutine(monkey.Swing_ChangeScene(rattanAnimators3[ibout], i_st33, monkey.Swing_after(Handpoints1[ibout + 1], rattanAnimators1[ibout + 1], null, i_st12, i_st11), RattanAnimatorPlay(rattanAnimators3[ibout], i_st34, i_st32, i_st31)));
            yield return new WaitForSeconds(1);
            yield return null;

            // Releases Run about one second in, without waiting for Swing_ChangeScene to finish,
            // and re-arms the stage flags for the next round.
            b_wait = false;
            b_MokeyJump2 = true;
            b_MokeyJump3 = false;
            // Clears the monkey's B_operationtip flag whenever it is set.
            if (monkey.B_operationtip)
            {
                monkey.B_operationtip = false;

            }
        }
        /// <summary>
        /// Skips the rest of this scene: it disables the back and skip buttons and loads ClassRoom.
        /// </summary>
        private void ButtonSkipFuc()
        {
            buttonBack.RemoveListenerFun();
            buttonSkip.RemoveAllListenerFun();

            GameManager.GetInstance().IsButtonBack = false;
            ScenarioManager.GetInstance().LoadScene("ClassRoom");
        }
        /// <summary>
        /// Replays the target leaf's voice by reading the slot at ileaf, so it must only be
        /// registered while that leaf exists.
        /// </summary>
        private void ButtonVoiceFunc()
        {
            buttonVoice.PlayCurVoice(LeafPoss[ibout].GetChild(ileaf).GetChild(0).GetComponent<leaf>().CurVoice);
        }

        /// <summary>
        /// Waits for the crystal's own Click coroutine, then releases Run's final wait.
        /// </summary>
        IEnumerator ClickCrystal(GameObject crystal)
        {
            yield return crystal.GetComponent<CurCryStal>().Click();
            b_wait = false;
        }

        /// <summary>
        /// Fires the given triggers on one animator in order. Between triggers it waits a frame,
        /// then the length of the state on layer 0. For (st14, st12, st11) it fires st14, waits for
        /// that state, fires st12, waits, then fires st11 with only a frame after it.
        /// </summary>
        IEnumerator RattanAnimatorPlay(Animator curanima, params int[] animaHashcode)
        {
            for (int i = 0; i < animaHashcode.Length; i++)
            {
                curanima.SetTrigger(animaHashcode[i]);
                yield return null;
                // There is no wait after the last trigger, so the caller's sequence ends as soon
                // as that trigger is set.
                if (i != animaHashcode.Length - 1)
                {
                    yield return new WaitForSeconds(curanima.GetCurrentAnimatorStateInfo(0).length);
                }
            }
        }



    }

}
