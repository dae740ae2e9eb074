/*
 * Holds a voice clip and sets the sorting order of its own SpriteRenderer, which Awake caches.
 */
using UnityEngine;

namespace WelvoNix
{
    public class Initials : pinyinBase
    {
        public AudioClip CurToneVoice;
        private SpriteRenderer curSpRen;
        void Awake()
        {
            curSpRen = this.GetComponent<SpriteRenderer>();
        }
        public void SetSortingOrder(int _order)
        {
            curSpRen.sortingOrder = _order;

        }
    }

}
