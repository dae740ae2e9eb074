using UnityEngine;

namespace DragonBones
{
    /// <summary>
    /// - An interface for advancing time that can be added to the WorldClock instance.
    /// - 用于推进时间的接口，可以添加到 WorldClock 实例。
    /// </summary>
    /// <see cref="DragonBones.WorldClock"/>
    /// <version>DragonBones 3.0</version>
    public interface IAnimatable
    {
        /// <summary>
        /// - Advance the time.
        /// - 推进时间。
        /// </summary>
        /// <param name="passedTime">- The time passed since the previous frame (in seconds).
        /// - 两帧之间的时间间隔（以秒为单位）。</param>
        /// <version>DragonBones 3.0</version>
        void AdvanceTime(float passedTime);
        /// <summary>
        /// - The WorldClock instance to which the current IAnimatable instance belongs.
        /// - 当前 IAnimatable 实例从属的 WorldClock 实例。
        /// </summary>
        /// <version>DragonBones 3.0</version>
        WorldClock clock { set; get; }
    }
}
