/*
 * Handles a stone that carries one final letter. CreatFinals resets the stone, adds bobbing and
 * places a copy tagged 0 under creatpos. ShowFinalTone then needs that copy as child 0: it moves
 * the stone, uses the copy as tone 0 and spawns copies for tones 1 to 3 at fixed offsets,
 * recording their names. DestroyStoneOptions and StoneColorToZero stop the bobbing and clear the
 * letters.
 */
using System.Collections;
using UnityEngine;
using BranoNex;

namespace WelvoNix
{
    public class StoneOptions : MonoBehaviour
    {
        public LoopMoveSelf loopmoveSelf;
        public Transform creatpos;
        [System.NonSerialized]
        public string CurPyName;
        /// <summary>
        /// One name per tone, index 0 to 3, filled in by ShowFinalTone.
        /// </summary>
        public string[] curVoiceName = { string.Empty, string.Empty, string.Empty, string.Empty };
        [System.NonSerialized]
        public AudioClip[] curVoices;
        /// <summary>
        /// Local offsets for each tone's copy; tone 1 sits at (-1.91, 0.26).
        /// </summary>
        private float[] offx = { 0, -1.91f, 0.14f, 2.08f };
        private float[] offy = { 1.85f, 0.26f, -1.53f, 0.21f };
        public Vector3 firstPoss;
        public void CreatFinals(GameObject _final)
        {
            gameObject.SetActive(true);
            GetComponent<BoxCollider2D>().enabled = true;
            transform.position = firstPoss;
            // A new LoopMoveSelf is added on every call, so the later methods destroy it through
            // this field before moving the stone.
            loopmoveSelf = gameObject.AddComponent<LoopMoveSelf>();
            loopmoveSelf.moveSpeed = 0.2f;
            loopmoveSelf.range = 0.3f;
            var finalCopy = Instantiate(_final);
            // The name suffix 0 marks the tone-0 copy; ShowFinalTone stores this name in
            // curVoiceName[0].
            MyExtension.ReName(finalCopy, _final.name + 0);
            finalCopy.GetComponent<Finals>().SetSortingOrder(8);
            CurPyName = finalCopy.GetComponent<Finals>().curname;
            curVoices = finalCopy.GetComponent<Finals>().CurToneVoice;
            finalCopy.transform.SetParent(creatpos);
            finalCopy.transform.SetLocalScaleXY(1, 1);
            finalCopy.transform.SetLocalPositionXY(0, 0);
            finalCopy.transform.SetLocalPositionZ(0);
        }
        /// <summary>
        /// When b_sink is false the stone stays in place and active, and only its letters are
        /// cleared.
        /// </summary>
        public IEnumerator DestroyStoneOptions(bool b_sink = true)
        {
            if (loopmoveSelf != null)
            {
                Destroy(loopmoveSelf);
            }
            loopmoveSelf = null;
            if (b_sink)
            {
                yield return MyExtension.MoveTo(transform, new Vector3(transform.position.x, -5f, 0), 10);
            }
            // Destroy takes effect only at the end of the frame, so the yield inside the loop lets
            // childCount drop; without it the loop would keep seeing the same child.
            while (creatpos.childCount > 0)
            {
                Destroy(creatpos.GetChild(0).gameObject);
                yield return null;
            }
            if (b_sink)
            {
                gameObject.SetActive(false);
            }
        }
        public IEnumerator StoneColorToZero()
        {
            if (loopmoveSelf != null)
            {
                Destroy(loopmoveSelf);
            }
            loopmoveSelf = null;
            while (creatpos.childCount > 0)        
            {
                Destroy(creatpos.GetChild(0).gameObject);
                yield return null;
            }
            // The stone fades out, drops to y = -5 unseen and then fades back in at full alpha.
            yield return MyExtension.SetColorAlphaTo(GetComponent<SpriteRenderer>(), 0, 0.4f);
            transform.position = new Vector3(transform.position.x, -5f, 0);
            yield return MyExtension.SetColorAlphaTo(GetComponent<SpriteRenderer>(), 1, 0.4f);
        }
        public IEnumerator ShowFinalTone(GameObject _final, Vector3 pos)
        {
            // The collider stays off from here on, so the stone cannot be clicked again while its
            // tones are shown.
            GetComponent<BoxCollider2D>().enabled = false;
            if (loopmoveSelf != null)
            {
                Destroy(loopmoveSelf);
            }
            loopmoveSelf = null;
            yield return MyExtension.MoveTo(transform, pos, 4);
            // Index 0 reuses the copy made by CreatFinals, and indices 1 to 3 are new copies.
            for (int i = 0; i < 4; i++)
            {
                if (i == 0)
                {
                    // This needs creatpos to hold at least one child, which CreatFinals provides.
                    var finalCopy = creatpos.GetChild(i);
                    finalCopy.SetLocalPositionXY(offx[i], offy[i]);
                    curVoiceName[i] = finalCopy.name;
                    finalCopy.GetComponent<Finals>().SetTone(i);
                    finalCopy.GetComponent<Finals>().SetBox(true);
                    var loopmove = finalCopy.gameObject.AddComponent<LoopMoveSelf>();
                    loopmove.moveSpeed = 0.2f;
                    loopmove.range = 0.3f;
                }
                else
                {
                    var finalCopy = Instantiate(_final);
                    MyExtension.ReName(finalCopy, _final.name + i);
                    curVoiceName[i] = finalCopy.name;
                    finalCopy.GetComponent<Finals>().SetSortingOrder(8);
                    finalCopy.GetComponent<Finals>().SetTone(i);
                    finalCopy.transform.SetParent(creatpos);
                    finalCopy.transform.SetLocalPositionXY(offx[i], offy[i]);
                    finalCopy.transform.SetLocalScaleXY(1, 1);
                    finalCopy.transform.SetLocalPositionZ(0);
                    finalCopy.GetComponent<Finals>().SetBox(true);
                    var CurloopmoveSelf = finalCopy.AddComponent<LoopMoveSelf>();
                    CurloopmoveSelf.moveSpeed = 0.2f;
                    CurloopmoveSelf.range = 0.3f;
                    // Each new copy waits 0.2 s, so the three spawned copies appear over 0.6 s.
                    yield return new WaitForSeconds(0.2f);
                }
            }
        }
    }
}
