/*
 * Runs a first-letter quiz over ten random English words. Each round spells a word with letter
 * sprites, shows letter choices, voices the first letter and waits until the player taps the
 * choice whose name matches it. The round coroutine and Update share the b_wait flag: the
 * coroutine sets it and spins, and Update reads taps by raycast and clears it on a right answer or
 * a crystal tap. After the last word a crystal is spawned. Tapping it marks the scene unlocked,
 * saves, and loads ClassRoom.
 */
namespace WelvoNix
{
    using BranoNex;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    public class ClipBiscuits : MonoBehaviour
    {
        public ButtonBack buttonBack;
        public ButtonSkip buttonSkip;
        public ButtonVoice buttonVoice;
        public GameObject CurcrystalPrefab;
        GameObject cur_obj;
        /// <summary>
        /// The round coroutine sets this while it waits for a tap. Update handles input only while
        /// it is true, and clears it to let the coroutine continue.
        /// </summary>
        bool b_wait;
        //字母精灵
        public Sprite[] LetterSprites;
        //字母读音
        public AudioClip[] EnglishAudios;
        //用于存储单词的翻译
        public AudioClip[] ChineseAudios;
        //英文单词
        public EnglishWords englishword;
        private string[] letterNames = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
        /// <summary>
        /// There are twenty-four words, none for U or X. The dictionaries below are keyed by the
        /// uppercase first letter of a word, so "fish" gives "F".
        /// </summary>
        private string[] EnglishNames = new string[] { "apple", "book", "cat", "dog", "egg", "fish", "gull", "hand", "ice", "jewel", "key", "lamp", "milk", "nose", "onion", "pen", "queen", "ruler", "snake", "tea", "video", "wall", "yellow", "zoo" };
        public Dictionary<string, Sprite> DicLetterSprites = new Dictionary<string, Sprite>();
        public Dictionary<string, int> DicLetterNameIndex = new Dictionary<string, int>();
        public Dictionary<string, AudioClip> DicEnglishAudios = new Dictionary<string, AudioClip>();
        public Dictionary<string, AudioClip> DicChineseAudios = new Dictionary<string, AudioClip>();
        List<Sprite> CurSpriteList = new List<Sprite>();
        /// <summary>
        /// Holds the indices into EnglishNames for this session's words. CurenglishWordIndex is the
        /// current word's position within this array.
        /// </summary>
        int[] englishWordIndex;
        int CurenglishWordIndex;
        public ChoiceLetter[] Choices;
        bool b_right;
        string RightName = string.Empty;

        public ClipBiscuitGlove Glove;

        public AudioClip dogVoice41;
        public AudioClip erroraudio1;
        public AudioClip erroraudio2;
        public AudioClip rightaudio;
        /// <summary>
        /// Counts wrong taps since the last right answer and chooses which error sound plays.
        /// </summary>
        int clickNum;
        /// <summary>
        /// This is static, so it stays false across scene reloads: only the first completion in a
        /// session plays dogVoice19, and later ones play dogVoice20.
        /// </summary>
        static bool b_dogvoice19 = true;

        public AudioClip dogVoice19;
        public AudioClip dogVoice20;

        public AudioClip clickaudio;
        public ParticleSystem RightClickparticle;
        public ParticleSystem ErrorClickparticle;

        private void Awake()
        {
            // Clears the static exit action before the ChoiceLetter instances subscribe in their
            // Start, so invoking it reaches only this scene's choices.
            ChoiceLetter.ExitCurLetterSelectAction_Clear();
            InitSpriteDictionary();
        }
        private void Start()
        {
            // Draws ten word indices with MyExtension.GetRandoms over the length of EnglishNames.
            englishWordIndex = MyExtension.GetRandoms(10, 0, EnglishNames.Length);
            StartCoroutine(UpdateGound());
        }

        IEnumerator UpdateGound()
        {
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice41);
            // Starts the first round two seconds before the intro voice ends.
            yield return new WaitForSeconds(dogVoice41.length - 2);
            while (true)
            {
                CreatCurSpriteList();
                //显示单词
                yield return englishword.ShowEngLishWords(CurSpriteList);

                //进入选择字母
                int[] _index = MyExtension.GetRandoms(3, 0, letterNames.Length, true, DicLetterNameIndex[EnglishNames[englishWordIndex[CurenglishWordIndex]][0].ToString().ToUpper()]);
                // The three choice indices come from GetRandoms, with the current first letter's
                // index passed as an extra argument. The next three lines swap the entries at two
                // random positions with a three-step XOR, so the shown order varies.
                int[] curi = MyExtension.GetRandoms(2, 0, _index.Length);
                _index[curi[0]] = _index[curi[0]] ^ _index[curi[1]];
                _index[curi[1]] = _index[curi[0]] ^ _index[curi[1]];
                _index[curi[0]] = _index[curi[0]] ^ _index[curi[1]];

                // Choices appear one by one, 0.2 seconds apart, and choice a shows
                // letterNames[_index[a]], so Choices must not outnumber the entries in _index.
                for (int a = 0; a < Choices.Length; a++)
                {
                    StartCoroutine(Choices[a].ShowCurLetterSelect(DicLetterSprites[letterNames[_index[a]]]));
                    yield return new WaitForSeconds(0.2f);
                }
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice,
                    DicEnglishAudios[EnglishNames[englishWordIndex[CurenglishWordIndex]][0].ToString().ToUpper()]);
                // Waits for the letter voice to end, less one second, before enabling the
                // replay-voice button.
                yield return new WaitForSeconds(DicEnglishAudios[EnglishNames[englishWordIndex[CurenglishWordIndex]][0].ToString().ToUpper()].length - 1);
                buttonVoice.AddListenerFun(ButtonVoiceFunc);
                b_wait = true;
                // Spins one frame at a time until Update clears b_wait.
                while (b_wait)
                {
                    yield return null;
                }
                buttonVoice.RemoveAllListenerFun();
                ChoiceLetter.ExitCurLetterSelectAction();

                yield return Glove.ShowFirstLetters();



                //读音
                yield return AudioManager.GetInstance().Play(
                    AudioManager.AudioType.Voice,
                    DicEnglishAudios[EnglishNames[englishWordIndex[CurenglishWordIndex]][0].ToString().ToUpper()],
                    DicChineseAudios[EnglishNames[englishWordIndex[CurenglishWordIndex]][0].ToString().ToUpper()]);

                yield return new WaitForSeconds(DicChineseAudios[EnglishNames[englishWordIndex[CurenglishWordIndex]][0].ToString().ToUpper()].length);

                //退出英文单词
                yield return englishword.ExitEnglishWords();
                // The index advances after each word: with ten words, positions 0 to 8 advance it
                // and position 9 ends the game.
                if (CurenglishWordIndex < englishWordIndex.Length - 1)
                {
                    CurenglishWordIndex++;
                    // Skipping is offered from the second word on, and only when this scene's
                    // LevelLock entry is already true.
                    if (CurenglishWordIndex == 1)
                    {
                        if (SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])
                        {
                            buttonSkip.AddListenerFun(ButtonSkipFuc);
                        }
                    }
                }
                else if (englishWordIndex.Length - 1 == CurenglishWordIndex)
                {
                    if (SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])
                    {
                        buttonSkip.RemoveAllListenerFun();
                    }
                    buttonBack.RemoveListenerFun();
                    //奖励水晶
                    Instantiate(CurcrystalPrefab);
                    yield return new WaitForSeconds(1);
                    if (b_dogvoice19)
                    {
                        b_dogvoice19 = false;
                        AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice19);
                    }
                    else
                    {
                        AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice20);
                    }
                    // This wait ends when Update sees a tap on an object named CurCrystal and
                    // starts ClickCrystal, which loads ClassRoom. The break then ends this
                    // coroutine.
                    b_wait = true;
                    while (b_wait)
                    {
                        yield return null;
                    }
                    break;
                }
                // Clears the answer between rounds; CreatCurSpriteList sets it again for the next
                // word.
                RightName = string.Empty;
            }
        }

        /// <summary>
        /// This method to create current spritelist.
        /// </summary>
        void CreatCurSpriteList()
        {
            // For "cat", RightName becomes "C" and CurSpriteList holds the C, A and T sprites in
            // order.
            RightName = EnglishNames[englishWordIndex[CurenglishWordIndex]][0].ToString().ToUpper();
            CurSpriteList.Clear();
            for (int a = 0; a < EnglishNames[englishWordIndex[CurenglishWordIndex]].Length; a++)
            {
                CurSpriteList.Add(DicLetterSprites[EnglishNames[englishWordIndex[CurenglishWordIndex]][a].ToString().ToUpper()]);
            }
        }

        /// <summary>
        /// This Method to initial sprite Dictionary.
        /// </summary>
        void InitSpriteDictionary()
        {
            // LetterSprites, EnglishAudios and ChineseAudios must be in A-to-Z order with at least
            // 26 entries each, since position a pairs with letterNames[a].
            for (int a = 0; a < letterNames.Length; a++)
            {
                DicLetterSprites.Add(letterNames[a], LetterSprites[a]);
                if (a != 20 || a != 23)
                {
                    DicLetterNameIndex.Add(letterNames[a], a);
                }
                DicEnglishAudios.Add(letterNames[a], EnglishAudios[a]);
                DicChineseAudios.Add(letterNames[a], ChineseAudios[a]);
            }
        }

        void ButtonSkipFuc()
        {
            buttonBack.RemoveListenerFun();
            buttonSkip.RemoveAllListenerFun();
            GameManager.GetInstance().IsButtonBack = false;
            ScenarioManager.GetInstance().LoadScene("ClassRoom");
        }
        void ButtonVoiceFunc()
        {
            buttonVoice.PlayCurVoice(DicEnglishAudios[EnglishNames[englishWordIndex[CurenglishWordIndex]][0].ToString().ToUpper()]);
        }

        /// <summary>
        /// Waits for the crystal's own Click routine. Only the first time, it sets this scene's
        /// LevelLock entry to true and saves, then loads ClassRoom.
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
            ScenarioManager.GetInstance().LoadScene("ClassRoom");
        }

        void Update()
        {
            if (b_wait)
            {
                // Press and release are split: the object under the pointer at press is stored,
                // and the answer is judged at release against that same object.
                if (Input.GetMouseButtonDown(0))
                {
                    cur_obj = RayCast._instance.Getfirst();
                    if (cur_obj != null)
                    {
                        AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio);
                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    if (cur_obj != null)
                    {
                        if (cur_obj.GetComponent<ChoiceLetter>() != null)
                        {
                            clickNum++;
                            ChoiceLetter tmpCurChoice = cur_obj.GetComponent<ChoiceLetter>();
                            if (tmpCurChoice.CurName.Equals(RightName))
                            {
                                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, rightaudio);
                                RightClickparticle.PlayParticle(null);
                                b_wait = false;
                                clickNum = 0;
                            }
                            else
                            {
                                // The first miss plays erroraudio1, the second and third play
                                // erroraudio2, and from the fourth on there is no error sound. The
                                // particles and the choice's animation still play on every miss.
                                if (clickNum == 1)
                                {
                                    AudioManager.GetInstance().Play(AudioManager.AudioType.sound, erroraudio1);
                                }
                                else if (clickNum > 1 && clickNum < 4)
                                {
                                    AudioManager.GetInstance().Play(AudioManager.AudioType.sound, erroraudio2);

                                }
                                ErrorClickparticle.PlayParticle(null);
                                tmpCurChoice.Click();
                                Debug.Log("Error");
                            }
                        }
                        // A crystal is recognised by its object name containing "CurCrystal".
                        // Clearing b_wait first stops further taps from being handled while
                        // ClickCrystal runs.
                        if (cur_obj.name.Contains("CurCrystal"))
                        {
                            b_wait = false;
                            StartCoroutine(ClickCrystal(cur_obj));
                        }
                    }
                    // Cleared on every release, so a release without a matching press does
                    // nothing.
                    cur_obj = null;
                }
            }
        }
    }
}
