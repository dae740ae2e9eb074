using UnityEngine;
namespace DragonBones
{
    /// <summary>
    /// - Armature type.
    /// - 骨架类型。
    /// </summary>
    /// <version>DragonBones 5.0</version>
    public enum ArmatureType
    {
        /// <summary>
        /// - No other type.
        /// - 没有其他类型。
        /// </summary>
        /// <version>DragonBones 5.0</version>
        None = -1,
        /// <summary>
        /// - This type is armature.
        /// - 此类型为骨架。
        /// </summary>
        /// <version>DragonBones 5.0</version>
        Armature = 0,
        /// <summary>
        /// - This type is armature, But extends the Sprite, can be directly added to the Unity stage.
        /// - 此类型为骨架，但是继承了 Sprite，可以直接添加到舞台上。
        /// </summary>
        /// <version>DragonBones 5.0</version>
        MovieClip = 1,
        /// <summary>
        /// - This type is root armature, have a Unity stage reference, space can be directly added to the Unity.
        /// - 此类型为根骨架，具有一个 Unity 舞台引用，可以直接添加到 Unity 。
        /// </summary>
        /// <version>DragonBones 5.1</version>
        Stage = 2,
    }

    /// <summary>
    /// - The sorting mode of the slot.
    /// - 插槽的排序模式。
    /// </summary>
    /// <version>DragonBones 5.0</version>
    public enum SortingMode
    {
        /// <summary>
        /// - Sort the slots in sequence and layer according to the Unity z-value.
        /// - 根据 Unity 的 z 值依次序层排序插槽。
        /// </summary>
        /// <version>DragonBones 5.0</version>
        SortByZ = 0,
        /// <summary>
        /// - Sort the slots only in sequence, irrespective of level, the lower slots will always shelter the uppper slot.
        /// - 只依次序排序插槽，无视层级，底层的插槽将始终遮盖上层的插槽。
        /// </summary>
        /// <version>DragonBones 5.0</version>
        SortByOrder = 1,
    }
}
