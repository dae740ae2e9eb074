/*
 * Drives a 26-letter learning scene: it maps each letter name to its sprites, words, audio and
 * stroke path data, counts the letters learned, and ends with a crystal the player clicks. Awake
 * builds the lookup tables and then publishes the static Instance that the panels use. Each
 * learned letter is reported through LearnEnglishNumAddOneAction. The 26th report spawns the
 * crystal and sets b_wait; Update then watches for a click on it, and ClickCrystal saves progress
 * and loads DessertStation. The three weather buttons share one effect slot, and the hint point
 * marks the first item not yet learned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BranoNex;
namespace WelvoNix
{
    public class LearnEnglish : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and never cleared. Unity runs Start on objects loaded with the scene after
        /// all their Awake calls, so Start code such as LearnEnglishPanel1's can read it.
        /// </summary>
        private static LearnEnglish _instance;

        public static LearnEnglish Instance
        {
            get
            {
                return _instance;
            }
            private set
            {
                _instance = value;
            }
        }
        public ButtonBack buttonBack;
        public ButtonSkip buttonSkip;
        public GameObject CurcrystalPrefab;

        /// <summary>
        /// Object under the pointer when the mouse button went down; Update checks it on release
        /// and then clears it.
        /// </summary>
        GameObject cur_obj;

        /// <summary>
        /// True only from the completion in LearnEnglishNumAddOne until the first crystal click; it
        /// gates all input handling in Update.
        /// </summary>
        private bool b_wait;

        [NonSerialized]
        public string CurLetterName;


        public EnglishItemBase[] englishItems;
        /// <summary>
        /// Keys for every Dic table and for LetterPaths. EnglishNames, ChineseNames and all the
        /// inspector arrays are read by the same index, so each needs at least 26 entries in this A
        /// to Z order.
        /// </summary>
        private string[] letterNames = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
        private string[] EnglishNames = { "apple", "book", "cat", "dog", "egg", "fish", "gull", "hand", "ice", "jewel", "key", "lamp", "milk", "nose", "onion", "pen", "queen", "ruler", "snake", "tea", "umbrella", "video", "wall", "xylophone", "yellow", "zoo" };
        private string[] ChineseNames = { "苹果", "书", "猫", "狗", "鸡蛋", "鱼", "海鸥", "手", "冰块", "珠宝", "钥匙", "灯", "牛奶", "鼻子", "洋葱", "笔", "女王", "尺子", "蛇", "茶", "雨伞", "电视", "墙", "木琴", "黄色", "动物园" };

        public Sprite[] BigLetterSprites;
        public Sprite[] SmallLetterSprites;
        public Sprite[] ItemSprites;

        public AudioClip[] LetterAudios;
        public AudioClip[] EnglishAudios;
        public AudioClip[] ChineseAudios;

        [Header("书写的笔画轨迹点")]
        public Transform[] LetterPathA;
        public int[] GuaidianIndexsA;

        public Transform[] LetterPathB;
        public int[] GuaidianIndexsB;

        public Transform[] LetterPathC;
        public int[] GuaidianIndexsC;

        public Transform[] LetterPathD;
        public int[] GuaidianIndexsD;

        public Transform[] LetterPathE;
        public int[] GuaidianIndexsE;

        public Transform[] LetterPathF;
        public int[] GuaidianIndexsF;

        public Transform[] LetterPathG;
        public int[] GuaidianIndexsG;

        public Transform[] LetterPathH;
        public int[] GuaidianIndexsH;

        public Transform[] LetterPathI;
        public int[] GuaidianIndexsI;

        public Transform[] LetterPathJ;
        public int[] GuaidianIndexsJ;

        public Transform[] LetterPathK;
        public int[] GuaidianIndexsK;

        public Transform[] LetterPathL;
        public int[] GuaidianIndexsL;

        public Transform[] LetterPathM;
        public int[] GuaidianIndexsM;

        public Transform[] LetterPathN;
        public int[] GuaidianIndexsN;

        public Transform[] LetterPathO;
        public int[] GuaidianIndexsO;

        public Transform[] LetterPathP;
        public int[] GuaidianIndexsP;

        public Transform[] LetterPathQ;
        public int[] GuaidianIndexsQ;

        public Transform[] LetterPathR;
        public int[] GuaidianIndexsR;

        public Transform[] LetterPathS;
        public int[] GuaidianIndexsS;

        public Transform[] LetterPathT;
        public int[] GuaidianIndexsT;

        public Transform[] LetterPathU;
        public int[] GuaidianIndexsU;

        public Transform[] LetterPathV;
        public int[] GuaidianIndexsV;

        public Transform[] LetterPathW;
        public int[] GuaidianIndexsW;

        public Transform[] LetterPathX;
        public int[] GuaidianIndexsX;

        public Transform[] LetterPathY;
        public int[] GuaidianIndexsY;

        public Transform[] LetterPathZ;
        public int[] GuaidianIndexsZ;

        [Header("学习步奏")]
        public LearnEnglishPanel1 panel1;
        public LearnEnglishPanel2 panel2;
        public LearnEnglishPanel3 panel3;
        public LearnEnglishPanel4 panel4;

        /// <summary>
        /// Assigned LearnEnglishNumAddOne in Awake and invoked once for each learned letter.
        /// </summary>
        public Action LearnEnglishNumAddOneAction;
        /// <summary>
        /// Counts from 0 up to 26 and stops changing at 26.
        /// </summary>
        [NonSerialized]
        public int LearnEnglishNum;

        public Dictionary<string, EnglishItemBase> DicEnglishItems = new Dictionary<string, EnglishItemBase>();
        public Dictionary<string, Sprite> DicBigLetterSprites = new Dictionary<string, Sprite>();
        public Dictionary<string, Sprite> DicSmallLetterSprites = new Dictionary<string, Sprite>();
        public Dictionary<string, Sprite> DicItemSprites = new Dictionary<string, Sprite>();

        public Dictionary<string, string> DicEnglishNames = new Dictionary<string, string>();
        public Dictionary<string, string> DicChineseNames = new Dictionary<string, string>();

        public Dictionary<string, AudioClip> DicLetterAudios = new Dictionary<string, AudioClip>();
        public Dictionary<string, AudioClip> DicEnglishAudios = new Dictionary<string, AudioClip>();
        public Dictionary<string, AudioClip> DicChineseAudios = new Dictionary<string, AudioClip>();

        public Dictionary<string, Transform[]> LetterPaths = new Dictionary<string, Transform[]>();
        public Dictionary<string, int[]> LetterGuaidianIndexs = new Dictionary<string, int[]>();

        public GameObject HintPoint;


        /// <summary>
        /// Fills the tables before publishing Instance, so any code that reaches the singleton sees
        /// complete dictionaries.
        /// </summary>
        void Awake()
        {
            InitSpriteDictionary();
            LearnEnglishNumAddOneAction = LearnEnglishNumAddOne;
            _instance = this;
        }
        /// <summary>
        /// Must run only once: a second call would throw, because Dictionary.Add rejects keys that
        /// are already present.
        /// </summary>
        void InitSpriteDictionary()/* 初始化图片字典 */
        {
            for (int i = 0; i < letterNames.Length; i++)
            {
                DicEnglishItems.Add(letterNames[i], englishItems[i]);
                DicBigLetterSprites.Add(letterNames[i], BigLetterSprites[i]);
                DicSmallLetterSprites.Add(letterNames[i], SmallLetterSprites[i]);
                DicItemSprites.Add(letterNames[i], ItemSprites[i]);
                DicEnglishNames.Add(letterNames[i], EnglishNames[i]);
                DicChineseNames.Add(letterNames[i], ChineseNames[i]);

                DicLetterAudios.Add(letterNames[i], LetterAudios[i]);
                DicEnglishAudios.Add(letterNames[i], EnglishAudios[i]);
                DicChineseAudios.Add(letterNames[i], ChineseAudios[i]);
            }

            LetterPaths.Add(letterNames[0], LetterPathA);
            LetterPaths.Add(letterNames[1], LetterPathB);
            LetterPaths.Add(letterNames[2], LetterPathC);
            LetterPaths.Add(letterNames[3], LetterPathD);
            LetterPaths.Add(letterNames[4], LetterPathE);
            LetterPaths.Add(letterNames[5], LetterPathF);
            LetterPaths.Add(letterNames[6], LetterPathG);
            LetterPaths.Add(letterNames[7], LetterPathH);
            LetterPaths.Add(letterNames[8], LetterPathI);
            LetterPaths.Add(letterNames[9], LetterPathJ);
            LetterPaths.Add(letterNames[10], LetterPathK);
            LetterPaths.Add(letterNames[11], LetterPathL);
            LetterPaths.Add(letterNames[12], LetterPathM);
            LetterPaths.Add(letterNames[13], LetterPathN);
            LetterPaths.Add(letterNames[14], LetterPathO);
            LetterPaths.Add(letterNames[15], LetterPathP);
            LetterPaths.Add(letterNames[16], LetterPathQ);
            LetterPaths.Add(letterNames[17], LetterPathR);
            LetterPaths.Add(letterNames[18], LetterPathS);
            LetterPaths.Add(letterNames[19], LetterPathT);
            LetterPaths.Add(letterNames[20], LetterPathU);
            LetterPaths.Add(letterNames[21], LetterPathV);
            LetterPaths.Add(letterNames[22], LetterPathW);
            LetterPaths.Add(letterNames[23], LetterPathX);
            LetterPaths.Add(letterNames[24], LetterPathY);
            LetterPaths.Add(letterNames[25], LetterPathZ);

            LetterGuaidianIndexs.Add(letterNames[0], GuaidianIndexsA);
            LetterGuaidianIndexs.Add(letterNames[1], GuaidianIndexsB);
            LetterGuaidianIndexs.Add(letterNames[2], GuaidianIndexsC);
            LetterGuaidianIndexs.Add(letterNames[3], GuaidianIndexsD);
            LetterGuaidianIndexs.Add(letterNames[4], GuaidianIndexsE);
            LetterGuaidianIndexs.Add(letterNames[5], GuaidianIndexsF);
            LetterGuaidianIndexs.Add(letterNames[6], GuaidianIndexsG);
            LetterGuaidianIndexs.Add(letterNames[7], GuaidianIndexsH);
            LetterGuaidianIndexs.Add(letterNames[8], GuaidianIndexsI);
            LetterGuaidianIndexs.Add(letterNames[9], GuaidianIndexsJ);
            LetterGuaidianIndexs.Add(letterNames[10], GuaidianIndexsK);
            LetterGuaidianIndexs.Add(letterNames[11], GuaidianIndexsL);
            LetterGuaidianIndexs.Add(letterNames[12], GuaidianIndexsM);
            LetterGuaidianIndexs.Add(letterNames[13], GuaidianIndexsN);
            LetterGuaidianIndexs.Add(letterNames[14], GuaidianIndexsO);
            LetterGuaidianIndexs.Add(letterNames[15], GuaidianIndexsP);
            LetterGuaidianIndexs.Add(letterNames[16], GuaidianIndexsQ);
            LetterGuaidianIndexs.Add(letterNames[17], GuaidianIndexsR);
            LetterGuaidianIndexs.Add(letterNames[18], GuaidianIndexsS);
            LetterGuaidianIndexs.Add(letterNames[19], GuaidianIndexsT);
            LetterGuaidianIndexs.Add(letterNames[20], GuaidianIndexsU);
            LetterGuaidianIndexs.Add(letterNames[21], GuaidianIndexsV);
            LetterGuaidianIndexs.Add(letterNames[22], GuaidianIndexsW);
            LetterGuaidianIndexs.Add(letterNames[23], GuaidianIndexsX);
            LetterGuaidianIndexs.Add(letterNames[24], GuaidianIndexsY);
            LetterGuaidianIndexs.Add(letterNames[25], GuaidianIndexsZ);
        }
        /// <summary>
        /// Calls 1 to 25 only raise the count. The 26th call takes it from 25 to 26 and finishes
        /// the scene, and later calls do nothing. On the first call, if the scene's LevelLock entry
        /// is already true (ClickCrystal sets it after an earlier finish), the skip button is wired
        /// to ButtonSkipFuc.
        /// </summary>
        void LearnEnglishNumAddOne()
        {
            if (LearnEnglishNum < 25)
            {
                LearnEnglishNum++;
                if (LearnEnglishNum == 1 && SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])
                {
                    buttonSkip.AddListenerFun(ButtonSkipFuc);
                }
            }
            else if (LearnEnglishNum == 25)
            {
                LearnEnglishNum++;
                // Removes the skip listener only in the case where the first call added it.
                if (SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])
                {
                    buttonSkip.RemoveAllListenerFun();
                }
                buttonBack.RemoveListenerFun();
                Instantiate(CurcrystalPrefab).GetComponent<CurCryStal>().SetSortingOrder(700);
                // b_dogvoice19 is static, so dogVoice19 plays on the first finish while the app is
                // running and dogVoice20 plays on every later finish, even after the scene
                // reloads.
                if (b_dogvoice19)
                {
                    b_dogvoice19 = false;
                    AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice19);
                }
                else AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice20);

                b_wait = true;
            }
        }

        /// <summary>
        /// Unhooks both buttons, clears IsButtonBack and loads DessertStation without the crystal
        /// step or any save.
        /// </summary>
        void ButtonSkipFuc()
        {
            buttonBack.RemoveListenerFun();
            buttonSkip.RemoveAllListenerFun();
            GameManager.GetInstance().IsButtonBack = false;
            ScenarioManager.GetInstance().LoadScene("DessertStation");
        }

        private static bool b_dogvoice19 = true;
        /// <summary>
        /// Waits for the crystal's own Click coroutine. It then sets this scene's LevelLock entry
        /// and saves, but only the first time; later finishes skip DetectionPermanent and the save.
        /// </summary>
        IEnumerator ClickCrystal(GameObject crystal)
        {
            yield return crystal.GetComponent<CurCryStal>().Click();
            if (!SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])
            {
                SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName] = true;
                SaveManager.GetInstance().PermanentData.DetectionPermanent();
                SaveManager.GetInstance().SavePermanentData();
            }
            GameManager.GetInstance().IsButtonBack = false;
            ScenarioManager.GetInstance().LoadScene("DessertStation");
        }
        private void Update()
        {
            if (b_wait)
            {
                // Press and release come in different frames, and the object hit at press time
                // decides the click, whatever is under the pointer on release.
                if (UnityEngine.Input.GetMouseButtonDown(0))
                {
                    cur_obj = RayCast._instance.Getfirst();
                }
                else if (UnityEngine.Input.GetMouseButtonUp(0))
                {
                    if (cur_obj != null)
                    {
                        if (cur_obj.name.Contains("CurCrystal"))
                        {
                            // Cleared before ClickCrystal starts, so a later release cannot start
                            // it a second time.
                            b_wait = false;
                            StartCoroutine(ClickCrystal(cur_obj));
                        }
                    }
                    cur_obj = null;
                }
            }
        }

        public AudioClip clickaudio1;
        Coroutine CurCoroutine;
        ParticleBase CurParticle;
        public ParticleBase SunParticle;
        /// <summary>
        /// Each weather button first stops the running effect, then starts its own effect and
        /// records it. So only one effect plays at a time. CurParticle is always set together with
        /// CurCoroutine, so it is non-null whenever the stop branch runs.
        /// </summary>
        public void Button_Sun()
        {
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, clickaudio1);
            Debug.Log("Button_Sun");
            if (CurCoroutine != null)
            {
                StopCoroutine(CurCoroutine);
                CurParticle.Stop();
            }
            CurCoroutine = StartCoroutine(SunParticle.Play());
            CurParticle = SunParticle;
        }
        public AudioClip clickaudio2;
        public ParticleBase RainParticle;
        public ParticleBase RainStormParticle;
        public void Button_Rain()
        {
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, clickaudio2);
            Debug.Log("Button_Rain");
            if (CurCoroutine != null)
            {
                StopCoroutine(CurCoroutine);
                CurParticle.Stop();
            }
            // With int bounds, Random.Range leaves out the upper bound and returns 0 to 9, so the
            // storm plays on about one press in ten.
            if (UnityEngine.Random.Range(0, 10) == 0)
            {
                CurCoroutine = StartCoroutine(RainStormParticle.Play());
                CurParticle = RainStormParticle;
            }
            else
            {
                CurCoroutine = StartCoroutine(RainParticle.Play());
                CurParticle = RainParticle;
            }
        }
        public AudioClip clickaudio3;
        public ParticleBase ThunderParticle;
        public void Button_Thunder()
        {
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, clickaudio3);
            Debug.Log("Button_Thunder");
            if (CurCoroutine != null)
            {
                StopCoroutine(CurCoroutine);
                CurParticle.Stop();
            }
            CurCoroutine = StartCoroutine(ThunderParticle.Play());
            CurParticle = ThunderParticle;
        }

        public AudioClip dogVoice19, dogVoice20;

        /// <summary>
        /// Marks the first item whose Getb_Learning returns false; if every item returns true,
        /// nothing is shown.
        /// </summary>
        public void ShowHintPoint()
        {
            for (int i = 0; i < englishItems.Length; i++)
            {
                if (!englishItems[i].Getb_Learning())
                {
                    HintPoint.SetActive(true);
                    HintPoint.transform.position = englishItems[i].transform.position;
                    englishItems[i].PlayAnimatorShow();
                    break;
                }
            }
        }

        /// <summary>
        /// Repeats the same search, so it resets whichever item is first unlearned when this call
        /// runs. If no item is found, the hint stays as it is.
        /// </summary>
        public void ExitHintPoint()
        {
            for (int i = 0; i < englishItems.Length; i++)
            {
                if (!englishItems[i].Getb_Learning())
                {
                    HintPoint.SetActive(false);
                    englishItems[i].PlayAnimatorDefault();
                    break;
                }
            }
        }
    }
}
