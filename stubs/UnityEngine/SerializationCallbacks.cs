// Stand-in for UnityEngine.ISerializationCallbackReceiver: the callbacks a class receives around Unity's serialization.
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }
}
