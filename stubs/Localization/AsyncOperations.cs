// Stand-in for Addressables' AsyncOperationHandle (UnityEngine.ResourceManagement): handles of operations that are already done.
using System;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    internal sealed class DoneOperation
    {
        internal readonly object Result;
        internal DoneOperation(object result) => Result = result;
    }

    public struct AsyncOperationHandle
    {
        internal readonly DoneOperation operation;

        internal AsyncOperationHandle(DoneOperation operation) => this.operation = operation;

        public bool IsDone => operation != null;
        public bool IsValid() => operation != null;
        public object Result => operation?.Result;

        /// <summary>A handler added to a finished operation runs at once.</summary>
        public event Action<AsyncOperationHandle> Completed
        {
            add
            {
                if (operation != null) value?.Invoke(this);
            }
            remove { }
        }
    }

    public struct AsyncOperationHandle<TObject>
    {
        internal readonly DoneOperation operation;

        internal AsyncOperationHandle(TObject result) => operation = new DoneOperation(result);

        public bool IsDone => operation != null;
        public bool IsValid() => operation != null;
        public TObject Result => operation?.Result is TObject result ? result : default;

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                if (operation != null) value?.Invoke(this);
            }
            remove { }
        }

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> handle) => new AsyncOperationHandle(handle.operation);
    }
}
