/*
 * Shows a letter with a background, a letter sprite and a tone mark, each on its own
 * SpriteRenderer. SetSortingOrder stacks them from background up to tone mark. SetTone shows the
 * tone mark, resets the letter to letterPoints[0], tilts the mark for some tone values and picks
 * its sprite from ToneSprites. Awake caches the SpriteRenderer and BoxCollider2D on this object,
 * so SetSortingOrder, SetTone and SetBox need both components and must come after Awake.
 */
using UnityEngine;
using BranoNex;
namespace WelvoNix
{
    public class Finals : pinyinBase
    {
        private SpriteRenderer BackGround;
        public SpriteRenderer CurTone;
        public SpriteRenderer Curletter;
        public Sprite[] ToneSprites;
        public AudioClip[] CurToneVoice;

        private BoxCollider2D box;
        [Header("0 无点图 ,  1 有点图")]
        public Sprite[] letterPoints;
        void Awake()
        {
            BackGround = this.GetComponent<SpriteRenderer>();
            box = this.GetComponent<BoxCollider2D>();
        }

        public void SetSortingOrder(int _order)
        {
            BackGround.sortingOrder = _order;
            // The letter sits one above the background and the tone mark two above, so the mark
            // always draws on top.
            Curletter.sortingOrder = _order + 1;
            CurTone.sortingOrder = _order + 2;
        }

        public void SetTone(int _tone, Sprite _sprite = null)
        {
            CurTone.gameObject.SetActive(true);
            SetLetterPoint(false);

            // Tones 1 and 3 tilt the mark by +20 and -20 degrees around Z, while 0 and 2 set it
            // flat. Any other value leaves the angle unchanged but is still used to index
            // ToneSprites, so _tone must be a valid index there.
            switch (_tone)
            {
                case 0:
                    CurTone.transform.SetlocalEulerAnglesZ(0);
                    break;
                case 1:
                    CurTone.transform.SetlocalEulerAnglesZ(20);
                    break;
                case 2:
                    CurTone.transform.SetlocalEulerAnglesZ(0);
                    break;
                case 3:
                    CurTone.transform.SetlocalEulerAnglesZ(-20);
                    break;
                default:
                    break;
            }
            // The background is replaced only when a sprite is given; a null keeps the current
            // one.
            if (_sprite != null)
            {
                BackGround.sprite = _sprite;

            }
            CurTone.sprite = ToneSprites[_tone];
        }
        public void SetBox(bool _enable)
        {
            box.enabled = _enable;
        }


        public void SetLetterPoint(bool ishave)
        {
            // An empty array leaves the letter sprite as it is; any non-empty array needs at least
            // two entries, since index 1 is read for ishave.
            if (letterPoints.Length == 0)
            {
                return;
            }
            if (ishave)
            {
                Curletter.sprite = letterPoints[1];
            }
            else
            {
                Curletter.sprite = letterPoints[0];
            }
        }


    }

}
