namespace DragonBones
{
    /// <summary>
    /// The listener gets both the event type string and the event object, so one delegate can serve
    /// several types.
    /// </summary>
    public delegate void ListenerDelegate<T>(string type, T eventObject);
    /// <summary>
    /// - The interface of the event dispatcher.
    /// - 事件派发器接口。
    /// </summary>
    /// <version>DragonBones 4.5</version>
    public interface IEventDispatcher<T>
    {
        /// <summary>
        /// - Checks whether the object has any listeners registered for a specific type of event.
        /// - 检查是否为特定事件类型注册了任何侦听器。
        /// </summary>
        /// <param name="type">- Event type.</param>
        /// <returns>- Indicates whether there are listeners registered for the specific event type.</returns>
        /// <version>DragonBones 3.0</version>
        bool HasEventListener(string type);
        /// <summary>
        /// - Registers an event listener object so that the listener receives notification of an event.
        /// - 注册事件侦听器对象，以使侦听器能够接收事件通知。
        /// </summary>
        /// <param name="type">- Event type.</param>
        /// <param name="listener">- Event listener.</param>
        /// <version>DragonBones 3.0</version>
        void AddEventListener(string type, ListenerDelegate<T> listener);
        /// <summary>
        /// - Removes a listener from the object.
        /// - 删除侦听器。
        /// </summary>
        /// <param name="type">- Event type.</param>
        /// <param name="listener">- Event listener.</param>
        /// <version>DragonBones 3.0</version>
        void RemoveEventListener(string type, ListenerDelegate<T> listener);
        /// <summary>
        /// - Dispatches an event into the event flow.
        /// - 分派事件，使其沿着事件流传播。
        /// </summary>
        /// <param name="type">- Event type.</param>
        /// <param name="eventObject">- Event object.</param>
        /// <version>DragonBones 3.0</version>
        void DispatchEvent(string type, T eventObject);
    }
}
