/*
 * Puts a copy of an initial prefab under creatpos. It first scales creatpos to 0.8 for a
 * one-character prefab name and to 0.6 otherwise. It then copies the clip and curname from the
 * copy's Initials component and resets the copy's local scale and position so it sits at
 * creatpos's origin.
 */
using UnityEngine;
using BranoNex;
namespace WelvoNix
{
    public class leaf : MonoBehaviour
    {
        public string Curname = string.Empty;
        public Transform creatpos;
        private float Offscale2 = 0.6f;
        private float Offscale1 = 0.8f;

        public AudioClip CurVoice;


        public void CreatInitial(GameObject initial)
        {

            // The name is read from the prefab passed in, before cloning: a one-character name
            // gives 0.8 on x and y, and a longer one gives 0.6.
            creatpos.SetLocalScaleXY(initial.name.Length == 1 ? Offscale1 : Offscale2, initial.name.Length == 1 ? Offscale1 : Offscale2);

            GameObject curinitial = Instantiate(initial);
            // The prefab must carry an Initials component; order 23 is applied to its renderer.
            curinitial.GetComponent<Initials>().SetSortingOrder(23);
            CurVoice = curinitial.GetComponent<Initials>().CurToneVoice;
            Curname=curinitial.GetComponent<Initials>().curname;

            // SetParent keeps the world position by default, which is why local scale and position
            // are reset explicitly afterwards.
            curinitial.transform.SetParent(creatpos);

            curinitial.transform.SetLocalScaleXY(1, 1);
            curinitial.transform.SetLocalPositionXY(0, 0);
            curinitial.transform.SetLocalPositionZ(0);
        }
    }
}
