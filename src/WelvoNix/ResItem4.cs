/*
 * Creates a letter item from a final prefab, scaled and voiced by tone, or from an initial prefab
 * with one clip. PlayLetterVoice freezes the item, shows only its last child, plays the clip and
 * schedules destruction.
 */
using System.Collections;
using UnityEngine;
using BranoNex;

namespace WelvoNix
{
    public class ResItem4 : ResItemBase
    {
        public override void CreatFinal(GameObject _final, int _tone)
        {
            // A prefab name of length 3 selects curScale3 for both axes; any other length selects
            // curScale2.
            curletter.SetLocalScaleXY(_final.name.Length == 3 ? curScale3 : curScale2, _final.name.Length == 3 ? curScale3 : curScale2);
            var finalCopy = Instantiate(_final);
            // SetTone runs before the clip lookup, and that clip is CurToneVoice at index _tone.
            finalCopy.GetComponent<Finals>().SetTone(_tone);
            CurClip = finalCopy.GetComponent<Finals>().CurToneVoice[_tone];
            CurLetterName = finalCopy.GetComponent<Finals>().curname;
            // The copy is parented first, then its local transform is reset so it lines up with
            // curletter.
            finalCopy.transform.SetParent(curletter);
            finalCopy.transform.SetLocalScaleXY(1, 1);
            finalCopy.transform.SetLocalPositionXY(0, 0);
            finalCopy.transform.SetLocalPositionZ(0);
        }
        public override void CreatInitial(GameObject initial)
        {
            var initialCopy = Instantiate(initial);
            // Initials expose a single clip rather than a tone array.
            CurClip = initialCopy.GetComponent<Initials>().CurToneVoice;
            CurLetterName = initialCopy.GetComponent<Initials>().curname;
            initialCopy.transform.SetParent(curletter);
            initialCopy.transform.SetLocalScaleXY(1, 1);
            initialCopy.transform.SetLocalPositionXY(0, 0);
            initialCopy.transform.SetLocalPositionZ(0);  
        }
        public override IEnumerator PlayLetterVoice()
        {
            // Collider off and b_up false keep the item from being clicked again or bobbing while
            // its voice plays.
            GetComponent<BoxCollider2D>().enabled = false;
            SetB_up(false);
            // Every child except the last is deactivated, so for two children only child 1 is
            // visible.
            for (int i = 0; i < transform.childCount; i++)
            {
                if (i == transform.childCount - 1)
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            if (CurClip != null)
            {
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, CurClip);
                yield return new WaitForSeconds(CurClip.length);
            }
            CurClip = null;
            // The object is removed two seconds after the voice, or right after the loop when no
            // clip is set.
            Destroy(gameObject, 2f);
        }
    }
}
