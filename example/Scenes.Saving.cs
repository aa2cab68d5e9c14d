using System.Collections.Generic;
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

        /// <summary>"Continue" (interactable when a save exists) loads the latest saved scene; "New game" wipes the
        /// save, then starts as Start does.</summary>
        public static void MenuSaving(Transform canvas, MainMenuController controller)
        {
            var saveLoader = SaveLoader();
            var continueButton = UIObject("Continue", canvas).AddComponent<Button>();
            continueButton.interactable = With(new SaveExistsCondition(), ("saveLoader", saveLoader)).IsSatisfied();
            continueButton.onClick.AddListener(ActionObject("Continue Action", With(new LoadLatestSceneAction(), ("saveLoader", saveLoader))).Execute);
            var newGame = UIObject("New game", canvas).AddComponent<Button>();
            newGame.onClick.AddListener(ActionObject("Wipe Save Action", With(new WipeSaveAction(), ("saveLoader", saveLoader))).Execute);
            newGame.onClick.AddListener(controller.StartGame);
        }

        /// <summary>Leaving the room in Phase 1 also saves the scene reached and the family photos.</summary>
        public static void Phase1Saving()
        {
            var saveLoader = SaveLoader();
            var sceneKey = ScriptableObject.CreateInstance<SaveKey>();
            var database = EngineHost.CreateAsset<SaveDatabase>("Save Database",
                ("keyGuids", new Dictionary<SaveKey, string> { [sceneKey] = "latest_scene" }));
            var leave = (GameEvent)EngineHost.GetField<List<IGameEvent>>(Object.FindObjectOfType<EventManager>(), "events")
                .Find(e => e.Name == "Leave the room");
            leave.Actions.Add(With(new SaveLatestSceneAction(), ("database", database), ("sceneIndexSaveKey", sceneKey), ("saveLoader", saveLoader)));
            leave.Actions.Add(With(new SaveAction(), ("saver", saveLoader), ("savables", new List<ISavable> { FamilyPhotos() })));
        }

        private static ActionComponent ActionObject(string name, IAction action)
        {
            var component = new GameObject(name).AddComponent<ActionComponent>();
            component.Action = action;
            return component;
        }
    }
}
