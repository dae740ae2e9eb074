/*
 * A MonoBehaviour holding only a public name string, curname.
 */
using UnityEngine;

namespace WelvoNix
{
    public class pinyinBase : MonoBehaviour
    {
        public string curname;
    }
}
