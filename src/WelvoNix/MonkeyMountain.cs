/*
 * Runs a ten-round stone-crossing game as one coroutine loop. Each round it lays out stone
 * options, speaks one of them and waits for the player to tap the matching stone, then speaks one
 * of that stone's tones and waits for the matching tone piece. Run and Update share state through
 * b_wait: Run sets it and spins, and Update clears it after a click on a stone, a Finals piece or
 * the crystal, leaving the result in b_StoneChoice or b_ToneChoice. A right tone makes the monkey
 * jump across while the camera and background advance one screen; a wrong one drops the monkey and
 * repeats the round. After the tenth crossing, a crystal tap saves the unlock and loads
 * MonkeyRive.
 */
using DragonBones;
using BranoNex;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WelvoNix
{
    public class MonkeyMountain : MonoBehaviour
    {
        public ButtonBack buttonBack;
        public ButtonSkip buttonSkip;
        public ButtonVoice buttonVoice;
        /// <summary>
        /// The clip the voice button replays: the target stone's first voice during the stone
        /// phase, then the chosen tone voice during the tone phase.
        /// </summary>
        AudioClip ButtonVoiceAudio_CurClip;

        public GameObject CurcrystalPrefab;
        private GameObject cur_obj;
        /// <summary>
        /// Set by Run before each wait for player input; cleared by Update on a judged click, or by
        /// ClickCrystal. Update ignores clicks while it is false.
        /// </summary>
        private bool b_wait = false;
        /// <summary>
        /// Round index from 0 to 9. It selects the PosLs, PosCs, PosRs and PosFalls entries for the
        /// round and scales the camera and stone x positions.
        /// </summary>
        private int ibout = 0;
        public GameObject BackGround;
        public GameObject m_camera;
        /// <summary>
        /// Width of one round's screen. The camera moves to x = cameraX * ibout, so for round 3 it
        /// goes to 38.1.
        /// </summary>
        private float cameraX = 12.7f;
        /// <summary>
        /// Keeps a sliding window of BackGround children active. Run calls it right after
        /// incrementing ibout. At ibout 4 it hides child 2 and shows child 5, so after the calls
        /// for rounds 1 to 4, the children it has shown and not hidden are 3, 4 and 5. Child ibout
        /// + 1 must exist, up to child 9.
        /// </summary>
        void BackGroundLoop()
        {
            switch (ibout)
            {
                case 0:
                case 1:
                    BackGround.transform.GetChild(ibout + 1).gameObject.SetActive(true);
                    break;
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                    BackGround.transform.GetChild(ibout - 2).gameObject.SetActive(false);
                    BackGround.transform.GetChild(ibout + 1).gameObject.SetActive(true);
                    break;
                // The last round has no following screen, so nothing is shown here; only the
                // trailing child is hidden.
                case 9:
                    BackGround.transform.GetChild(ibout - 2).gameObject.SetActive(false);
                    break;
            }
        }

        public GameObject Monkey;
        private UnityArmatureComponent monkeyArmarture;
        public float MonkeySpeed = 1f;
        
        
        public Transform[] PosLs;
        public Transform[] PosCs;
        public Transform[] PosRs;
        public Transform[] PosFalls;

        public GameObject[] FinalPrefabs;
        /// <summary>
        /// One FinalPrefabs index per stone option, drawn again at the start of each loop pass. The
        /// entry at stoneOptionIndex is reused when the chosen stone reveals its final.
        /// </summary>
        private int[] iFinal;

        public StoneOptions[] stoneOptions;
        /// <summary>
        /// Pinyin name of the target stone. Update compares it with the tapped stone's CurPyName.
        /// It is cleared after a wrong stone, before the options are rebuilt.
        /// </summary>
        string stoneOptionName;
        bool b_StoneChoice = false;
        /// <summary>
        /// Index of the target stone in stoneOptions. It stays valid through the tone phase and the
        /// fall animation in MonkeyJump.
        /// </summary>
        int stoneOptionIndex = -1;


        /// <summary>
        /// Name the tapped Finals GameObject must carry to count as the right tone.
        /// </summary>
        string ToneName;
        bool b_ToneChoice = false;
        int iTone = -1;


        public ParticleSystem Clickparticle;
        public ParticleSystem rightparitcle;
        public ParticleSystem errorparticle;

        public AudioClip clickaudio;
        public AudioClip rightaudio1;
        public AudioClip rightaudio2;
        public AudioClip erroraudio1;
        public AudioClip erroraudio2;
        public AudioClip Cem_jumpDown;
        public AudioClip stoneDownMove;
        /// <summary>
        /// Counts tapped objects since the last right answer. The first wrong answer plays
        /// erroraudio1, the second and third play erroraudio2, and later ones play only the error
        /// particle.
        /// </summary>
        private int erroraudioNum = 0;

        public AudioClip dogVoice29;
        public AudioClip dogVoice31;
        public AudioClip dogVoice19;
        public AudioClip dogVoice20;

        /// <summary>
        /// Static, so it outlives scene loads for as long as the static state lives: only the first
        /// completion plays dogVoice19, and each later completion plays dogVoice20.
        /// </summary>
        private static bool b_dogvoice19 = true;

        void Start()
        {
            // MonkeyJump and MonkeyWalk drive this armature, so it has to be fetched before Run
            // starts.
            monkeyArmarture = Monkey.transform.GetChild(0).GetComponent<UnityArmatureComponent>();
            StartCoroutine(Run());
        }
        /// <summary>
        /// Jumps the monkey along a parabola to pos and lasts as long as the jump animation. With
        /// _die false, it lands and stands. With _die true, it cuts the arc 0.5 s short, plays the
        /// fall animation, sinks the monkey to y = -8 and fades the target stone.
        /// </summary>
        IEnumerator MonkeyJump(Vector3 pos, bool _die)
        {
            if (!_die)
            {
                monkeyArmarture.animation.Play("3jump", -1);
                // One frame passes before lastAnimationState.totalTime is read for the flight
                // duration.
                yield return null;
                yield return Monkey.transform._ParabolicTo(pos, monkeyArmarture.animation.lastAnimationState.totalTime,-10f);
                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, Cem_jumpDown);
                monkeyArmarture.animation.Play("2stand", -1);
            }
            else
            {
                monkeyArmarture.animation.Play("3jump", -1);
                yield return null;
                // The flight ends 0.5 s before the jump clip ends, so the fall clip starts in
                // mid-air.
                yield return Monkey.transform._ParabolicTo(pos, monkeyArmarture.animation.lastAnimationState.totalTime - 0.5f, -10f);
                monkeyArmarture.animation.Play("4jump_fall", 1);
                yield return null;
                // Waits one second less than the full fall clip before sounding the stone and
                // sinking the monkey.
                yield return new WaitForSeconds(monkeyArmarture.animation.lastAnimationState.totalTime - 1f);
                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, stoneDownMove);
                yield return Monkey.transform.MoveTo(new Vector3(Monkey.transform.position.x, -8, 0f), 10f, false);
                // Started rather than yielded, so the stone fade runs while Run goes on to
                // reposition the monkey.
                StartCoroutine(stoneOptions[stoneOptionIndex].StoneColorToZero());
            }
        }
        /// <summary>
        /// Walks the monkey to the round's left position, PosLs[ibout], at MonkeySpeed scaled by
        /// offspeed. After a fall, Run passes 1.3 so the monkey returns faster.
        /// </summary>
        IEnumerator MonkeyWalk(float offspeed = 1f)
        {
            monkeyArmarture.animation.Play("1walk", -1);
            yield return null;

            yield return Monkey.transform.MoveTo(PosLs[ibout].position, MonkeySpeed * offspeed, false);
            monkeyArmarture.animation.Play("2stand", -1);
        }



        /// <summary>
        /// Main game loop. Each pass of the while loop is one attempt at round ibout. A wrong stone
        /// or a wrong tone restarts the pass with the same ibout, and a right tone advances ibout.
        /// After round 9 the scene changes.
        /// </summary>
        IEnumerator Run()
        {
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice29);

            yield return MonkeyWalk();
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice31);

            yield return new WaitForSeconds(dogVoice31.length);
            while (true)
            {
                // Draws stoneOptions.Length indices in the range of FinalPrefabs. The index for
                // each stone picks the final that CreatFinals builds for it.
                iFinal = MyExtension.GetRandoms(stoneOptions.Length, 0, FinalPrefabs.Length);

                for (int i = 0; i < stoneOptions.Length; i++)
                {
                    // Places the stones relative to the current screen. For ibout 2 the x is 12.7
                    // * 2 + 4.22 = 29.62.
                    stoneOptions[i].firstPoss = new Vector3(cameraX * ibout + 4.22f, stoneOptions[i].firstPoss.y, 0);
                    stoneOptions[i].CreatFinals(FinalPrefabs[iFinal[i]]);

                }

                // The target is drawn only after every stone has its final, so its CurPyName is
                // already set.
                stoneOptionIndex = Random.Range(0, stoneOptions.Length);
                stoneOptionName = stoneOptions[stoneOptionIndex].CurPyName;
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, stoneOptions[stoneOptionIndex].curVoices[0]);
                ButtonVoiceAudio_CurClip = stoneOptions[stoneOptionIndex].curVoices[0];
                yield return new WaitForSeconds(stoneOptions[stoneOptionIndex].curVoices[0].length);
                // Registered on each pass; the listeners are removed only after the tone wait.
                buttonVoice.AddListenerFun(ButtonVoiceFunc);

                b_wait = true;
                while (b_wait)
                {
                    yield return null;
                }

                // A right stone falls through to the tone phase below; a wrong one rebuilds every
                // option and restarts the pass.
                if (b_StoneChoice)
                {

                }
                else
                {
                    stoneOptionName = string.Empty;

                    // Destroys the options in reverse order. Options above 0 are started
                    // concurrently, and only index 0 is awaited, so the loop resumes once that
                    // last destruction finishes.
                    for (int i = stoneOptions.Length - 1; i >= 0; i--)
                    {
                        if (i > 0)
                        {
                            StartCoroutine(stoneOptions[i].DestroyStoneOptions(true));
                        }
                        else if (i == 0)
                        {
                            yield return stoneOptions[i].DestroyStoneOptions(true);
                        }
                    }

                    yield return null;
                    continue;
                }

                // Reveals the chosen stone's final at the round's centre position and waits for
                // it, before the other stones are removed.
                yield return stoneOptions[stoneOptionIndex].ShowFinalTone(FinalPrefabs[iFinal[stoneOptionIndex]], PosCs[ibout].position);
                //删除错误的石头和走完的石头
                for (int i = 0; i < stoneOptions.Length; i++)
                {
                    if (i != stoneOptionIndex)
                    {
                        StartCoroutine(stoneOptions[i].DestroyStoneOptions(true));
                    }
                }

                //随机
                iTone = Random.Range(0, 4);

                // iTone ranges from 0 to 3, so curVoiceName and curVoices need at least four
                // entries. Update compares ToneName with the tapped GameObject's name.
                ToneName = stoneOptions[stoneOptionIndex].curVoiceName[iTone];

                Debug.Log("ToneName:" + ToneName);

                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, stoneOptions[stoneOptionIndex].curVoices[iTone]);

                ButtonVoiceAudio_CurClip = stoneOptions[stoneOptionIndex].curVoices[iTone];
                yield return new WaitForSeconds(stoneOptions[stoneOptionIndex].curVoices[iTone].length);

                // Only a tone picked in this round lets the monkey cross.
                b_ToneChoice = false;
                b_wait = true;
                while (b_wait)
                {
                    yield return null;
                }

                // Input is over for this attempt, so the voice button stops replaying the tone.
                buttonVoice.RemoveAllListenerFun();
                StartCoroutine(stoneOptions[stoneOptionIndex].DestroyStoneOptions(false));
                if (b_ToneChoice)
                {
                    // Two hops: first onto the centre stone, raised by 0.4 so the monkey stands on
                    // it, then after half a second to the right bank.
                    yield return MonkeyJump(new Vector3(PosCs[ibout].position.x, PosCs[ibout].position.y + 0.4f, 0), false);

                    yield return new WaitForSeconds(0.5f);
                    yield return MonkeyJump(PosRs[ibout].position, false);
                    // Rounds 0 to 8 move to the next screen; round 9 ends the scene.
                    if (ibout < 9)
                    {
                        StartCoroutine(stoneOptions[stoneOptionIndex].DestroyStoneOptions(true));
                        // The skip button is armed once, after the first crossing, and only when
                        // this scene's level is already unlocked.
                        if (ibout == 0 && SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])
                        {
                            buttonSkip.AddListenerFun(ButtonSkipFuc);
                        }
                        // ibout must be incremented before BackGroundLoop, MonkeyWalk and the
                        // camera target, because all three read the new value.
                        ibout++;

                        BackGroundLoop();
                        StartCoroutine(MonkeyWalk());
                        // The walk runs concurrently; the loop waits only for the camera to reach
                        // cameraX * ibout.
                        yield return m_camera.transform.MoveTo(new Vector3(cameraX * ibout, 0, -10), 3f, false);

                    }
                    else if (ibout == 9)
                    {
                        // The back button is disabled so that the end sequence cannot be left
                        // midway.
                        StartCoroutine(stoneOptions[stoneOptionIndex].DestroyStoneOptions(false));
                        buttonBack.RemoveListenerFun();
                        // Spawns the crystal at the camera's x and y, with z = -2.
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

                        // Released by ClickCrystal once the crystal's Click coroutine has
                        // finished.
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
                        ScenarioManager.GetInstance().LoadScene("MonkeyRive");

                    }
                }
                else
                {
                    // Wrong tone: the monkey falls at PosFalls, then is placed at 7.36 left of the
                    // camera centre at the round's left-position height and walks back in, so the
                    // round can repeat.
                    yield return MonkeyJump(PosFalls[ibout].position, true);
                    Monkey.transform.SetPositionXY(m_camera.transform.position.x - 7.36f, PosLs[ibout].position.y);
                    yield return MonkeyWalk(1.3f);
                }


                yield return null;
            }
        }
        /// <summary>
        /// Judges clicks only while b_wait is set. Mouse-down raycasts and remembers the hit;
        /// mouse-up judges that same object, so a press that starts on empty space does nothing. A
        /// hit may match several of the independent checks below.
        /// </summary>
        void Update()
        {
            if (b_wait && Input.GetMouseButtonDown(0))
            {
                // cur_obj holds the object from the press until the release, then is cleared.
                cur_obj = RayCast._instance.Getfirst();
                if (cur_obj != null)
                {
                    AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio);
                }
            }
            else if (b_wait && Input.GetMouseButtonUp(0))
            {
                if (cur_obj != null)
                {
                    // Counted for any hit object before it is judged, and reset to 0 only on a
                    // right answer.
                    erroraudioNum++;
                    if (cur_obj.GetComponent<StoneOptions>() != null)
                    {
                        if (cur_obj.GetComponent<StoneOptions>().CurPyName == stoneOptionName)
                        {
                            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, rightaudio1);
                            MyExtension.PlayParticle(rightparitcle, null);
                            b_StoneChoice = true;
                            erroraudioNum = 0;
                            b_wait = false;

                        }
                        else
                        {
                            // Error sounds escalate with repeated mistakes. For example, three
                            // wrong stones in a row play erroraudio1, erroraudio2 and erroraudio2;
                            // a fourth plays no error sound.
                            if (erroraudioNum == 1)
                            {
                                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, erroraudio1);
                            }
                            else if (erroraudioNum > 1 && erroraudioNum <= 3)
                            {
                                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, erroraudio2);
                            }
                            MyExtension.PlayParticle(errorparticle, null);

                            b_StoneChoice = false;

                            b_wait = false;
                        }


                    }
                    // Tone pieces are matched by GameObject name against ToneName rather than by a
                    // component field.
                    if (cur_obj.GetComponent<Finals>() != null)
                    {
                        if (cur_obj.name == ToneName)
                        {
                            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, rightaudio2);
                            MyExtension.PlayParticle(rightparitcle, null);
                            erroraudioNum = 0;
                            b_ToneChoice = true;
                            b_wait = false;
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
                            b_ToneChoice = false;

                            b_wait = false;
                        }


                    }

                    // The crystal leaves b_wait set here; ClickCrystal clears it after the click
                    // animation.
                    if (cur_obj.name.Contains("CurCrystal"))
                    {
                        StartCoroutine(ClickCrystal(cur_obj));
                    }
                }
                cur_obj = null;
            }
        }

        /// <summary>
        /// Skips the rest of this scene: it disables the back and skip buttons before loading
        /// MonkeyRive.
        /// </summary>
        private void ButtonSkipFuc()
        {
            buttonBack.RemoveListenerFun();
            buttonSkip.RemoveAllListenerFun();

            GameManager.GetInstance().IsButtonBack = false;
            ScenarioManager.GetInstance().LoadScene("MonkeyRive");
        }
        /// <summary>
        /// Replays whichever clip Run last stored, so the same button serves both the stone phase
        /// and the tone phase.
        /// </summary>
        private void ButtonVoiceFunc()
        {
            buttonVoice.PlayCurVoice(ButtonVoiceAudio_CurClip);
        }

        /// <summary>
        /// Waits for the crystal's own Click coroutine, then releases Run's final wait.
        /// </summary>
        IEnumerator ClickCrystal(GameObject crystal)
        {
            yield return crystal.GetComponent<CurCryStal>().Click();
            b_wait = false;
        }
    }

}
