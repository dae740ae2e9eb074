/*
 * Runs the learning loop for finals. Start indexes the final objects and panel tiles by name, then
 * starts Run. Run hints the first unlearned tile, waits for a tile tap, spawns four resource items
 * for that final, and waits for four item taps before it checks progress. b_wait is the handshake
 * between the two: Run sets it and yields, while Update or the click coroutines clear it.
 * panelFinalMap records which finals have had an item tapped. When every entry is true, the level
 * is unlocked and saved, a crystal appears, and tapping it loads LearnInitials.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BranoNex;
using UnityEngine.UI;

namespace WelvoNix
{
    public class LearnFinals : MonoBehaviour
    {
        public ButtonBack buttonBack;
        public ButtonSkip buttonSkip;
        public GameObject CurcrystalPrefab;

        private GameObject cur_obj;
        private bool b_wait = false;
        private string CurFinalName = string.Empty;//我当前点击的终声的名字
        /// <summary>
        /// Counts ResItem taps, not distinct items, so four taps on the same item also end a round.
        /// </summary>
        private int iLearnFinalNum = 0;//训练每个终声的次数，每次进入单个终声点击几个资源组件会改变
        private SpriteRenderer CurFinalSpRender;

        public GameObject mask;
        public GameObject[] ResItems;//存放3种资源组件的预制体
        /// <summary>
        /// Selects the ResItems prefab used for the next round and cycles back to 0 after the last
        /// one.
        /// </summary>
        private int iResItem;
        /// <summary>
        /// Gives one X position per spawned item, indexed by the spawn loop's j; all four items sit
        /// at y = -5.
        /// </summary>
        private float[] ResItemConeX = new float[] { -4f, -1.5f, 1.5f, 4f };
        public GameObject[] Finals;
        public Transform[] Panelfinals;
        private Dictionary<string, GameObject> FinalMap = new Dictionary<string, GameObject>();
        /// <summary>
        /// Keyed by panel tile name. A value becomes true once any ResItem whose CurLetterName
        /// equals that key is tapped.
        /// </summary>
        private Dictionary<string, bool> panelFinalMap = new Dictionary<string, bool>();
        /// <summary>
        /// Static, so it keeps its value across reloads of this scene: only the first completion in
        /// a session plays dogVoice28.
        /// </summary>
        private static bool b_first = true;//语音处理使用
        /// <summary>
        /// Keeps the skip listener from being added more than once per scene load.
        /// </summary>
        private bool b_skip = true;
        /// <summary>
        /// Stays false while ClickResItem runs, so further ResItem taps cannot start another one
        /// until it finishes.
        /// </summary>
        private bool b_clickResitem = true;
        private List<bool> curlist;
        /// <summary>
        /// Index in Panelfinals of the hinted tile. It is never reset, so each new search starts
        /// from the last hinted tile.
        /// </summary>
        private int curlistIndex = 0;

        public GameObject hintpoint;
        public ParticleSystem Clickparticle;
        public AudioClip clickaudio;
        public AudioClip dogVoice20;//我们一起来学习汉语吧。
        public AudioClip dogVoice28;//我们都学会了拼音啦。

        private int HashCode_One = Animator.StringToHash("One");
        private int HashCode_Loop = Animator.StringToHash("Loop");

        /// <summary>
        /// Registered by Run only when this level is already unlocked. It removes the listeners of
        /// both buttons before loading LearnInitials.
        /// </summary>
        private void ButtonSkipFuc()
        {
            buttonBack.RemoveListenerFun();
            buttonSkip.RemoveAllListenerFun();

            GameManager.GetInstance().IsButtonBack = false;
            ScenarioManager.GetInstance().LoadScene("LearnInitials");
        }

        /// <summary>
        /// Clears b_wait only after the crystal's own click coroutine finishes, which releases
        /// Run's last wait.
        /// </summary>
        private IEnumerator ClickCrystal(GameObject crystal)
        {
            yield return crystal.GetComponent<CurCryStal>().Click();
            b_wait = false;
        }

        void Start()
        {
            // Final names must equal panel tile names, because Run looks up FinalMap with the
            // tapped tile's name.
            for (int i = 0; i < Finals.Length; i++)
                FinalMap.Add(Finals[i].name, Finals[i]);

            for (int i = 0; i < Panelfinals.Length; i++)
                panelFinalMap.Add(Panelfinals[i].name, false);

            curlist = new List<bool>(panelFinalMap.Values);

            StartCoroutine(Run());
        }

        void Update()
        {
            // Press and release are handled separately. The press picks the object by raycast and
            // gives sound, particle or shrink feedback. The release acts on that stored object,
            // even if the pointer has moved.
            if (b_wait && Input.GetMouseButtonDown(0))
            {
                cur_obj = RayCast._instance.Getfirst();
                if (cur_obj != null)
                {
                    // Only children of an object named panel count as tiles. ResItem and
                    // CurCrystal are matched only on objects without a parent.
                    if (cur_obj.transform.parent != null)
                    {
                        if (cur_obj.transform.parent.name == "panel")//点击了panel下的子物体
                        {
                            AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio);
                            Clickparticle.PlayParticle(null);
                        }
                    }
                    else if (cur_obj.name.Contains("ResItem"))//点击了ResItem预制体
                    {
                        AudioManager.GetInstance().Play(AudioManager.AudioType.sound, clickaudio);
                        cur_obj.transform.SetLocalScaleXY(0.9f, 0.9f);
                    }
                }
            }
            else if (b_wait && Input.GetMouseButtonUp(0))
            {
                if (cur_obj != null)
                {
                    if (cur_obj.transform.parent != null)
                    {
                        if (cur_obj.transform.parent.name == "panel")//点击了panel下的子物体
                        {
                            hintpoint.SetActive(false);
                            cur_obj.GetComponent<Animator>().SetTrigger(HashCode_One);
                            // Both values are stored before b_wait is cleared, because Run reads
                            // them as soon as it resumes.
                            CurFinalName = cur_obj.name;
                            CurFinalSpRender = cur_obj.GetComponent<SpriteRenderer>();

                            b_wait = false;
                        }
                    }
                    else if (cur_obj.name.Contains("ResItem"))//点击了ResItem预制体
                    {
                        cur_obj.transform.SetLocalScaleXY(1f, 1f);
                        if (b_clickResitem)
                        {
                            b_clickResitem = false;
                            StartCoroutine(ClickResItem(cur_obj));

                            // Marks the item's final as learned on its first tap; later taps leave
                            // it true.
                            if (!panelFinalMap[cur_obj.GetComponent<ResItemBase>().CurLetterName])
                                panelFinalMap[cur_obj.GetComponent<ResItemBase>().CurLetterName] = true;
                        }
                    }
                    else if (cur_obj.name.Contains("CurCrystal"))//点击了CurCrystal预制体
                    {
                        StartCoroutine(ClickCrystal(cur_obj));
                    }
                }
                cur_obj = null;
            }
        }

        /// <summary>
        /// Taps 1 to 3 start the voice without waiting for it, yield one frame, and count up, so
        /// taps are accepted again almost at once. Tap 4 (count 3) waits for the voice to end, then
        /// clears b_wait and resets the count, which ends the round.
        /// </summary>
        private IEnumerator ClickResItem(GameObject resItem)
        {
            if (iLearnFinalNum < 3)//前3次播放资源名字的发音
            {
                StartCoroutine(resItem.GetComponent<ResItemBase>().PlayLetterVoice());
                yield return null;
                iLearnFinalNum++;
            }
            else if (iLearnFinalNum == 3)//第4次等发音播放完后结束
            {
                yield return resItem.GetComponent<ResItemBase>().PlayLetterVoice();
                b_wait = false;
                iLearnFinalNum = 0;
            }
            b_clickResitem = true;
        }

        private IEnumerator Run()
        {
            // Turns on the tile animators one after another, 0.1 s apart.
            for (int i = 0; i < Panelfinals.Length; i++)
            {
                Panelfinals[i].GetComponent<Animator>().enabled = true;
                yield return new WaitForSeconds(0.1f);
            }

            while (true)
            {
                // Entry i is read as the flag of Panelfinals[i].
                curlist = new List<bool>(panelFinalMap.Values);

                // Skips learned tiles and stops at the first unlearned one, which gets the Loop
                // trigger and the hint marker. Example: flags [true, false, false] from index 0
                // stop at 1. If a different tile is tapped, the hinted tile stays false and is
                // hinted again next round.
                while (curlistIndex < curlist.Count)
                {
                    if (!curlist[curlistIndex])
                    {
                        Panelfinals[curlistIndex].GetComponent<Animator>().SetTrigger(HashCode_Loop);
                        hintpoint.SetActive(true);
                        hintpoint.transform.position = Panelfinals[curlistIndex].position;

                        break;
                    }
                    curlistIndex++;
                }

                // This wait ends when a panel tile is released in Update.
                b_wait = true;
                while (b_wait)
                    yield return null;

                // The tapped tile plays its animation, whether or not it is the hinted one.
                CurFinalSpRender.GetComponent<Animator>().SetTrigger(HashCode_One);

                //产生四个资源
                mask.SetActive(true);
                // Builds four items from the same prefab, each from the tapped final and its own
                // index j.
                for (int j = 0; j < 4; j++)
                {
                    var resItem = Instantiate(ResItems[iResItem]);
                    resItem.GetComponent<ResItemBase>().CreatFinal(FinalMap[CurFinalName], j);
                    resItem.transform.SetPositionXY(ResItemConeX[j], -5f);
                }

                // With three prefabs, successive rounds use 0, 1, 2, 0.
                if (iResItem < ResItems.Length - 1)
                    iResItem++;
                else if (iResItem == ResItems.Length - 1)
                    iResItem = 0;

                // This wait ends on the fourth ResItem tap, inside ClickResItem.
                b_wait = true;
                while (b_wait)
                    yield return null;

                curlist = new List<bool>(panelFinalMap.Values);

                int _index = 0;
                // _index stops at the first unlearned final. Reaching curlist.Count means every
                // final is learned.
                while (_index < curlist.Count)
                {
                    if (!curlist[_index])
                        break;
                    _index++;
                }

                if (_index != curlist.Count)
                {
                    mask.SetActive(false);
                    // Recolours the tapped tile: red becomes 108/255 and green 193/255, while blue
                    // and alpha are kept.
                    CurFinalSpRender.color = new Color(108 / 255f, 193 / 255f, CurFinalSpRender.color.b, CurFinalSpRender.color.a);

                    // Skip becomes available only if the saved data already marks this scene's
                    // level as unlocked, and only once.
                    if (b_skip && SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])//当前情景是否满足通关条件
                    {

                        b_skip = false;
                        buttonSkip.AddListenerFun(ButtonSkipFuc);
                    }
                }
                else
                {
                    // On a first completion the unlock flag is set, checked and saved. On a repeat
                    // completion, the skip listener added earlier is removed instead.
                    buttonBack.RemoveListenerFun();

                    if (!SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName]){
                        //切换解锁场景
                        SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName] = true;
                        SaveManager.GetInstance().PermanentData.DetectionPermanent();
                        SaveManager.GetInstance().SavePermanentData();
                    }
                    else
                    {
                        buttonSkip.RemoveAllListenerFun();
                    }


                    // The crystal sits at z = -2. Tapping it, through ClickCrystal, releases the
                    // wait below.
                    Instantiate(CurcrystalPrefab).transform.SetPositionZ(-2f);

                    yield return new WaitForSeconds(1f);

                    if (b_first)
                    {
                        b_first = false;
                        AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice28);//我们都学会了拼音啦。
                    }
                    else
                    {
                        AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice20);//我们一起来学习汉语吧。
                    }

                    b_wait = true;
                    while (b_wait)
                        yield return null;

                    GameManager.GetInstance().IsButtonBack = false;
                    ScenarioManager.GetInstance().LoadScene("LearnInitials");
                }

                // Both values are cleared for the next round; the next tile release sets them
                // again before Run uses them.
                CurFinalName = string.Empty;
                CurFinalSpRender = null;
            }
        }
    }
}
