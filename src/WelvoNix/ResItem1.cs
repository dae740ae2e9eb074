/*
 * Builds a letter item from a final or initial prefab, keeping its voice clip and name, and plays
 * that voice once. A final is scaled by the length of its prefab name and voiced by tone. An
 * initial has a single clip. PlayLetterVoice stops the item moving and then destroys it.
 */
using System.Collections;
using UnityEngine;
using BranoNex;

namespace WelvoNix
{
    public class ResItem1 : ResItemBase
    {
        public override void CreatFinal(GameObject _final, int _tone)
        {
            // Three-letter prefab names use curScale3 and all others use curScale2; for example,
            // "ang" gets curScale3.
            curletter.SetLocalScaleXY(_final.name.Length == 3 ? curScale3 : curScale2, _final.name.Length == 3 ? curScale3 : curScale2);
            var finalCopy = Instantiate(_final);
            // The tone is set on the copy before its clip is read, and the clip comes from the
            // array at that tone index.
            finalCopy.GetComponent<Finals>().SetTone(_tone);
            CurClip = finalCopy.GetComponent<Finals>().CurToneVoice[_tone];
            CurLetterName = finalCopy.GetComponent<Finals>().curname;
            // After parenting, the local scale and position are reset so the copy sits at
            // curletter's origin at unit scale.
            finalCopy.transform.SetParent(curletter);
            finalCopy.transform.SetLocalScaleXY(1, 1);
            finalCopy.transform.SetLocalPositionXY(0, 0);
            finalCopy.transform.SetLocalPositionZ(0);
        }
        public override void CreatInitial(GameObject initial)
        {
            var initialCopy = Instantiate(initial);
            // Initials carry one clip, not one per tone.
            CurClip = initialCopy.GetComponent<Initials>().CurToneVoice;
            CurLetterName = initialCopy.GetComponent<Initials>().curname;
            initialCopy.transform.SetParent(curletter);
            initialCopy.transform.SetLocalScaleXY(1, 1);
            initialCopy.transform.SetLocalPositionXY(0, 0);
            initialCopy.transform.SetLocalPositionZ(0);
        }
        public override IEnumerator PlayLetterVoice()
        {
            // The collider is turned off and bobbing stopped so the item cannot be clicked again
            // while it speaks.
            GetComponent<BoxCollider2D>().enabled = false;
            SetB_up(false);
            // Only the last child stays active; with three children, 0 and 1 are hidden and 2 is
            // shown.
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
            // With no clip, the item skips the wait and goes straight to its delayed destroy.
            if (CurClip != null)
            {
                AudioManager.GetInstance().Play(AudioManager.AudioType.Voice, CurClip);
                yield return new WaitForSeconds(CurClip.length);
            }
            CurClip = null;
            Destroy(gameObject, 2f);
        }
    }
}
