// Stand-in for Addressables' AsyncOperationHandle (UnityEngine.ResourceManagement): handles of operations that are already done.
using System;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle
    {
        private readonly bool done;

        internal AsyncOperationHandle(bool done) => this.done = done;

        public bool IsDone => done;

        /// <summary>A handler added to a finished operation runs at once.</summary>
        public event Action<AsyncOperationHandle> Completed
        {
            add
            {
                if (done) value?.Invoke(this);
            }
            remove { }
        }
    }

    /// <summary>A typed handle; the game only turns it into the untyped one.</summary>
    public struct AsyncOperationHandle<TObject>
    {
        private readonly bool done;

        internal AsyncOperationHandle(bool done) => this.done = done;

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> handle) => new AsyncOperationHandle(handle.done);
    }
}
