/*
 * Uses the same state enums, five DragonBones armatures and PlayAnimation logic as Dog, and adds a
 * hook for a Button on the same object and a voiced talk sequence. PlayAnimation records the
 * request, activates the armature that matches its D_Type, sets the facing through this object's X
 * scale and plays the named clip. Talk is a coroutine: it plays one state for the length of an
 * audio clip, then calls PlayAnimation again with a second state. Unlike Dog, it keeps no sorting
 * order, centre point or armature scaling.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;

namespace BranoNex
{
    public class DogUGUI : MonoBehaviour
    {
        /// <summary>
        /// Clip states are grouped per armature. A state plays only when paired with its own
        /// D_Type; with any other type, that type's armature is shown and no clip starts.
        /// </summary>
        public enum d_st   //已制作 1.4fen3_狗 2.b_狗 3.c_狗 4.z_狗 5.cRun_狗  
        {
            //1.4fen3_狗
            Stand_4fen3,     //stand_4fen3
            Talk_4fen3,      //talk_4fen3
            Talk_unhappy_4fen3,  //talk_unhappy_4fen3
            Walk_4fen3,      //walk_4fen3
            Smile_4fen3,     //smile_4fen3
            Stand_unhappy_4fen3,//stand_unhappy_4fen3
            //2.b_狗 
            Stand1_b,     //statnd1_b
            Stand2_b,     //stand2_b
            Talk1_b,      //Talk1_b
            Talk2_b,      //Talk2_b  
            Talk3_b,      //Talk3_b 
            Talk4_b,      //Talk4_b  
            Walk_b,       //walk_b
            //3.c_狗
            Stand_c,      //stand_c
            Talk_c,       //talk_c
            Walk_c,       //walk_c


            //4.z_狗
            Stand_z,      //stand_z
            Smile_Talk_z,    //smile_tale_z
            Smile_z,         //smile_z
            Happy_z,         //03_1_z
            HuiShou_z,       //02_z
            HappyHand_z,     //08_1_z
            HappyTalk_z,     //08_2_z

            //5.run_cRun
            run_cRun,        //run_cRun
        }
        public enum D_Type
        {
            type_4fen3 = 0,
            type_b,
            type_c,
            type_z,
            type_cRun,
        }
        public enum Direct
        {
            left = 0,
            right = 1,
        }
        /// <summary>
        /// Before the first PlayAnimation call, cur_st is default(DogState): type_4fen3,
        /// Stand_4fen3 and left, since left is 0. The constructor defaults to right instead.
        /// </summary>
        public struct DogState
        {
            public D_Type Dogtype;
            public d_st dog_st;
            public Direct direct;

            public DogState(D_Type _type, d_st _st, Direct _direct = Direct.right)
            {
                Dogtype = _type;
                dog_st = _st;
                direct = _direct;
            }

        }

        DogState cur_st, last_st;
        /// <summary>
        /// All five must be assigned, because PlayAnimation sets the active flag on every one of
        /// them each call.
        /// </summary>
        public DragonBones.UnityArmatureComponent DogArmature_4fen3, DogArmature_b, DogArmature_c, DogArmature_z, DogArmature_cRun;


        //设置动画
        public void PlayAnimation(DogState _st)
        {


            // Stored before the switch below, so GetRst returns this request even when no clip
            // matches it.
            cur_st = _st;

            // Leaves exactly the armature for the requested type active. A Dogtype outside the
            // five values changes nothing.
            if (cur_st.Dogtype == D_Type.type_4fen3)
            {
                DogArmature_4fen3.gameObject.SetActive(true);
                DogArmature_b.gameObject.SetActive(false);
                DogArmature_c.gameObject.SetActive(false);
                DogArmature_z.gameObject.SetActive(false);
                DogArmature_cRun.gameObject.SetActive(false);
            }
            else if (cur_st.Dogtype == D_Type.type_b)
            {
                DogArmature_4fen3.gameObject.SetActive(false);
                DogArmature_b.gameObject.SetActive(true);
                DogArmature_c.gameObject.SetActive(false);
                DogArmature_z.gameObject.SetActive(false);
                DogArmature_cRun.gameObject.SetActive(false);
            }
            else if (cur_st.Dogtype == D_Type.type_c)
            {
                DogArmature_4fen3.gameObject.SetActive(false);
                DogArmature_b.gameObject.SetActive(false);
                DogArmature_c.gameObject.SetActive(true);
                DogArmature_z.gameObject.SetActive(false);
                DogArmature_cRun.gameObject.SetActive(false);
            }
            else if (cur_st.Dogtype == D_Type.type_z)
            {
                DogArmature_4fen3.gameObject.SetActive(false);
                DogArmature_b.gameObject.SetActive(false);
                DogArmature_c.gameObject.SetActive(false);
                DogArmature_z.gameObject.SetActive(true);
                DogArmature_cRun.gameObject.SetActive(false);
            }
            else if (cur_st.Dogtype == D_Type.type_cRun)
            {
                DogArmature_4fen3.gameObject.SetActive(false);
                DogArmature_b.gameObject.SetActive(false);
                DogArmature_c.gameObject.SetActive(false);
                DogArmature_z.gameObject.SetActive(false);
                DogArmature_cRun.gameObject.SetActive(true);
            }

            // The sign of this object's X scale carries the facing; any other Direct value keeps
            // the previous facing.
            if (_st.direct == Direct.right)
            {
                this.transform.SetLocalScaleX(1);
            }
            else if (_st.direct == Direct.left)
            {
                this.transform.SetLocalScaleX(-1);
            }
            // Example: new DogState(D_Type.type_z, d_st.Smile_z, Direct.left) shows DogArmature_z,
            // sets the X scale to -1 and plays "smile".
            switch (cur_st.Dogtype)
            {
                case D_Type.type_4fen3:
                    switch (cur_st.dog_st)
                    {
                        case d_st.Stand_4fen3:
                            DogArmature_4fen3.animation.Play("stand");
                            break;
                        case d_st.Talk_4fen3:
                            DogArmature_4fen3.animation.Play("talk");
                            break;
                        case d_st.Talk_unhappy_4fen3:
                            DogArmature_4fen3.animation.Play("talk_unhappy");
                            break;
                        case d_st.Walk_4fen3:
                            DogArmature_4fen3.animation.Play("walk");
                            break;
                        case d_st.Smile_4fen3:
                            DogArmature_4fen3.animation.Play("smile");
                            break;
                        case d_st.Stand_unhappy_4fen3:
                            DogArmature_4fen3.animation.Play("stand_unhappy");
                            break;
                    }
                    break;
                case D_Type.type_b:
                    switch (cur_st.dog_st)
                    {
                        case d_st.Stand1_b:
                            DogArmature_b.animation.Play("stand1");
                            break;
                        case d_st.Stand2_b:
                            DogArmature_b.animation.Play("stand2");
                            break;
                        case d_st.Talk1_b:
                            DogArmature_b.animation.Play("talk1");
                            break;
                        case d_st.Talk2_b:
                            DogArmature_b.animation.Play("talk2");
                            break;
                        case d_st.Talk3_b:
                            DogArmature_b.animation.Play("talk3");
                            break;
                        case d_st.Talk4_b:
                            DogArmature_b.animation.Play("talk4");
                            break;
                        case d_st.Walk_b:
                            DogArmature_b.animation.Play("walk");
                            break;
                    }
                    break;
                case D_Type.type_c:
                    switch (cur_st.dog_st)
                    {
                        case d_st.Stand_c:
                            DogArmature_c.animation.Play("stand");
                            break;
                        case d_st.Talk_c:
                            DogArmature_c.animation.Play("talk");
                            break;
                        case d_st.Walk_c:
                            DogArmature_c.animation.Play("walk");
                            break;
                    }
                    break;
                case D_Type.type_z:
                    switch (cur_st.dog_st)
                    {
                        case d_st.Stand_z:
                            DogArmature_z.animation.Play("stand");
                            break;
                        case d_st.Smile_Talk_z:
                            DogArmature_z.animation.Play("smile_talk");
                            break;
                        case d_st.Smile_z:
                            DogArmature_z.animation.Play("smile");
                            break;
                        case d_st.Happy_z:
                            DogArmature_z.animation.Play("03_1");
                            break;
                        case d_st.HuiShou_z:
                            DogArmature_z.animation.Play("02");
                            break;
                        case d_st.HappyHand_z:
                            DogArmature_z.animation.Play("08_1");
                            break;
                        case d_st.HappyTalk_z:
                            DogArmature_z.animation.Play("08_2");
                            break;
                    }
                    break;
                // Only run_cRun plays on this armature; other states with type_cRun start nothing.
                case D_Type.type_cRun:
                    switch (cur_st.dog_st)
                    {
                        case d_st.run_cRun:
                            DogArmature_cRun.animation.Play("run");
                            break;
                    }
                    break;

            }           
        }

        /// <summary>
        /// Adds _action to the onClick of the Button on this same GameObject, so calling it without
        /// a Button throws. Listeners accumulate, so adding the same action twice runs it twice per
        /// click.
        /// </summary>
        public void ButtonClickAction(UnityEngine.Events.UnityAction _action)
        {
            this.GetComponent<Button>().onClick.AddListener(_action);
        }

        /// <summary>
        /// Returns the state last passed to PlayAnimation, including the temporary one while Talk
        /// is waiting.
        /// </summary>
        public DogState GetRst()
        {
            return cur_st;
        }

        /// <summary>
        /// Toggles this GameObject only; deactivating it also stops any Talk coroutine running on
        /// it.
        /// </summary>
        public void SetActive(bool active)
        {
            this.gameObject.SetActive(active);
        }

        /// <summary>
        /// Must be run through StartCoroutine, since calling it directly only creates the iterator.
        /// Example: with a 2.5 s clip, newst shows at once, the voice plays, and oldst returns 2.5
        /// s later.
        /// </summary>
        public IEnumerator Talk(DogState newst, DogState oldst,AudioClip _clip)
        {
            PlayAnimation(newst);
            AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, _clip);
            // _clip must not be null, because its length sets the wait. WaitForSeconds follows
            // Time.timeScale, so at a timeScale of 0 the wait never ends and oldst is not
            // restored.
            yield return new WaitForSeconds(_clip.length);
            // oldst is passed in rather than read from GetRst, so it replaces any PlayAnimation
            // made by others during the wait.
            PlayAnimation(oldst);
        }
    }

}
