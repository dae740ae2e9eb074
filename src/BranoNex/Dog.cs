/*
 * Drives one character made of five DragonBones armatures and shows one of them for each known
 * D_Type. A caller builds a DogState that names the armature (D_Type), the clip (d_st) and a
 * facing (Direct). PlayAnimation stores that state as current, switches the armatures, sets the
 * sign of this object's X scale and plays the clip by name. Awake and SetOrderInLayer push one
 * sorting order to all five armatures. SetAllLocalScale resizes the armatures without touching the
 * facing sign on the root, and GetRst hands back the state last passed in.
 */
using UnityEngine;
using BranoNex;

namespace BranoNex
{
    public class Dog : MonoBehaviour
    {
        /// <summary>
        /// Clip states are grouped by armature. Each group is played only when DogState.Dogtype
        /// names the matching D_Type, so pairing a state with another type shows that type's
        /// armature but starts no clip.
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
        /// <summary>
        /// Chooses which armature PlayAnimation activates; each value maps to one DogArmature_
        /// field.
        /// </summary>
        public enum D_Type
        {
            type_4fen3 = 0,
            type_b,
            type_c,
            type_z,
            type_cRun,
        }
        /// <summary>
        /// Facing, which PlayAnimation applies as an X scale of 1 for right and -1 for left.
        /// </summary>
        public enum Direct
        {
            left = 0,
            right = 1,
        }
        /// <summary>
        /// Full request for PlayAnimation. default(DogState), which cur_st holds before any
        /// PlayAnimation call, is type_4fen3, Stand_4fen3 and left, because left is 0. The
        /// constructor instead defaults to right.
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

        /// <summary>
        /// cur_st is set by PlayAnimation and returned by GetRst.
        /// </summary>
        DogState cur_st, last_st;
        /// <summary>
        /// All five must be assigned, because Awake, SetOrderInLayer, PlayAnimation and
        /// SetAllLocalScale use every one of them without null checks.
        /// </summary>
        public DragonBones.UnityArmatureComponent DogArmature_4fen3, DogArmature_b, DogArmature_c, DogArmature_z, DogArmature_cRun;
        /// <summary>
        /// Awake copies this Inspector value to every armature's sortingOrder, and SetOrderInLayer
        /// keeps it in step afterwards.
        /// </summary>
        public int orderInLayer = 10;
        public float speed = 3.0f;

        /// <summary>
        /// Awake overwrites this, so any Inspector value set here does not survive.
        /// </summary>
        public Vector3 CenterPos = Vector3.zero;
        void Awake()
        {
            DogArmature_4fen3.sortingOrder = orderInLayer;
            DogArmature_b.sortingOrder = orderInLayer;
            DogArmature_c.sortingOrder = orderInLayer;
            DogArmature_z.sortingOrder = orderInLayer;
            DogArmature_cRun.sortingOrder = orderInLayer;

            // Set one unit above the object's position at Awake time, with z forced to 0, and not
            // updated when the dog moves later. Example: a dog at (2, -1, 5) gets CenterPos (2, 0,
            // 0).
            CenterPos = new Vector3(transform.position.x, transform.position.y + 1, 0);
        }

        /// <summary>
        /// Changes the layer order after Awake and also stores the value, so orderInLayer reads
        /// back what the armatures use.
        /// </summary>
        public void SetOrderInLayer(int _orderlayer)
        {
            orderInLayer = _orderlayer;
            DogArmature_4fen3.sortingOrder = _orderlayer;
            DogArmature_b.sortingOrder = _orderlayer;
            DogArmature_c.sortingOrder = _orderlayer;
            DogArmature_z.sortingOrder = _orderlayer;
            DogArmature_cRun.sortingOrder = _orderlayer;  
        }

        //设置动画
        public void PlayAnimation(DogState _st)
        {

            // Stored first, so GetRst reports this request even when its d_st has no matching case
            // below and no clip starts.
            cur_st = _st;

            // Only the armature for the requested type stays active; for example, a type_c state
            // activates DogArmature_c and hides the other four. A Dogtype outside the five values
            // matches no branch and leaves the active set as it was.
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

            // Facing is kept on this object's own X scale, separate from the per-armature scale
            // set by SetAllLocalScale. Direct values other than left and right leave the current
            // facing unchanged.
            if (_st.direct == Direct.right)
            {
                transform.SetLocalScaleX(1);
            }
            else if (_st.direct == Direct.left)
            {
                transform.SetLocalScaleX(-1);
            }
            // Plays the clip by name on the armature just activated, and each inner switch lists
            // only the states of that type's group. Example: new DogState(D_Type.type_b,
            // d_st.Talk2_b) faces right by default, shows DogArmature_b and plays "talk2".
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
                // The cRun armature has a single state, so any other d_st sent with type_cRun
                // starts no clip.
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
        /// Returns the state last passed to PlayAnimation, or the default state described on
        /// DogState if PlayAnimation has never run.
        /// </summary>
        public DogState GetRst()
        {
            return cur_st;
        }

        /// <summary>
        /// Toggles this object only; the armatures' own active flags set by PlayAnimation are not
        /// changed here.
        /// </summary>
        public void SetActive(bool active)
        {
            this.gameObject.SetActive(active);
        }

        /// <summary>
        /// Sets X and Y scale on each armature's transform rather than on this object, so it does
        /// not overwrite the facing sign that PlayAnimation puts on this object's X scale.
        /// </summary>
        public void SetAllLocalScale(float x, float y)
        {
            DogArmature_4fen3.transform.SetLocalScaleXY(x,y);
            DogArmature_b.transform.SetLocalScaleXY(x, y);
            DogArmature_c.transform.SetLocalScaleXY(x, y);
            DogArmature_z.transform.SetLocalScaleXY(x, y);
            DogArmature_cRun.transform.SetLocalScaleXY(x, y);
        }



    }

}
