/*
 * Declares an empty WelvoNix component with no fields or behavior.
 */
using UnityEngine;
using DragonBones;

namespace WelvoNix {
    public class AnimaEvents : MonoBehaviour
    {
    }
}
