// Stand-in for Steamworks.NET: the callback the game registers and its sample SteamManager; no Steam client runs.
using UnityEngine;

namespace Steamworks
{
    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    /// <summary>Steam never dispatches here, so the handler is only kept.</summary>
    public sealed class Callback<T> where T : struct
    {
        public delegate void DispatchDelegate(T param);

        private readonly DispatchDelegate func;

        private Callback(DispatchDelegate func) => this.func = func;

        public static Callback<T> Create(DispatchDelegate func) => new Callback<T>(func);
    }
}

public class SteamManager : MonoBehaviour
{
    /// <summary>False: no Steam client is running.</summary>
    public static bool Initialized => false;
}
