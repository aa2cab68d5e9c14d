/*
 * Holds player settings as cached fields backed by PlayerPrefs. OnEnable loads every value through
 * SafeGetValueAndSetIfMissing overloads. For any missing key, those overloads write the default
 * and save at once, so the key exists on later runs. Getters return only the cache. Setters write
 * both PlayerPrefs and the cache but do not call Save. The two SliderData properties package a
 * sensitivity range and its current value for UI sliders.
 */
using System;
using UnityEngine;

namespace Melvilia.Forgotten {
    [CreateAssetMenu(menuName = "Scrobs/Player Settings")]
    public class PlayerSettingsSo : ScriptableObject {
        private const string SettingsGroup = "Settings";
        private const string JoystickSubGroup = SettingsGroup + "/" + "Joystick";

        /// <summary>
        /// This key has no default in code, so it must be set on the asset.
        /// </summary>
        [SerializeField] private string joystickSensitivityKey;
        [SerializeField] private float defaultJoystickSensitivity;
        [SerializeField] private bool defaultInvertYaxis;
        /// <summary>
        /// bool settings are stored as ints, 1 for true and 0 for false, under keys like this.
        /// </summary>
        [SerializeField] private string invertYaxisKey = "InvertYaxis";

        public float minJoystickSensitivity = 0.1f;
        public float maxJoystickSensitivity = 50f;

        private const string GeneralSubGroup = SettingsGroup + "/" + "General";

        [SerializeField] private string fpsKey = "FPS";
        /// <summary>
        /// The FPS, vsync and graphics quality defaults are written to PlayerPrefs the first time
        /// each key is missing.
        /// </summary>
        [SerializeField] private int defaultFPS = -1;

        [SerializeField] private string vsyncKey = "Vsync";
        [SerializeField] private int defaultVsync = 1;

        [SerializeField] private string graphicsQualityKey = "GraphicsQuality";
        [SerializeField] private int defaultGraphicsQuality = 2;

        
        /// <summary>
        /// These initial values hold only until OnEnable replaces them with stored or default
        /// values.
        /// </summary>
        private float cachedJoystickSensitivity = 1f;
        private bool cachedInvertYAxis;

        private int cachedFPS = -1;

        private int cachedVsync = 1;

        private int cachedGraphicsQuality = 2;


        private const string MouseSubGroup = SettingsGroup + "/" + "Mouse";
        [SerializeField] private string mouseSensitivityKey;
        [SerializeField] private float defaultMouseSensitivity;
        [SerializeField] private string mouseDragKey;
        /// <summary>
        /// These bounds are not applied to MouseSensitivity when it is set; they are only handed to
        /// sliders as their range.
        /// </summary>
        public float minMouseSensitivity = 0.1f;
        public float maxMouseSensitivity = 50f;
        private float cachedMouseSensitivity = 1f;
        
        [SerializeField] private bool defaultMouseDrag = true;
        /// <summary>
        /// This flag is read from and written to PlayerPrefs under mouseDragKey, in the same 1/0
        /// encoding as invertYaxisKey.
        /// </summary>
        private bool cachedMouseDrag;
            
        public float JoystickSensitivity {
            get => cachedJoystickSensitivity;
            set {
                // The value is not clamped to minJoystickSensitivity or maxJoystickSensitivity,
                // and it reaches disk only when PlayerPrefs is next saved.
                PlayerPrefs.SetFloat(joystickSensitivityKey, value);
                cachedJoystickSensitivity = value;
            }
        }

        public bool InvertYAxis {
            get => cachedInvertYAxis;
            set {
                PlayerPrefs.SetInt(invertYaxisKey, value ? 1 : 0);
                cachedInvertYAxis = value;
            }
        }

        public int FPSProperty {
            get => cachedFPS;
            set {
                PlayerPrefs.SetInt(fpsKey, value);
                cachedFPS = value;
            }
        }
        
        public int VsyncProperty {
            get => cachedVsync;
            set {
                PlayerPrefs.SetInt(vsyncKey, value);
                cachedVsync = value;
            }
        }
        
        public int GraphicsQualityProperty {
            get => cachedGraphicsQuality;
            set {
                PlayerPrefs.SetInt(graphicsQualityKey, value);
                cachedGraphicsQuality = value;
            }
        }


        public float MouseSensitivity {
            get => cachedMouseSensitivity;
            set {
                PlayerPrefs.SetFloat(mouseSensitivityKey, value);
                cachedMouseSensitivity = value;
            }
        }

