/*
 * Runs the learning loop for initials. Start indexes the initials and panel tiles by name, then
 * starts Run. Run hints the first unlearned tile, waits for a tile tap, spawns one resource item
 * for that initial, and waits until that item is tapped and its voice has finished. Run sets
 * b_wait and yields; Update or the click coroutines clear it to let Run continue. panelInitalMap
 * records which initials have had their item tapped. When all are true, the level is unlocked and
 * saved, a crystal appears, and tapping it loads MonkeyMountain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BranoNex;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace WelvoNix
{
    public class LearnInitials : MonoBehaviour
    {
        public ButtonBack buttonBack;
        public ButtonSkip buttonSkip;
        public GameObject CurcrystalPrefab;

        private GameObject cur_obj;
        private bool b_wait = false;
        private string CurInitialName = string.Empty;//我当前点击的声母的名字
        private SpriteRenderer CurInitialSpRender;

        public GameObject mask;//放在了Canvas根节点下面
        public GameObject[] ResItems;//存放3种资源组件的预制体
        /// <summary>
        /// Index of the prefab for the next item. Run advances it right after instantiating and
        /// wraps from Length - 1 back to 0.
        /// </summary>
        private int iResItem;
        public GameObject[] Initals;
        public Transform[] PanelInitals;
        /// <summary>
        /// Static, so it keeps its value across scene loads: the first completion in a session
        /// plays dogVoice19, later ones dogVoice28.
        /// </summary>
        private static bool b_first = true;//语音处理使用
        /// <summary>
        /// Keeps the skip listener from being added more than once.
        /// </summary>
        private bool b_skip = true;
        /// <summary>
        /// Stays false while ClickResItem runs, so repeated taps cannot start overlapping voices.
        /// </summary>
        private bool b_clickResitem = true;
        private Dictionary<string, GameObject> InitalMap = new Dictionary<string, GameObject>();
        /// <summary>
        /// Keyed by panel tile name. A value becomes true when an item whose CurLetterName equals
        /// that key is tapped.
        /// </summary>
        private Dictionary<string, bool> panelInitalMap = new Dictionary<string, bool>();
        private List<bool> curlist;
        /// <summary>
        /// Index of the hinted tile in PanelInitals. It is kept across rounds, so each search
        /// restarts from it.
        /// </summary>
        private int curlistIndex = 0;

        public GameObject hintpoint;
        public ParticleSystem Clickparticle;
        public AudioClip clickaudio;
        public AudioClip dogVoice19;//我们一起来学习声母吧。
        public AudioClip dogVoice28;//我们都学会了拼音啦。

        private int HashCode_One = Animator.StringToHash("One");
        private int HashCode_Loop = Animator.StringToHash("Loop");

        /// <summary>
        /// Added by Run only when the level is already unlocked. It clears the listeners of both
        /// buttons, then loads MonkeyMountain.
        /// </summary>
        private void ButtonSkipFuc()
        {
            buttonBack.RemoveListenerFun();
            buttonSkip.RemoveAllListenerFun();

            GameManager.GetInstance().IsButtonBack = false;
            ScenarioManager.GetInstance().LoadScene("MonkeyMountain");
        }

        /// <summary>
        /// Clears b_wait only after the crystal's click coroutine completes, which releases Run's
        /// final wait.
        /// </summary>
        private IEnumerator ClickCrystal(GameObject crystal)
        {
            yield return crystal.GetComponent<CurCryStal>().Click();
            b_wait = false;
        }

        void Start()
        {
            // Initial names must equal panel tile names, because Run uses the tapped tile's name
            // as the key.
            for (int i = 0; i < Initals.Length; i++)
                InitalMap.Add(Initals[i].name, Initals[i]);

            for (int i = 0; i < PanelInitals.Length; i++)
                panelInitalMap.Add(PanelInitals[i].name, false);

            StartCoroutine(Run());
        }

        void Update()
        {
            // The press chooses the object by raycast and gives feedback. The release then acts on
            // that stored object, not on whatever is under the pointer at release.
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
                            // Both values are set before b_wait is cleared, because Run reads them
                            // as soon as it resumes.
                            CurInitialName = cur_obj.name;
                            CurInitialSpRender = cur_obj.GetComponent<SpriteRenderer>();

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

                            // Marks the initial as learned on its item's first tap.
                            if (!panelInitalMap[cur_obj.GetComponent<ResItemBase>().CurLetterName])
                                panelInitalMap[cur_obj.GetComponent<ResItemBase>().CurLetterName] = true;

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
        /// A single tap ends the round here. The voice plays to the end before b_wait is cleared
        /// and item taps are accepted again.
        /// </summary>
        private IEnumerator ClickResItem(GameObject resItem)
        {
            yield return resItem.GetComponent<ResItemBase>().PlayLetterVoice();
            b_wait = false;
            b_clickResitem = true;
        }

        private IEnumerator Run()
        {
            // Turns on the tile animators 0.1 s apart.
            for (int i = 0; i < PanelInitals.Length; i++)
            {
                PanelInitals[i].GetComponent<Animator>().enabled = true;
                yield return new WaitForSeconds(0.1f);
            }

            while (true)
            {
                // Entry i is read as the flag of PanelInitals[i].
                curlist = new List<bool>(panelInitalMap.Values);

                // Advances past learned tiles and stops at the first unlearned one, which gets the
                // Loop trigger and the hint marker. Example: flags [true, true, false] from index
                // 0 stop at 2.
                while (curlistIndex < curlist.Count)
                {
                    if (!curlist[curlistIndex])
                    {
                        PanelInitals[curlistIndex].GetComponent<Animator>().SetTrigger(HashCode_Loop);
                        hintpoint.SetActive(true);
                        hintpoint.transform.position = PanelInitals[curlistIndex].position;

                        break;
                    }
                    curlistIndex++;
                }

                // This wait ends when a panel tile is released.
                b_wait = true;
                while (b_wait)
                    yield return null;

                // Triggers the tapped tile, whether or not it is the hinted one.
                CurInitialSpRender.GetComponent<Animator>().SetTrigger(HashCode_One);


                //产生一个资源
                mask.SetActive(true);
                // Creates one item per round, centred at (0, -1). With three prefabs, successive
                // rounds use 0, 1, 2, 0.
                var resItem = Instantiate(ResItems[iResItem]);
                if (iResItem < ResItems.Length - 1)
                    iResItem++;
                else if (iResItem == ResItems.Length - 1)
                    iResItem = 0;

                resItem.GetComponent<ResItemBase>().CreatInitial(InitalMap[CurInitialName]);
                resItem.transform.SetPositionXY(0f, -1f);

                // This wait ends when ClickResItem finishes the tapped item's voice.
                b_wait = true;
                while (b_wait)
                    yield return null;


                curlist = new List<bool>(panelInitalMap.Values);

                int _index = 0;
                // Reaching curlist.Count means no initial is left unlearned.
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
                    CurInitialSpRender.color = new Color(108 / 255f, 193 / 255f, CurInitialSpRender.color.b, CurInitialSpRender.color.a);
                    // Skip appears only once, and only if the saved data already marks this level
                    // as unlocked.
                    if (b_skip && SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])//当前情景是否满足通关条件
                    {

                        b_skip = false;
                        buttonSkip.AddListenerFun(ButtonSkipFuc);
                    }
                }
                else
                {
                    buttonBack.RemoveListenerFun();

                    // On a first completion the unlock is set, checked and saved. On a repeat
                    // completion, the skip listener is dropped instead.
                    if (!SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName])
                    {
                        //切换解锁场景
                        SaveManager.GetInstance().PermanentData.LevelLock[buttonBack.CurSceneName] = true;
                        SaveManager.GetInstance().PermanentData.DetectionPermanent();
                        SaveManager.GetInstance().SavePermanentData();
                    }
                    else
                    {
                        buttonSkip.RemoveAllListenerFun();
                    }


                    // Tapping the crystal, through ClickCrystal, releases the wait below.
                    Instantiate(CurcrystalPrefab).transform.SetPositionZ(-2f);

                    yield return new WaitForSeconds(1f);

                    if (b_first)
                    {
                        b_first = false;
                        AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice19);//我们一起来学习声母吧。
                    }
                    else
                    {
                        AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, dogVoice28);//我们都学会了拼音啦。
                    }

                    b_wait = true;
                    while (b_wait)
                        yield return null;

                    GameManager.GetInstance().IsButtonBack = false;
                    ScenarioManager.GetInstance().LoadScene("MonkeyMountain");
                }

                // Both values are cleared for the next round; a tile release sets them again
                // before they are used.
                CurInitialName = string.Empty;
                CurInitialSpRender = null;
            }
        }
    }
}
