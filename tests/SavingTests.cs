/*
 * Checks saving end to end and in parts: the menu buttons and save files after play, objects
 * restored by a later scene, and the ES3SaveLoader, save conditions and save actions driven
 * directly. As these asserts show, a loader reads saves written in earlier build indices and never
 * the current one. Each test therefore saves in one scene and reads from a later one. Tests that
 * need a second session call NewRun between saving and loading.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using Forgotten;
using Saving;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SavingTests : GameTest
    {
        /// <summary>
        /// Save files are looked for in a "save" folder under the persistent data path.
        /// </summary>
        private string SaveFolder => Path.Combine(EngineHost.PersistentDataPath, "save");

        private static void OpenMenu()
        {
            EngineHost.LoadScene("Main Menu");
            EngineHost.Run(0.5f);
        }

        /// <summary>
        /// Loads the scene by build index, then saves one key through a new loader. The value
        /// defaults to "scene N", so SaveIn(1) stores "scene 1" under "key".
        /// </summary>
        private static ES3SaveLoader SaveIn(int scene, string key = "key", object value = null)
        {
            EngineHost.LoadScene(scene);
            var loader = new ES3SaveLoader();
            loader.Save(key, value ?? "scene " + scene);
            return loader;
        }

        [Fact]
        public void LeavingPhaseOneSavesItAndASecondRunContinuesThere()
        {
            OpenMenu();
            // On a first run with no save, Continue is not interactable.
            Assert.False(Find<Button>("Continue").interactable);
            EngineHost.Click("New game");
            EngineHost.Run(1f);
            Assert.Equal("Phase 1", SceneManager.GetActiveScene().name);
            // After the events up to 2 run and one frame passes, save_2 must exist in the save
            // folder.
            EngineHost.RunConsoleCommand("EventManager.ExecuteEventsUpTo 2");
            EngineHost.Step(Frame);
            Assert.True(File.Exists(Path.Combine(SaveFolder, "save_2")));

            // In a new run Continue is enabled and reopens Phase 1.
            NewRun();
            OpenMenu();
            Assert.True(EngineHost.Click("Continue"));
            EngineHost.Step(Frame);
            Assert.Equal("Phase 1", SceneManager.GetActiveScene().name);
        }

        /// <summary>The save loader reads earlier scenes' saves only: Phase 2, the room on a later day, puts the spoon back.</summary>
        [Fact]
        public void WhereTheSpoonIsLeftInPhaseOneALaterSceneOfTheRoomPutsItBack()
        {
            OpenMenu();
            EngineHost.Click("New game");
            EngineHost.Run(1f);
            var player = Object.FindObjectOfType<PlayerController>();
            // Places the player at the given x, facing 180° about the y axis, and waits 0.6 s
            // before the next press.
            void Face(float x)
            {
                player.MoveTo(new Vector3(x, 1f, -4f), Quaternion.Euler(0f, 180f, 0f));
                EngineHost.Run(0.6f);
            }
            Face(-2f);
            // At x = -2 Interact picks the spoon up; the second press, at x = -3, leaves the Spoon
            // Rest free.
            Press("Interact");
            Assert.True(Find<Pickupable>("Spoon").IsPickedUp);
            Face(-3f);
            Press("Interact");
            EngineHost.Run(0.6f);
            Assert.True(Find<PutDownSpot>("Spoon Rest").IsFree);
            EngineHost.RunConsoleCommand("EventManager.ExecuteEventsUpTo 2");
            EngineHost.Step(Frame);

            // In Phase 2 of a new run the saved placement is restored: the spoon sits under the
            // Tray and its rest stays free.
            NewRun();
            EngineHost.LoadScene("Phase 2");
            EngineHost.Run(2f);
            Assert.Equal("Tray", Find<Pickupable>("Spoon").transform.parent.parent.name);
            Assert.True(Find<PutDownSpot>("Spoon Rest").IsFree);

            // Left on its rest on another day, the tray's spot is saved empty over the earlier save.
            NewRun();
            EngineHost.LoadScene("Phase 1");
            EngineHost.Run(1f);
            EngineHost.RunConsoleCommand("EventManager.ExecuteEventsUpTo 2");
            EngineHost.Step(Frame);
            NewRun();
            EngineHost.LoadScene("Phase 2");
            EngineHost.Run(2f);
            Assert.Equal("Spoon Rest", Find<Pickupable>("Spoon").transform.parent.name);
            // No exception may be logged while the saves are read across these runs.
            Assert.DoesNotContain(Logs, log => log.Contains("Exception"));
        }

        [Fact]
        public void ALaterSceneReadsAnEarlierScenesSaveButNeverItsOwn()
        {
            // The loader created in scene 0 is read after scene 1 has saved the same key. It
            // returns the scene 0 value, not the current scene's own.
            var loader = SaveIn(0, "key", "from scene 0");
            SaveIn(1, "key", "from scene 1");
            Assert.Equal("from scene 0", loader.Load("key", "none"));

            // From scene 2 the newest earlier save, scene 1's, is returned, and an unknown key
            // yields the default.
            EngineHost.LoadScene(2);
            Assert.Equal("from scene 1", loader.Load("key", "none"));
            Assert.Equal("none", loader.Load("other", "none"));
        }

        [Fact]
        public void SaveExistsIgnoresASaveOfSceneZeroAloneWhileAnySaveExistsCountsIt()
        {
            var saveLoader = Scenes.SaveLoader();
            var saveExists = Scenes.With(new SaveExistsCondition(), ("saveLoader", saveLoader));
            var anySaveExists = Scenes.With(new AnySaveExistsCondition(), ("saveLoader", saveLoader));
            // With no save at all, both conditions are false. A scene 0 save alone satisfies only
            // AnySaveExists, and a scene 1 save satisfies SaveExists too.
            Assert.False(anySaveExists.IsSatisfied());

            SaveIn(0);
            Assert.False(saveExists.IsSatisfied());
            Assert.True(anySaveExists.IsSatisfied());

            SaveIn(1);
            Assert.True(saveExists.IsSatisfied());
        }

        [Fact]
        public void LoadLatestSceneLoadsTheNewestSavedSceneElseTheFirst()
        {
            SaveIn(0);
            var loader = SaveIn(1);
            EngineHost.LoadScene(2);
            var load = Scenes.With(new LoadLatestSceneAction(), ("saveLoader", Scenes.SaveLoader()));

            // From scene 2, with saves in scenes 0 and 1, the action loads build index 1.
            load.Execute();
            EngineHost.Step(Frame);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

            // After WipeSave on that loader, the same action lands on build index 0.
            loader.WipeSave();
            load.Execute();
            EngineHost.Step(Frame);
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        }

        [Fact]
        public void StayingForTeaInPhaseOneIsRememberedByANewRunsPrologue()
        {
            EngineHost.LoadScene("Phase 1");
            Press(KeyCode.T);
            EngineHost.Run(1.1f);
            EngineHost.Click("Continue");
            EngineHost.Run(3f);
            EngineHost.Click("Continue");
            // Choosing Stay logs the kettle line, and in a new run the prologue logs that the tea
            // was remembered.
            Assert.True(EngineHost.Click("Stay"));
            Assert.Contains("The kettle starts to sing.", Logs);

            NewRun();
            EngineHost.LoadScene("Prologue");
            EngineHost.Step(Frame);
            Assert.Contains("You think of the kettle: you stayed for tea.", Logs);
        }

        [Fact]
        public void PhotosSurviveASaveAndLoad()
        {
            EngineHost.LoadScene(0);
            var photos = Scenes.FamilyPhotos();
            var (grandma, _, _, _) = Scenes.FamilyMembers(photos);
            // Collects and selects grandma's first photo in scene 0, then saves the photos through
            // SaveAction.
            photos.Collect(grandma.Photos[0]);
            photos.SelectPhoto(new PhotoSelection(grandma, grandma.Photos[0]));
            Scenes.With(new SaveAction(), ("saver", Scenes.SaveLoader()), ("savables", new List<ISavable> { photos })).Execute();

            NewRun();
            EngineHost.LoadScene(1);
            // A new FamilyPhotos in scene 1 starts with the photo uncollected. LoadSaveAction then
            // restores both the collected photo and the selected index 0.
            photos = Scenes.FamilyPhotos();
            (grandma, _, _, _) = Scenes.FamilyMembers(photos);
            Assert.False(photos.IsCollected(grandma.Photos[0]));
            Scenes.With(new LoadSaveAction(), ("saveLoader", Scenes.SaveLoader()), ("savables", new List<ISavable> { photos })).Execute();

            Assert.True(photos.IsCollected(grandma.Photos[0]));
            Assert.Equal(0, photos.GetSelectedIndex(grandma));
        }
    }
}