        public bool MouseDrag {
            get => cachedMouseDrag;
            set {
                // Convert.ToInt32 maps true to 1 and false to 0, matching the encoding InvertYAxis
                // uses.
                PlayerPrefs.SetInt(mouseDragKey, Convert.ToInt32(value));
                cachedMouseDrag = value;
            }
        }

        /// <summary>
        /// A new struct is built on each access, so editing the returned copy leaves the settings
        /// unchanged.
        /// </summary>
        public SliderData MouseSensitivityData => new SliderData {
            MinValue = minMouseSensitivity, MaxValue=  maxMouseSensitivity, Value = MouseSensitivity};

        public SliderData JoystickSensitivityData => new SliderData {MinValue = minJoystickSensitivity, MaxValue = maxJoystickSensitivity, Value = JoystickSensitivity};

        /// <summary>
        /// Every cached field is refreshed here, so values set directly in PlayerPrefs elsewhere
        /// show up only after the asset is enabled again.
        /// </summary>
        public void OnEnable() {
            Debug.Log("Initializing player settings!");

            cachedMouseSensitivity = SafeGetValueAndSetIfMissing(
                mouseSensitivityKey, defaultMouseSensitivity);

            cachedJoystickSensitivity = SafeGetValueAndSetIfMissing(
                joystickSensitivityKey, defaultJoystickSensitivity);

            cachedMouseDrag = SafeGetValueAndSetIfMissing(
                mouseDragKey, defaultMouseDrag);

            cachedInvertYAxis = SafeGetValueAndSetIfMissing(
                invertYaxisKey, defaultInvertYaxis);

            cachedFPS = SafeGetValueAndSetIfMissing(
                fpsKey, defaultFPS);

            cachedVsync = SafeGetValueAndSetIfMissing(
                vsyncKey, defaultVsync);
            
            cachedGraphicsQuality = SafeGetValueAndSetIfMissing(
                graphicsQualityKey, defaultGraphicsQuality);

        }
        

        // NOTE: safe getters overwrite the stored PlayerPrefs to the provided value if it is missing. 
        
        private float SafeGetValueAndSetIfMissing(string name, float defaultValue) {
            // A missing key gets the default stored and saved immediately; otherwise the stored
            // float is returned.
            if (!PlayerPrefs.HasKey(name)) {
                Debug.Log($"PlayerPrefs missing key '{name}' saving default value '{defaultValue}'");
                PlayerPrefs.SetFloat(name, defaultValue);
                PlayerPrefs.Save();
                return defaultValue;
            }

            return PlayerPrefs.GetFloat(name, defaultValue);
        }

        private int SafeGetValueAndSetIfMissing(string name, int defaultValue) {
            if (!PlayerPrefs.HasKey(name)) {
                Debug.Log($"$PlayerPrefs missing key '{name}' saving default value '{defaultValue}'");
                PlayerPrefs.SetInt(name, defaultValue);
                PlayerPrefs.Save();
                return defaultValue;
            }

            // The key is known to exist here, so no default is passed.
            return PlayerPrefs.GetInt(name);
        }
        private bool SafeGetValueAndSetIfMissing(string name, bool defaultValue) {
            if (!PlayerPrefs.HasKey(name)) {
                Debug.Log($"$PlayerPrefs missing key '{name}' saving default value '{defaultValue}'");
                PlayerPrefs.SetInt(name, Convert.ToInt32(defaultValue));
                PlayerPrefs.Save();
                return defaultValue;
            }

            // Any nonzero stored int reads as true, and 0 reads as false.
            return Convert.ToBoolean(PlayerPrefs.GetInt(name));
        }
        
        /// <summary>
        /// Same missing-key handling as the other overloads, for string values.
        /// </summary>
        private string SafeGetValueAndSetIfMissing(string name, string defaultValue) {
            if (!PlayerPrefs.HasKey(name)) {
                Debug.Log($"$PlayerPrefs missing key '{name}' saving default value '{defaultValue}'");
                PlayerPrefs.SetString(name, defaultValue);
                PlayerPrefs.Save();
                return defaultValue;
            }

            return PlayerPrefs.GetString(name);
        }


        public void DeleteAllPlayerPrefs() {
            // This removes every PlayerPrefs key, not only this asset's. The cached fields keep
            // their values until the next OnEnable, which then writes the defaults again.
            PlayerPrefs.DeleteAll();
        }
    }


    /// <summary>
    /// A plain value struct that carries a slider's range together with its current value.
    /// </summary>
    [Serializable]
    public struct SliderData {
        public float MinValue { get; set; }
        public float MaxValue { get; set; }
        public float Value { get; set; }
    }
}
