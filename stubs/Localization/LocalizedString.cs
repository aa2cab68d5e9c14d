// Stand-in for Unity Localization's references: LocalizedString, LocalizedAsset (font, GameObject) and LocalizedAssetBehaviour, read from the host's tables.
using System;
using TMPro;
using UnityEngine.Localization.Settings;

namespace UnityEngine.Localization.Tables
{
    [Serializable]
    public struct TableReference
    {
        [SerializeField]
        private string m_TableCollectionName;

        public string TableCollectionName => m_TableCollectionName ?? "";

        public static implicit operator TableReference(string tableCollectionName) =>
            new TableReference { m_TableCollectionName = tableCollectionName };

        public override string ToString() => TableCollectionName;
    }

    [Serializable]
    public struct TableEntryReference
    {
        [SerializeField]
        private string m_Key;

        public string Key => m_Key ?? "";

        public static implicit operator TableEntryReference(string key) => new TableEntryReference { m_Key = key };

        public override string ToString() => Key;
    }
}

namespace UnityEngine.Localization
{
    using UnityEngine.Localization.Tables;

    [Serializable]
    public abstract class LocalizedReference
    {
        [SerializeField]
        private TableReference m_TableReference;
        [SerializeField]
        private TableEntryReference m_TableEntryReference;

        public TableReference TableReference { get => m_TableReference; set => m_TableReference = value; }
        public TableEntryReference TableEntryReference { get => m_TableEntryReference; set => m_TableEntryReference = value; }
        public bool IsEmpty => m_TableReference.TableCollectionName == "" || m_TableEntryReference.Key == "";

        public void SetReference(TableReference table, TableEntryReference entry)
        {
            m_TableReference = table;
            m_TableEntryReference = entry;
        }

        internal object Lookup(out bool found) =>
            LocalizationSettings.Lookup(m_TableReference.TableCollectionName, m_TableEntryReference.Key, out found);

        public override string ToString() => $"[{m_TableReference}]{m_TableEntryReference}";
    }

    [Serializable]
    public class LocalizedString : LocalizedReference
    {
        public delegate void ChangeHandler(string value);

        private ChangeHandler changed;

        public LocalizedString() { }

        public LocalizedString(TableReference tableReference, TableEntryReference entryReference) => SetReference(tableReference, entryReference);

        /// <summary>The entry for the selected locale; a missing one reads as Unity's missing-translation message.</summary>
        public string GetLocalizedString()
        {
            // The stored entry is returned as it is, with no Smart Format or argument formatting,
            // unlike Unity Localization, which formats entries marked as smart; an entry that is
            // not a string reads as an empty string.
            var value = Lookup(out var found);
            return found ? value as string ?? "" : $"No translation found for '{TableEntryReference}' in {TableReference}";
        }

        /// <summary>Gets the current string at once and again on every locale change.</summary>
        public event ChangeHandler StringChanged
        {
            add
            {
                if (changed == null) LocalizationSettings.SelectedLocaleChanged += Raise;
                changed += value;
                value?.Invoke(GetLocalizedString());
            }
            remove
            {
                changed -= value;
                if (changed == null) LocalizationSettings.SelectedLocaleChanged -= Raise;
            }
        }

        private void Raise(Locale locale) => changed?.Invoke(GetLocalizedString());
    }

    [Serializable]
    public class LocalizedAsset<TObject> : LocalizedReference where TObject : Object
    {
        public delegate void ChangeHandler(TObject value);

        private ChangeHandler changed;

        public TObject LoadAsset() => Lookup(out _) as TObject;

        /// <summary>Gets the current asset at once (unless the reference is empty) and again on every locale change.</summary>
        public event ChangeHandler AssetChanged
        {
            add
            {
                if (changed == null) LocalizationSettings.SelectedLocaleChanged += Raise;
                changed += value;
                if (!IsEmpty) value?.Invoke(LoadAsset());
            }
            remove
            {
                changed -= value;
                if (changed == null) LocalizationSettings.SelectedLocaleChanged -= Raise;
            }
        }

        private void Raise(Locale locale)
        {
            if (!IsEmpty) changed?.Invoke(LoadAsset());
        }
    }

    [Serializable]
    public class LocalizedTmpFont : LocalizedAsset<TMP_FontAsset> { }

    [Serializable]
    public class LocalizedGameObject : LocalizedAsset<GameObject> { }
}

namespace UnityEngine.Localization.Components
{
    public abstract class LocalizedMonoBehaviour : MonoBehaviour { }

    public abstract class LocalizedAssetBehaviour<TObject, TReference> : LocalizedMonoBehaviour
        where TObject : Object
        where TReference : LocalizedAsset<TObject>, new()
    {
        [SerializeField]
        private TReference m_LocalizedAssetReference = new TReference();

        public TReference AssetReference
        {
            get => m_LocalizedAssetReference;
            set
            {
                if (isActiveAndEnabled) m_LocalizedAssetReference.AssetChanged -= UpdateAsset;
                m_LocalizedAssetReference = value;
                if (isActiveAndEnabled) m_LocalizedAssetReference.AssetChanged += UpdateAsset;
            }
        }

        protected virtual void OnEnable() => m_LocalizedAssetReference.AssetChanged += UpdateAsset;

        protected virtual void OnDisable() => m_LocalizedAssetReference.AssetChanged -= UpdateAsset;

        protected abstract void UpdateAsset(TObject localizedAsset);
    }
}
