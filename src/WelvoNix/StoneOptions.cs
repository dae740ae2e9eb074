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
        public string[] curVoiceName = { string.Empty, string.Empty, string.Empty, string.Empty };
        [System.NonSerialized]
        public AudioClip[] curVoices;
        /// <summary>
        /// These are the local offsets of the four tone copies, indexed by tone: tone 0 goes above
        /// the stone and tones 1 to 3 fan out below it.
        /// </summary>
        private float[] offx = { 0, -1.91f, 0.14f, 2.08f };
        private float[] offy = { 1.85f, 0.26f, -1.53f, 0.21f };
        public Vector3 firstPoss;
        public void CreatFinals(GameObject _fainl)
        {
            gameObject.SetActive(true);
            GetComponent<BoxCollider2D>().enabled = true;
            transform.position = firstPoss;
            // A fresh LoopMoveSelf is added on each call; the destroy routines remove it again.
            loopmoveSelf = gameObject.AddComponent<LoopMoveSelf>();
            loopmoveSelf.moveSpeed = 0.2f;
            loopmoveSelf.range = 0.3f;
            var gtmp = Instantiate(_fainl);
            // The "0" suffix matches the names the tone copies get later, such as the final's name
            // plus 1.
            MyExtension.ReName(gtmp, _fainl.name + 0);
            // Sorting order 8 is shared by all tone copies so they draw the same way.
            gtmp.GetComponent<Finals>().SetSortingOrder(8);
            CurPyName = gtmp.GetComponent<Finals>().curname;
            curVoices = gtmp.GetComponent<Finals>().CurToneVoice;
            gtmp.transform.SetParent(creatpos);
            gtmp.transform.SetLocalScaleXY(1, 1);
            gtmp.transform.SetLocalPositionXY(0, 0);
            gtmp.transform.SetLocalPositionZ(0);
        }
        /// <summary>
        /// When d is false the stone stays in place and active, and only its letters are cleared.
        /// </summary>
        public IEnumerator DestroyStoneOptions(bool d = true)
        {
            if (loopmoveSelf != null)
            {
                Destroy(loopmoveSelf);
            }
            loopmoveSelf = null;
            if (d)
            {
                yield return MyExtension.MoveTo(transform, new Vector3(transform.position.x, -5f, 0), 10);
            }
            // Children are destroyed one per frame, because Destroy is deferred and childCount
            // only drops on a later frame.
            while (creatpos.childCount > 0)
            {
                Destroy(creatpos.GetChild(0).gameObject);
                yield return null;
            }
            if (d)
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
            // The loop yields after each Destroy, since the child count only drops a frame later.
            while (creatpos.childCount > 0)        
            {
                Destroy(creatpos.GetChild(0).gameObject);
                yield return null;
            }
            // The stone fades out, jumps below the view while invisible, then fades back in.
            yield return MyExtension.SetColorAlphaTo(GetComponent<SpriteRenderer>(), 0, 0.4f);
            transform.position = new Vector3(transform.position.x, -5f, 0);
            yield return MyExtension.SetColorAlphaTo(GetComponent<SpriteRenderer>(), 1, 0.4f);
        }
        public IEnumerator ShowFinalTone(GameObject _fainl, Vector3 pos)
        {
            // The stone can't be tapped while the tones fan out.
            GetComponent<BoxCollider2D>().enabled = false;
            if (loopmoveSelf != null)
            {
                Destroy(loopmoveSelf);
            }
            loopmoveSelf = null;
            yield return MyExtension.MoveTo(transform, pos, 4);
            // Tone 0 reuses the copy made by CreatFinals, so CreatFinals must run first; tones 1
            // to 3 are new copies.
            for (int i = 0; i < 4; i++)
            {
                if (i == 0)
                {
                    var tmp = creatpos.GetChild(i);
                    tmp.SetLocalPositionXY(offx[i], offy[i]);
                    curVoiceName[i] = tmp.name;
                    tmp.GetComponent<Finals>().SetTone(i);
                    tmp.GetComponent<Finals>().SetBox(true);
                    var loopmove = tmp.gameObject.AddComponent<LoopMoveSelf>();
                    loopmove.moveSpeed = 0.2f;
                    loopmove.range = 0.3f;
                }
                else
                {
                    var gtmp = Instantiate(_fainl);
                    MyExtension.ReName(gtmp, _fainl.name + i);
                    curVoiceName[i] = gtmp.name;
                    gtmp.GetComponent<Finals>().SetSortingOrder(8);
                    gtmp.GetComponent<Finals>().SetTone(i);
                    gtmp.transform.SetParent(creatpos);
                    gtmp.transform.SetLocalPositionXY(offx[i], offy[i]);
                    gtmp.transform.SetLocalScaleXY(1, 1);
                    gtmp.transform.SetLocalPositionZ(0);
                    gtmp.GetComponent<Finals>().SetBox(true);
                    var CurloopmoveSelf = gtmp.AddComponent<LoopMoveSelf>();
                    CurloopmoveSelf.moveSpeed = 0.2f;
                    CurloopmoveSelf.range = 0.3f;
                    // The short pause makes the tone copies appear one after another.
                    yield return new WaitForSeconds(0.2f);
                }
            }
        }
    }
}
