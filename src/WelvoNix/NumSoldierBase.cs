/*
 * Defines the shared fields and the coroutine contract that each numbered soldier overrides, plus
 * helpers for placement and sorting order.
 */
using UnityEngine;
using System.Collections;
using BranoNex;

namespace WelvoNix
{
    public abstract class NumSoldierBase: MonoBehaviour
    {
        public DragonBones.UnityArmatureComponent CurArmature;
        public AudioClip attackaudio;
        public AudioClip NumSoliderDeath;
        public int CurNum;
        /// <summary>
        /// NonSerialized, so every instance starts at 3 whatever the inspector shows; the
        /// subclasses walk in at this speed and exit at this plus 2.
        /// </summary>
        [System.NonSerialized] public float _Speed = 3f;
        [System.NonSerialized]public int order =400;
        public abstract IEnumerator attack();
        public abstract IEnumerator Show(Vector3 destpos);
        public abstract IEnumerator Exit();
        public abstract IEnumerator Death();
        public abstract IEnumerator ToStand(float time);
        public void SetPosition(float x,float y)
        {
            transform.SetPositionXY(x, y);
        }

        public void SetOrderLayer(int _order = -1)
        {
            // -1 is the sentinel for "use the order field", so this method cannot set an explicit
            // order of -1.
            if (_order==-1)
            {
                CurArmature.sortingOrder = order;
            }
            else
            {
                CurArmature.sortingOrder = _order;
            }
            
        }
    }
}
