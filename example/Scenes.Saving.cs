using System.Collections.Generic;
using EventSystem.Actions;
using Forgotten;
using Forgotten.EventSystem;
using Forgotten.Saving;
using Melvilia.Forgotten;
using Saving;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The save loader asset: per-scene Easy Save files "save/save_N".</summary>
        public static SaveLoaderAsset SaveLoader() =>
            EngineHost.CreateAsset<SaveLoaderAsset>("Save Loader", ("saveLoader", new ES3SaveLoader()));

        /// <summary>"Continue" (on awake, made interactable when a save exists) loads the latest saved scene; "New game" wipes the
        /// save, then starts as Start does.</summary>
        public static void MenuSaving(Transform canvas, MainMenuController controller)
        {
            var saveLoader = SaveLoader();
            var continueButton = UIObject("Continue", canvas).AddComponent<Button>();
            var saveExists = new BoolEvent();
            saveExists.AddListener(exists => continueButton.interactable = exists);
            With(new GameObject("Continue State").AddComponent<ActionOnAwake>(), ("action", With(new BoolEventAction(),
                ("condition", With(new SaveExistsCondition(), ("saveLoader", saveLoader))), ("event", saveExists))));
            continueButton.onClick.AddListener(ActionObject("Continue Action", With(new LoadLatestSceneAction(), ("saveLoader", saveLoader))).Execute);
            var newGame = UIObject("New game", canvas).AddComponent<Button>();
            newGame.onClick.AddListener(ActionObject("Wipe Save Action", With(new WipeSaveAction(), ("saveLoader", saveLoader))).Execute);
            newGame.onClick.AddListener(controller.StartGame);
        }

        /// <summary>Leaving the room also saves the scene reached, the family photos and which of the cup, spoon and knife rests
        /// on the saucer, the spoon rest or the tray (each carries a saver with its key). On a later day, a second in, once the
        /// items are on their start spots, an ActionOnAwake's delayed action loads their spots and the photos from an earlier
        /// scene's save, as the save loader reads (Phase 1 finds none: scenes 0 and 1 save nothing).</summary>
        public static void Phase1Saving(bool laterDay)
        {
            var saveLoader = SaveLoader();
            var sceneKey = ScriptableObject.CreateInstance<SaveKey>();
            var keys = new Dictionary<SaveKey, string> { [sceneKey] = "latest_scene" };
            T Keyed<T>(Component on, string name) where T : Component
            {
                var key = EngineHost.CreateAsset<SaveKey>(name + " Key");
                keys[key] = name;
                return With(on.gameObject.AddComponent<T>(), ("saveKey", key));
            }
            foreach (var item in new[] { "Cup", "Spoon", "Knife" })
                Keyed<PickupableSaver>(GameObject.Find(item).transform, item);
            foreach (var spot in new[] { "Saucer", "Spoon Rest" })
                Keyed<PutDownSpotSaver>(GameObject.Find(spot).transform, spot);
            var traySpots = GameObject.Find("Tray").GetComponentsInChildren<PutDownSpot>();
            for (var i = 0; i < traySpots.Length; i++)
                Keyed<PutDownSpotSaver>(traySpots[i], $"Tray Spot {i + 1}");
            var database = EngineHost.CreateAsset<SaveDatabase>("Save Database", ("keyGuids", keys));
            var items = With(new GameObject("Item Spots Saver").AddComponent<PickupableSpotSaver>(), ("database", database));

            var leave = (GameEvent)EngineHost.GetField<List<IGameEvent>>(Object.FindObjectOfType<EventManager>(), "events")
                .Find(e => e.Name == "Leave the room");
            leave.Actions.Add(With(new SaveLatestSceneAction(), ("database", database), ("sceneIndexSaveKey", sceneKey), ("saveLoader", saveLoader)));
            leave.Actions.Add(With(new SaveAction(), ("saver", saveLoader), ("savables", new List<ISavable> { FamilyPhotos(), items })));
            if (!laterDay) return;
            var load = With(items.gameObject.AddComponent<ActionDelay>(), ("action", With(new LoadSaveAction(), ("saveLoader", saveLoader),
                ("savables", new List<ISavable> { items, FamilyPhotos() }))));
            With(items.gameObject.AddComponent<ActionOnAwake>(), ("action", load));
        }

        private static ActionComponent ActionObject(string name, IAction action)
        {
            var component = new GameObject(name).AddComponent<ActionComponent>();
            component.Action = action;
            return component;
        }
    }
}
