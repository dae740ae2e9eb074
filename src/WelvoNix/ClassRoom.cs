/*
 * Drives a classroom menu where the player picks one of three themes (iChoiceId 1 to 3), sees a
 * closed book for it, opens it into a masked panel of lesson tiles, flips between themes, and taps
 * a tile to load a lesson scene. Start sets the opening state from a static first-run flag, saved
 * progress flags and GameManager's back-navigation data, then wires the theme buttons. Most
 * handlers remove their own listeners before starting an animation coroutine, and the coroutine
 * adds the next set only when it finishes, so taps during animations do nothing.
 * MaskAnimatorShowIng and MaskAnimatorExiting alternate, and b_btnNext blocks closing the panel
 * while IenButtonNext redraws the tiles. The shared state is iChoiceId, which indexes the sprite
 * arrays as iChoiceId - 1 and the tile sprite dictionary directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BranoNex;
using UnityEngine;
using UnityEngine.UI;
namespace WelvoNix
{
    public class ClassRoom : MonoBehaviour
    {
        public AudioClip BGM;
        /// <summary>
        /// Tile handlers ignore clicks while its B_holdDown is false, and call its
        /// RemoveListenerFun before loading a lesson scene.
        /// </summary>
        public ButtonHome buttonHome;
        /// <summary>
        /// Static, so once the first Start clears it, it stays false for the rest of the process.
        /// Later entries to this scene take the else branch in Start and consult GameManager
        /// instead.
        /// </summary>
        private static bool b_first = true;
        /// <summary>
        /// 狗
        /// </summary>
        public DogUGUI dog;
        /// <summary>
        /// 数学
        /// </summary>
        public Button ButtonMath;
        /// <summary>
        /// 拼音
        /// </summary>
        public Button ButtonPinyin;
        /// <summary>
        /// 英语
        /// </summary>
        public Button ButtonEnglish;
        /// <summary>
        /// 数学选中
        /// </summary>
        public Image ButtonMath_choice;
        /// <summary>
        /// 拼音选中
        /// </summary>
        public Image ButtonPinyin_choice;
        /// <summary>
        /// 英语选中
        /// </summary>
        public Image ButtonEnglish_choice;
        /// <summary>
        /// 关闭书按钮
        /// </summary>
        public Button Button_bookCloseing;
        /// <summary>
        /// 书按钮皮肤{数学，拼音，英语}
        /// </summary>
        public Sprite[] BookCloseingSprites;
        /// <summary>
        /// Label on the closed book, rewritten with the theme name whenever iChoiceId changes.
        /// </summary>
        public Text BookCloseingText;
        /// <summary>
        /// 遮罩
        /// </summary>
        public GameObject Mask;
        /// <summary>
        /// 认识数字
        /// </summary>
        public Button Button_LearDigital;
        /// <summary>
        /// 比较大小
        /// </summary>
        public Button Button_Thansize;
        /// <summary>
        /// 学习加法
        /// </summary>
        public Button Button_LearnAddition;
        /// <summary>
        /// 学习减法
        /// </summary>
        public Button Button_LearnSubtraction;
        /// <summary>
        /// 打开按钮
        /// </summary>
        public Button Button_bookOpening;
        /// <summary>
        /// 书按钮2{数学，拼音，英语}
        /// </summary>
        public Sprite[] BookOpeningSprites;
        /// <summary>
        /// 按钮gameobjects
        /// </summary>
        public GameObject[] MaskButtonItems;
        /// <summary>
        /// 数学图集
        /// </summary>
        public Sprite[] MaskButtonSpriteMath;
        /// <summary>
        /// 拼音图集
        /// </summary>
        public Sprite[] MaskButtonSpritePinyin;
        /// <summary>
        /// 英文图集
        /// </summary>
        public Sprite[] MaskButtonSpriteEnglish;
        /// <summary>
        /// 右翻
        /// </summary>
        public GameObject ButtonNext;
        /// <summary>
        /// 左翻
        /// </summary>
        public GameObject ButtonLast;
        /// <summary>
        /// 点击声音
        /// </summary>
        public AudioClip clickaudio;
        /// <summary>
        /// 点击特效
        /// </summary>
        public ParticleSystem clickparicle;
        /// <summary>
        /// 气泡
        /// </summary>
        public GameObject HintPoint;
        /// <summary>
        /// Greeting used only on the first-ever visit, which is tracked by the saved
        /// b_firstClassRoom flag.
        /// </summary>
        public AudioClip dogvoice1;
        /// <summary>
        /// Greeting used on every other visit that does not arrive through back navigation.
        /// </summary>
        public AudioClip dogvoice2;
        /// <summary>
        /// 记录选中的theme
        /// </summary>
        private int iChoiceId = -1;
        /// <summary>
        /// 按钮打开动画ID
        /// </summary>
        private int ButtonBookCloseanimaId = Animator.StringToHash("play");
        /// <summary>
        /// 遮罩动画
        /// </summary>
        private int MaskAnimatorShow = Animator.StringToHash("Show");
        /// <summary>
        /// 遮罩动画
        /// </summary>
        private int MaskAnimatorExit = Animator.StringToHash("Exit");
        /// <summary>
        /// 遮罩按钮X坐标
        /// </summary>
        private float[] MaskButtonItem_CurPosX12 = new float[] { -499, -137, 176, 445 };
        /// <summary>
        /// 遮罩按钮Y坐标1
        /// </summary>
        private float[] MaskButtonItem_CurPosY12 = new float[] { 190, 328, 301, 215 };
        /// <summary>
        /// 遮罩按钮X坐标
        /// </summary>
        private float[] MaskButtonItem_CurPosX3 = new float[] { -380, 0, 380 };
        /// <summary>
        /// 遮罩按钮Y坐标
        /// </summary>
        private float[] MaskButtonItem_CurPosY3 = new float[] { 190, 307, 190 };
        /// <summary>
        /// 记录三张皮肤
        /// </summary>
        private Dictionary<int, Sprite[]> MaskButtonSprites = new Dictionary<int, Sprite[]>();
        /// <summary>
        /// 控制左翻右翻按钮延迟
        /// </summary>
        private bool b_btnNext = true;
        /// <summary>
        /// Lesson title clips per theme, indexed by tile position: the four tile handlers read
        /// indices 0 to 3 for math and pinyin, and indices 0 to 2 for English.
        /// </summary>
        public AudioClip[] mathInTitles;
        public AudioClip[] pyinInTitles;
        public AudioClip[] englishInTitles;
        /// <summary>
        /// Theme names spoken when a theme is chosen by its button or reached by a page turn.
        /// </summary>
        public AudioClip mathtitle;
        public AudioClip pyintitle;
        public AudioClip englishtitle;
        /// <summary>
        /// Keys 1, 2 and 3 match the values of iChoiceId, so MaskButtonSprites[iChoiceId] gives the
        /// current theme's tile sprites. Filling the dictionary in Awake makes it ready before
        /// Start or any click reads it.
        /// </summary>
        void Awake()
        {
            MaskButtonSprites.Add(1, MaskButtonSpriteMath);
            MaskButtonSprites.Add(2, MaskButtonSpritePinyin);
            MaskButtonSprites.Add(3, MaskButtonSpriteEnglish);
        }
        /// <summary>
        /// Runs as a coroutine. On the greeting paths it waits one frame after the greeting starts
        /// before adding the theme button listeners, so no theme can be picked in the scene's first
        /// frame.
        /// </summary>
        IEnumerator Start()
        {
            // Background music is played at volume 0.3.
            AudioManager.GetInstance().Play(AudioManager.AudioType.BGM, BGM, 0.3f);
            if(b_first)
            {
                b_first = false;
                // The flag is cleared and saved at once, so the first-visit greeting plays only
                // once, even across sessions.
                if (SaveManager.GetInstance().PermanentData.b_firstClassRoom)
                {
                    SaveManager.GetInstance().PermanentData.b_firstClassRoom = false;
                    SaveManager.GetInstance().SavePermanentData();
                    StartCoroutine(dog.Talk(new DogUGUI.DogState(DogUGUI.D_Type.type_b, DogUGUI.d_st.Talk2_b, DogUGUI.Direct.right),
                                    new DogUGUI.DogState(DogUGUI.D_Type.type_b, DogUGUI.d_st.Stand1_b, DogUGUI.Direct.right), dogvoice1));
                    HintPoint.SetActive(true);
                    HintPoint.transform.position = ButtonMath.transform.position;
                }
                else
                {
                    StartCoroutine(dog.Talk(new DogUGUI.DogState(DogUGUI.D_Type.type_b, DogUGUI.d_st.Talk2_b, DogUGUI.Direct.right),
                                    new DogUGUI.DogState(DogUGUI.D_Type.type_b, DogUGUI.d_st.Stand1_b, DogUGUI.Direct.right), dogvoice2));
                    HintPoint.SetActive(true);
                    // The hint bubble goes to the first theme whose saved flag is still false,
                    // checked in the order b_belvavel, b_xpy, b_xEnglish. For example, with
                    // b_belvavel true and b_xpy false, it sits on the pinyin button.
                    if (!SaveManager.GetInstance().PermanentData.b_belvavel)
                    {
                        HintPoint.transform.position = ButtonMath.transform.position;
                    }
                    else if (!SaveManager.GetInstance().PermanentData.b_xpy)
                    {
                        HintPoint.transform.position = ButtonPinyin.transform.position;
                    }
                    else if (!SaveManager.GetInstance().PermanentData.b_xEnglish)
                    {
                        HintPoint.transform.position = ButtonEnglish.transform.position;
                    }
                    else
                    {
                        // Random.Range with int arguments excludes the upper bound, so curRandno
                        // is 1, 2 or 3 and exactly one of the three branches runs.
                        int curRandno = UnityEngine.Random.Range(1, 4);
                        if (curRandno == 1)
                        {
                            HintPoint.transform.position = ButtonMath.transform.position;
                        }
                        else if (curRandno == 2)
                        {
                            HintPoint.transform.position = ButtonPinyin.transform.position;
                        }
                        else if (curRandno == 3)
                        {
                            HintPoint.transform.position = ButtonEnglish.transform.position;
                        }
                    }
                }
                yield return null;
                MathPinyinEnglishAddButtonClick();
            }
            else
            {
                // A normal later entry repeats the dogvoice2 greeting and hint placement of the
                // first-run path. When GameManager.IsButtonBack is true, the book is instead
                // reopened for the theme of the lesson just left.
                if (!GameManager.GetInstance().IsButtonBack)
                {
                    StartCoroutine(dog.Talk(new DogUGUI.DogState(DogUGUI.D_Type.type_b, DogUGUI.d_st.Talk2_b, DogUGUI.Direct.right),
                                    new DogUGUI.DogState(DogUGUI.D_Type.type_b, DogUGUI.d_st.Stand1_b, DogUGUI.Direct.right), dogvoice2));
                    HintPoint.SetActive(true);
                    if (!SaveManager.GetInstance().PermanentData.b_belvavel)
                    {
                        HintPoint.transform.position = ButtonMath.transform.position;
                    }
                    else if (!SaveManager.GetInstance().PermanentData.b_xpy)
                    {
                        HintPoint.transform.position = ButtonPinyin.transform.position;
                    }
                    else if (!SaveManager.GetInstance().PermanentData.b_xEnglish)
                    {
                        HintPoint.transform.position = ButtonEnglish.transform.position;
                    }
                    else
                    {
                        int curRandno = UnityEngine.Random.Range(1, 4);
                        if (curRandno == 1)
                        {
                            HintPoint.transform.position = ButtonMath.transform.position;
                        }
                        else if (curRandno == 2)
                        {
                            HintPoint.transform.position = ButtonPinyin.transform.position;
                        }
                        else if (curRandno == 3)
                        {
                            HintPoint.transform.position = ButtonEnglish.transform.position;
                        }
                    }
                    yield return null;
                    MathPinyinEnglishAddButtonClick();
                }
                else
                {
                    // The case groups mirror the scenes that the tile handlers load. For example,
                    // returning from "MonkeyMountain" sets iChoiceId to 2, marks pinyin as
                    // selected and opens its tile panel with no greeting or hint. A LastName that
                    // matches no case shows no book and adds no listeners.
                    switch (GameManager.GetInstance().LastName)
                    {
                        case "LearnDigital":
                        case "ThanSize"://比大小
                        case "LearnAddition":
                        case "LearnSubtraction":
                            HintPoint.SetActive(false);
                            // Fill amounts are set instantly here, while the tap handlers lerp the
                            // chosen indicator.
                            ButtonMath_choice.fillAmount = 1;
                            ButtonPinyin_choice.fillAmount = 0;
                            ButtonEnglish_choice.fillAmount = 0;
                            iChoiceId = 1;
                            Button_bookCloseing.GetComponent<Image>().sprite = BookCloseingSprites[iChoiceId - 1];
                            BookCloseingText.text = "数  学";
                            StartCoroutine(MaskAnimatorShowIng());
                            break;
                        case "LearnFinals":
                        case "LearnInitials":
                        case "MonkeyMountain":
                        case "MonkeyRive":
                            HintPoint.SetActive(false);
                            ButtonMath_choice.fillAmount = 0;
                            ButtonPinyin_choice.fillAmount = 1;
                            ButtonEnglish_choice.fillAmount = 0;
                            iChoiceId = 2;
                            Button_bookCloseing.GetComponent<Image>().sprite = BookCloseingSprites[iChoiceId - 1];
                            BookCloseingText.text = "拼  音";
                            StartCoroutine(MaskAnimatorShowIng());
                            break;
                        case "LearnEnglish":
                        case "DessertStation":
                        case "ClipBiscuits":
                            HintPoint.SetActive(false);
                            ButtonMath_choice.fillAmount = 0;
                            ButtonPinyin_choice.fillAmount = 0;
                            ButtonEnglish_choice.fillAmount = 1;
                            iChoiceId = 3;
                            Button_bookCloseing.GetComponent<Image>().sprite = BookCloseingSprites[iChoiceId - 1];
                            BookCloseingText.text = "English";
                            StartCoroutine(MaskAnimatorShowIng());
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Removes the book-close and all theme listeners first, so no second selection can start
        /// while MaskAnimatorShowIng runs; they come back only through MaskAnimatorExiting. The
        /// chosen indicator lerps to full through MyExtension.FillAmountLerp while the other two
        /// clear at once. iChoiceId must be set before the sprite lookup and before the coroutine
        /// starts, because the coroutine reads it again after its waits.
        /// </summary>
        void ButtonMathFuc()
        {
            HintPoint.SetActive(false);
            Button_bookCloseing.onClick.RemoveListener(Button_bookCloseFuc);
            MathPinyinEnglishRemoveButtonClick();
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
            StartCoroutine(MyExtension.FillAmountLerp(ButtonMath_choice, 1f));
            ButtonPinyin_choice.fillAmount = 0;
            ButtonEnglish_choice.fillAmount = 0;
            iChoiceId = 1;
            Button_bookCloseing.GetComponent<Image>().sprite = BookCloseingSprites[iChoiceId - 1];
            BookCloseingText.text = "数  学";
            StartCoroutine(MaskAnimatorShowIng());
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, mathtitle, 1);
        }
        /// <summary>
        /// Same sequence as ButtonMathFuc, for theme 2 with the pinyin title clip.
        /// </summary>
        void ButtonPinyinFuc()
        {
            HintPoint.SetActive(false);
            Button_bookCloseing.onClick.RemoveListener(Button_bookCloseFuc);
            MathPinyinEnglishRemoveButtonClick();
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
            ButtonMath_choice.fillAmount = 0;
            StartCoroutine(MyExtension.FillAmountLerp(ButtonPinyin_choice, 1f));
            ButtonEnglish_choice.fillAmount = 0;
            iChoiceId = 2;
            Button_bookCloseing.GetComponent<Image>().sprite = BookCloseingSprites[iChoiceId - 1];
            BookCloseingText.text = "拼  音";
            StartCoroutine(MaskAnimatorShowIng());
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, pyintitle, 1);
        }
        /// <summary>
        /// Same sequence as ButtonMathFuc, for theme 3 with the English title clip.
        /// </summary>
        void ButtonEnglishFuc()
        {
            HintPoint.SetActive(false);
            Button_bookCloseing.onClick.RemoveListener(Button_bookCloseFuc);
            MathPinyinEnglishRemoveButtonClick();
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
            ButtonMath_choice.fillAmount = 0;
            ButtonPinyin_choice.fillAmount = 0;
            StartCoroutine(MyExtension.FillAmountLerp(ButtonEnglish_choice, 1f));
            iChoiceId = 3;
            Button_bookCloseing.GetComponent<Image>().sprite = BookCloseingSprites[iChoiceId - 1];
            BookCloseingText.text = "English";
            StartCoroutine(MaskAnimatorShowIng());
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, englishtitle, 1);
        }
        /// <summary>
        /// Called from the greeting paths in Start and at the end of MaskAnimatorExiting, each time
        /// after the theme listeners have been removed or never added.
        /// </summary>
        void MathPinyinEnglishAddButtonClick()
        {
            ButtonMath.onClick.AddListener(ButtonMathFuc);
            ButtonPinyin.onClick.AddListener(ButtonPinyinFuc);
            ButtonEnglish.onClick.AddListener(ButtonEnglishFuc);
        }
        void MathPinyinEnglishRemoveButtonClick()
        {
            ButtonMath.onClick.RemoveListener(ButtonMathFuc);
            ButtonPinyin.onClick.RemoveListener(ButtonPinyinFuc);
            ButtonEnglish.onClick.RemoveListener(ButtonEnglishFuc);
        }
        /// <summary>
        /// Plays the closed-book animation, swaps in the opened-book sprites, plays the mask
        /// animation, then shows the theme's tiles one at a time. Each wait length is read from the
        /// Animator's current state instead of being fixed.
        /// </summary>
        IEnumerator MaskAnimatorShowIng()
        {
            // If the close-book object is inactive, activating it lets its Animator start;
            // otherwise the "play" trigger is fired on it.
            if (!Button_bookCloseing.gameObject.activeSelf)
            {
                Button_bookCloseing.gameObject.SetActive(true);
            }
            else
            {
                Button_bookCloseing.GetComponent<Animator>().SetTrigger(ButtonBookCloseanimaId);
            }
            // The frame yield lets the Animator enter its new state, so
            // GetCurrentAnimatorStateInfo(0).length then gives that state's length for the wait.
            yield return null;
            yield return new WaitForSeconds(Button_bookCloseing.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
            // After the book animation, both book buttons take the opened-book sprite of the
            // current theme.
            Button_bookCloseing.GetComponent<Image>().sprite = BookOpeningSprites[iChoiceId - 1];
            Button_bookOpening.GetComponent<Image>().sprite = BookOpeningSprites[iChoiceId - 1];
            if (!Mask.activeSelf)
            {
                Mask.SetActive(true);
            }
            else
            {
                Mask.GetComponent<Animator>().SetTrigger(MaskAnimatorShow);
            }
            // Another frame passes so the mask Animator's state length is read after the Show
            // transition. The closed book is hidden while the mask animates.
            yield return null;
            Button_bookCloseing.gameObject.SetActive(false);
            yield return new WaitForSeconds(Mask.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
            // Tiles appear 0.1 s apart, and the theme's sprite count sets how many, so that count
            // must not exceed MaskButtonItems.Length or the matching position array. Theme 3 uses
            // the three-slot layout and themes 1 and 2 the four-slot one, applied to each tile's
            // parent; for example, theme 3 tile 1 goes to local (0, 307).
            for (int i = 0; i < MaskButtonSprites[iChoiceId].Length; i++)
            {
                MaskButtonItems[i].GetComponent<Image>().sprite = MaskButtonSprites[iChoiceId][i];
                if (iChoiceId != 3)
                {
                    MyExtension.SetLocalPositionXY(MaskButtonItems[i].transform.parent, MaskButtonItem_CurPosX12[i], MaskButtonItem_CurPosY12[i]);
                }
                else
                {
                    MyExtension.SetLocalPositionXY(MaskButtonItems[i].transform.parent, MaskButtonItem_CurPosX3[i], MaskButtonItem_CurPosY3[i]);
                }
                MaskButtonItems[i].SetActive(true);
                yield return new WaitForSeconds(0.1f);
            }
            // Tile, open-book and mask listeners and the page-turn buttons arrive only after the
            // last tile, so a lesson cannot be picked or the panel closed while tiles are still
            // appearing.
            DigitalThansizeAdditionSubtractionAddButtonClick();
            Button_bookOpening.onClick.AddListener(Button_bookOpenFuc);
            Mask.GetComponent<Button>().onClick.AddListener(ButtonMaskFuc);
            ButtonNext.SetActive(true);
            ButtonLast.SetActive(true);
        }
        /// <summary>
        /// Does nothing while buttonHome.B_holdDown is false. Otherwise it strips the home, tile,
        /// open-book and mask listeners so nothing else reacts during the scene load, plays the
        /// click and the theme's index-0 title, and loads the first lesson scene of the current
        /// theme. An iChoiceId outside 1 to 3 loads nothing.
        /// </summary>
        void Button_LearDigitalFuc()
        {
            if (!buttonHome.B_holdDown)
            {
                return;
            }
            buttonHome.RemoveListenerFun();
            DigitalThansizeAdditionSubtractionRemoveButtonClick();
            Button_bookOpening.onClick.RemoveListener(Button_bookOpenFuc);
            Mask.GetComponent<Button>().onClick.RemoveListener(ButtonMaskFuc);
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
            if (iChoiceId == 1)
            {
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, mathInTitles[0], 1);
                ScenarioManager.GetInstance().LoadScene("LearnDigital");
            }
            else if (iChoiceId == 2)
            {
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, pyinInTitles[0], 1);
                ScenarioManager.GetInstance().LoadScene("LearnFinals");
            }
            else if (iChoiceId == 3)
            {
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, englishInTitles[0], 1);
                ScenarioManager.GetInstance().LoadScene("LearnEnglish");
            }
        }
        /// <summary>
        /// Second tile, using title index 1. The math branch runs LoadScene as a coroutine and
        /// passes the title clip's length with the scene name; the other branches call LoadScene
        /// directly.
        /// </summary>
        void Button_ThansizeFuc()
        {
            if (!buttonHome.B_holdDown)
            {
                return;
            }
            buttonHome.RemoveListenerFun();
            DigitalThansizeAdditionSubtractionRemoveButtonClick();
            Button_bookOpening.onClick.RemoveListener(Button_bookOpenFuc);
            Mask.GetComponent<Button>().onClick.RemoveListener(ButtonMaskFuc);
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
            if (iChoiceId == 1)
            {
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, mathInTitles[1], 1);
                StartCoroutine( ScenarioManager.GetInstance().LoadScene("ThanSize", mathInTitles[1].length));
            }
            else if (iChoiceId == 2)
            {
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, pyinInTitles[1], 1);
                ScenarioManager.GetInstance().LoadScene("LearnInitials");
            }
            else if (iChoiceId == 3)
            {
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, englishInTitles[1], 1);
                ScenarioManager.GetInstance().LoadScene("DessertStation");
            }
        }
        /// <summary>
        /// Third tile, using title index 2, with the same guard and listener removals as the first
        /// tile.
        /// </summary>
        void Button_LearnAdditionFuc()
        {
            if (!buttonHome.B_holdDown)
            {
                return;
            }
            buttonHome.RemoveListenerFun();
            DigitalThansizeAdditionSubtractionRemoveButtonClick();
            Button_bookOpening.onClick.RemoveListener(Button_bookOpenFuc);
            Mask.GetComponent<Button>().onClick.RemoveListener(ButtonMaskFuc);
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
            if (iChoiceId == 1)
            {
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, mathInTitles[2], 1);
                ScenarioManager.GetInstance().LoadScene("LearnAddition");
            }
            else if (iChoiceId == 2)
            {
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, pyinInTitles[2], 1);
                ScenarioManager.GetInstance().LoadScene("MonkeyMountain");
            }
            else if (iChoiceId == 3)
            {
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, englishInTitles[2], 1);
                ScenarioManager.GetInstance().LoadScene("ClipBiscuits");
            }
        }
        void Button_LearnSubtractionFuc()
        {
            if (!buttonHome.B_holdDown)
            {
                return;
            }
            buttonHome.RemoveListenerFun();
            DigitalThansizeAdditionSubtractionRemoveButtonClick();
            Button_bookOpening.onClick.RemoveListener(Button_bookOpenFuc);
            Mask.GetComponent<Button>().onClick.RemoveListener(ButtonMaskFuc);
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
            if (iChoiceId == 1)
            {
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, mathInTitles[3], 1);
                ScenarioManager.GetInstance().LoadScene("LearnSubtraction");
            }
            else if (iChoiceId == 2)
            {
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, pyinInTitles[3], 1);
                ScenarioManager.GetInstance().LoadScene("MonkeyRive");
            }
            else if (iChoiceId == 3)
            {

            }
        }
        /// <summary>
        /// The four tile buttons are shared by all themes; each handler picks its scene from
        /// iChoiceId at click time.
        /// </summary>
        void DigitalThansizeAdditionSubtractionAddButtonClick()
        {
            Button_LearDigital.onClick.AddListener(Button_LearDigitalFuc);
            Button_Thansize.onClick.AddListener(Button_ThansizeFuc);
            Button_LearnAddition.onClick.AddListener(Button_LearnAdditionFuc);
            Button_LearnSubtraction.onClick.AddListener(Button_LearnSubtractionFuc);
        }
        void DigitalThansizeAdditionSubtractionRemoveButtonClick()
        {
            Button_LearDigital.onClick.RemoveListener(Button_LearDigitalFuc);
            Button_Thansize.onClick.RemoveListener(Button_ThansizeFuc);
            Button_LearnAddition.onClick.RemoveListener(Button_LearnAdditionFuc);
            Button_LearnSubtraction.onClick.RemoveListener(Button_LearnSubtractionFuc);
        }
        void Button_bookOpenFuc()
        {
            // A page turn still running would show its tiles again over the closed book.
            if (!b_btnNext)
            {
                return;
            }
            // Removing the listeners before MaskAnimatorExiting means a second tap, or a tap on
            // the mask, cannot start a second exit.
            DigitalThansizeAdditionSubtractionRemoveButtonClick();
            Button_bookOpening.onClick.RemoveListener(Button_bookOpenFuc);
            Mask.GetComponent<Button>().onClick.RemoveListener(ButtonMaskFuc);
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
            StartCoroutine(MaskAnimatorExiting());
        }
        /// <summary>
        /// Reopens the panel for the theme already held in iChoiceId, whereas the theme handlers
        /// change it first. It removes the same listeners as a theme tap, so the menu stays inert
        /// until MaskAnimatorShowIng adds the tile listeners.
        /// </summary>
        void Button_bookCloseFuc()
        {
            HintPoint.SetActive(false);
            Button_bookCloseing.onClick.RemoveListener(Button_bookCloseFuc);
            MathPinyinEnglishRemoveButtonClick();
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
            StartCoroutine(MaskAnimatorShowIng());
        }
        /// <summary>
        /// A tap on the mask outside the tiles closes the panel the same way as tapping the opened
        /// book, plus a click particle. The b_btnNext guard blocks it during a page turn.
        /// </summary>
        void ButtonMaskFuc()
        {
            if (!b_btnNext)
            {
                return;
            }
            DigitalThansizeAdditionSubtractionRemoveButtonClick();
            Button_bookOpening.onClick.RemoveListener(Button_bookOpenFuc);
            Mask.GetComponent<Button>().onClick.RemoveListener(ButtonMaskFuc);
            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
            MyExtension.PlayParticle(clickparicle, null);
            StartCoroutine(MaskAnimatorExiting());
        }
        /// <summary>
        /// Hides the page-turn buttons first so no page turn can start during the exit. It then
        /// hides every item in MaskButtonItems 0.1 s apart (four items take 0.4 s), fires Exit, and
        /// waits one frame plus the state length. Finally it restores the closed book with the
        /// theme's closed sprite and re-adds the theme and book-close listeners.
        /// </summary>
        IEnumerator MaskAnimatorExiting()
        {
            ButtonNext.SetActive(false);
            ButtonLast.SetActive(false);
            for (int i = 0; i < MaskButtonItems.Length; i++)
            {
                MaskButtonItems[i].SetActive(false);
                yield return new WaitForSeconds(0.1f);
            }
            Mask.GetComponent<Animator>().SetTrigger(MaskAnimatorExit);
            yield return null;
            yield return new WaitForSeconds(Mask.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
            Button_bookCloseing.gameObject.SetActive(true);
            Button_bookCloseing.GetComponent<Image>().sprite = BookCloseingSprites[iChoiceId - 1];
            MathPinyinEnglishAddButtonClick();
            Button_bookCloseing.onClick.AddListener(Button_bookCloseFuc);
        }
        /// <summary>
        /// Public, and no listener for it is added in this class. Clearing b_btnNext drops repeat
        /// taps until IenButtonNext sets it back at its end.
        /// </summary>
        public void ButtonNextFuc()
        {
            if (b_btnNext)
            {
                b_btnNext = false;
                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
                StartCoroutine(IenButtonNext(true));
            }
        }
        /// <summary>
        /// Mirror of ButtonNextFuc that turns the page backwards; it shares the same b_btnNext
        /// flag, so the two cannot overlap.
        /// </summary>
        public void ButtonLastFuc()
        {
            if (b_btnNext)
            {
                b_btnNext = false;
                AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio, 1);
                StartCoroutine(IenButtonNext(false));
            }
        }
        /// <summary>
        /// Hides all tiles 0.05 s apart and moves iChoiceId with wrap-around. It then updates the
        /// spoken title, indicators, label and book sprites, and reshows the new theme's tiles at
        /// the same spacing. Forward from 2 gives 3 and from 3 gives 1; backward from 1 gives 3.
        /// </summary>
        IEnumerator IenButtonNext(bool b_direct)
        {
            for (int i = 0; i < MaskButtonItems.Length; i++)
            {
                MaskButtonItems[i].SetActive(false);
                yield return new WaitForSeconds(0.05f);
            }
            if (b_direct)
            {
                if (iChoiceId < 3)
                {
                    iChoiceId++;
                }
                else if (iChoiceId == 3)
                {
                    iChoiceId = 1;
                }

            }
            else
            {
                if (iChoiceId > 1)
                {
                    iChoiceId--;
                }
                else if (iChoiceId == 1)
                {
                    iChoiceId = 3;
                }
            }
            switch (iChoiceId)
            {
                case 1:
                    AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, mathtitle, 1f);
                    ButtonMath_choice.fillAmount = 1;
                    ButtonPinyin_choice.fillAmount = 0;
                    ButtonEnglish_choice.fillAmount = 0;
                    BookCloseingText.text = "数  学";
                    break;
                case 2:
                    AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, pyintitle, 1);
                    ButtonMath_choice.fillAmount = 0;
                    ButtonPinyin_choice.fillAmount = 1;
                    ButtonEnglish_choice.fillAmount = 0;
                    BookCloseingText.text = "拼  音";
                    break;
                case 3:
                    AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, englishtitle, 1);
                    ButtonMath_choice.fillAmount = 0;
                    ButtonPinyin_choice.fillAmount = 0;
                    ButtonEnglish_choice.fillAmount = 1;
                    BookCloseingText.text = "English";
                    break;
            }
            // The closed-book button also gets the opened sprite here, as in MaskAnimatorShowIng;
            // MaskAnimatorExiting swaps it back to BookCloseingSprites.
            Button_bookCloseing.GetComponent<Image>().sprite = BookOpeningSprites[iChoiceId - 1];
            Button_bookOpening.GetComponent<Image>().sprite = BookOpeningSprites[iChoiceId - 1];
            // Uses the same count rule and layout choice as MaskAnimatorShowIng, so switching
            // between theme 3 and the others moves the tiles between the three-slot and four-slot
            // positions.
            for (int i = 0; i < MaskButtonSprites[iChoiceId].Length; i++)
            {
                MaskButtonItems[i].GetComponent<Image>().sprite = MaskButtonSprites[iChoiceId][i];
                if (iChoiceId != 3)
                {
                    MyExtension.SetLocalPositionXY(MaskButtonItems[i].transform.parent, MaskButtonItem_CurPosX12[i], MaskButtonItem_CurPosY12[i]);
                }
                else
                {
                    MyExtension.SetLocalPositionXY(MaskButtonItems[i].transform.parent, MaskButtonItem_CurPosX3[i], MaskButtonItem_CurPosY3[i]);
                }
                MaskButtonItems[i].SetActive(true);
                yield return new WaitForSeconds(0.05f);
            }
            // Set back only after every tile has reappeared, so the page-turn, open-book and mask
            // handlers stay blocked for the whole turn.
            b_btnNext = true;
        }
    }
}
