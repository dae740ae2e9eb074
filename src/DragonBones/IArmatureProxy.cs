using UnityEngine;
namespace DragonBones
{
    /// <summary>
    /// - The egret armature interface.
    /// - 白鹭骨架接口。
    /// </summary>
    /// <version>DragonBones 5.0</version>
    public interface IArmatureProxy : IEventDispatcher<EventObject>
    {
        /// <summary>
        /// Called when the armature is cleared.
        /// </summary>
        void _onClear();
        /// <summary>
        /// The flag chooses whether the proxy itself is disposed along with the armature.
        /// </summary>
        void Dispose(bool disposeProxy);
        /// <inheritDoc/>
        Armature armature { get; }
        /// <inheritDoc/>
        Animation animation { get; }
    }
}
