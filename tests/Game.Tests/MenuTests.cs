/*
 * Drives the game's main menu through GameRun scripts of "wait", "call" and "type" steps, then
 * reads texts, panel visibility, button states and saved GameData fields to check what each step
 * did. Every test builds its own run, in the demo by default or in the full version when the
 * Release setup is passed, and waits 2 before its first click. Several tests call Restart partway
 * through to check that what a step saved survives a new start. NameSlot bundles the three steps
 * of naming a slot and returns the run so that more steps can be chained onto it.
 */
using Databox;
using Lovatto.AllSettings;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Setup delegate given to GameRun and Restart; clearing Assets.Settings.demo gives the
        /// full-version menu, with "Release Version", "Story Mode" and a visible Sandbox button, as
        /// the named-slot test checks.
        /// </summary>
        static void Release(GameRun run) { Assets.Settings.demo = false; }

        /// <summary>
        /// Clicks the new-game slot, types the name into _nameInput and presses save, returning the
        /// same run so callers can chain Do or Refused. With an empty name the slot keeps its
        /// "Empty" label and the name panel stays open.
        /// </summary>
        static GameRun NameSlot(GameRun run, int slot, string name)
        {
            return run.Do($"call GameManager/newGamePanel/newGameSlots{slot} Button onClick", $"type GameManager/EnterSlotNamePanel/_nameInput {name}",
                "call GameManager/EnterSlotNamePanel/saveNameButton Button onClick");
        }

        [Fact]
        public void OpeningTheMenuShowsTheEmptySlotsAndTheDemoVersion()
        {
            using var run = new GameRun();
            // The 2-step wait gives the menu time to come up before any of its texts are read.
            run.Do("wait 2");
            Assert.Equal("Empty", run.Text("GameManager/newGamePanel/newGameSlots0/Name"));
            Assert.Equal("Empty", run.Text("GameManager/loadGamePanel/loadGameSlots4/Name"));
            // In the demo with no save yet, the Sandbox button is hidden, the load button cannot
            // be pressed and the quit panel sits at alpha 0.
            Assert.StartsWith("Demo Version", run.Get<Text>("GameManager/eaVersion").text);
            Assert.Equal("Play the Demo", run.Text("GameManager/UITexts0"));
            Assert.False(run.Obj("GameManager/menuPanel/Sandboxbutton").activeSelf);
            Assert.False(run.Get<Button>("GameManager/menuPanel/loadGameButton").interactable);
            Assert.Equal(0, run.Get<CanvasGroup>("GameManager/QuitGamePanel").alpha);
            run.Clean();
        }

        [Fact]
        public void ANewDemoGameTakesSlotZeroAndIsKeptAfterARestart()
        {
            using var run = new GameRun();
            // In the demo the new-game button needs no slot or name: it saves slot 0 with progress
            // 0 and goes straight to cutscene1.
            run.Do("wait 2", "call GameManager/menuPanel/newGameButton Button onClick", "wait 0.5");
            Assert.Equal("cutscene1", EngineLoop.activeScene);
            Assert.True(run.Bool("GameData", "runtimeData", "hasSlot0"));
            Assert.Equal(0, run.Int("GameData", "runtimeData", "gameProgress0"));
            // Restart starts the game again over the saved GameData, so slot 0 now makes the load
            // button pressable, and its progress of 0 leads back to cutscene1.
            run.Restart().Do("wait 2");
            Assert.True(run.Get<Button>("GameManager/menuPanel/loadGameButton").interactable);
            run.Do("call GameManager/menuPanel/loadGameButton Button onClick", "wait 0.5");
            Assert.Equal("cutscene1", EngineLoop.activeScene);
            run.Clean();
        }

        [Fact]
        public void ANamedSlotRefusesAnEmptyNameAndStartsTheStoryOrTheSandbox()
        {
            using var run = new GameRun("menu", Release);
            // In the full version the new-game button opens newGamePanel instead of starting a
            // scene.
            run.Do("wait 2", "call GameManager/menuPanel/newGameButton Button onClick");
            Assert.StartsWith("Release Version", run.Get<Text>("GameManager/eaVersion").text);
            Assert.Equal("Story Mode", run.Text("GameManager/UITexts0"));
            Assert.True(run.Obj("GameManager/menuPanel/Sandboxbutton").activeSelf);
            Assert.True(run.Obj("GameManager/newGamePanel").activeSelf);
            // An empty name is turned down: the slot keeps "Empty", the name panel stays at alpha
            // 1 and hasSlot1 is not saved. While that panel is open, a click on another slot goes
            // to Refused.
            NameSlot(run, 1, "");
            Assert.Equal("Empty", run.Text("GameManager/newGamePanel/newGameSlots1/Name"));
            Assert.Equal(1, run.Get<CanvasGroup>("GameManager/EnterSlotNamePanel").alpha);
            Assert.False(run.Bool("GameData", "runtimeData", "hasSlot1"));
            run.Refused("call GameManager/newGamePanel/newGameSlots2 Button onClick");

            // The name panel is still open, so typing into it and saving names slot 1 without
            // clicking the slot again; the load panel then opens and the new slot's Animator gets
            // the "pulse" trigger.
            run.Do("type GameManager/EnterSlotNamePanel/_nameInput Darjeeling Hills", "call GameManager/EnterSlotNamePanel/saveNameButton Button onClick");
            Assert.Equal("Darjeeling Hills", run.Text("GameManager/loadGamePanel/loadGameSlots1/Name"));
            Assert.True(run.Obj("GameManager/loadGamePanel").activeSelf);
            Assert.Equal("pulse", run.Get<Animator>("GameManager/loadGamePanel/loadGameSlots1").lastTrigger);
            run.Do("call GameManager/loadGamePanel/loadGameSlots1 Button onClick", "wait 0.5");
            Assert.Equal("cutscene1", EngineLoop.activeScene);
            run.Clean();

            // The name saved before the restart still fills slot 1, so picking it again from the
            // Sandbox's new-game panel goes to Refused.
            run.Restart(setup: Release).Do("wait 2", "call GameManager/menuPanel/Sandboxbutton Button onClick")
                .Refused("call GameManager/newGamePanel/newGameSlots1 Button onClick");
            Assert.Equal("Darjeeling Hills", run.Text("GameManager/newGamePanel/newGameSlots1/Name"));
            // A slot named from the Sandbox starts at progress 100, and loading it opens "level"
            // instead of a cutscene.
            NameSlot(run, 3, "Assam");
            Assert.Equal(100, run.Int("GameData", "runtimeData", "gameProgress3"));
            run.Do("call GameManager/loadGamePanel/loadGameSlots3 Button onClick", "wait 0.5");
            Assert.Equal("level", EngineLoop.activeScene);
        }

        [Fact]
        public void DeletingASlotAsksFirstThenEmptiesIt()
        {
            using var run = new GameRun("menu", Release);
            run.Do("wait 2", "call GameManager/menuPanel/newGameButton Button onClick");
            // Slot 3 is still empty here, so clicking its recycle button goes to Refused.
            NameSlot(run, 1, "Darjeeling").Do("call GameManager/menuPanel/newGameButton Button onClick")
                .Refused("call GameManager/newGamePanel/newGameSlotsRecycle3 Button onClick");
            // Once slot 3 is named, the load panel is closed and the new-game panel reopened so
            // that slot 3's recycle button can be clicked; this opens the warning that names the
            // slot.
            NameSlot(run, 3, "Assam").Do("call GameManager/loadGamePanel/closeButton Button onClick", "call GameManager/menuPanel/newGameButton Button onClick",
                "call GameManager/newGamePanel/newGameSlotsRecycle3 Button onClick");
            Assert.Equal("Delete all the game progress of Assam?", run.Text("GameManager/DeleteSlotNameWarningPanel/deleteWarningMessage"));
            Assert.Equal(1, run.Get<CanvasGroup>("GameManager/DeleteSlotNameWarningPanel").alpha);
            // Answering no closes the warning and leaves the slot's name in place.
            run.Do("call GameManager/DeleteSlotNameWarningPanel/noButton Button onClick");
            Assert.Equal("Assam", run.Text("GameManager/newGamePanel/newGameSlots3/Name"));

            // Answering yes hides the warning, puts "Empty" back and lets the slot button be
            // pressed again; with the slot empty, its recycle button goes back to Refused.
            run.Do("call GameManager/newGamePanel/newGameSlotsRecycle3 Button onClick", "call GameManager/DeleteSlotNameWarningPanel/DeleteWarningYesButton Button onClick");
            Assert.Equal(0, run.Get<CanvasGroup>("GameManager/DeleteSlotNameWarningPanel").alpha);
            Assert.Equal("Empty", run.Text("GameManager/newGamePanel/newGameSlots3/Name"));
            Assert.True(run.Get<Button>("GameManager/newGamePanel/newGameSlots3").interactable);
            run.Refused("call GameManager/newGamePanel/newGameSlotsRecycle3 Button onClick").Clean();

            // After the restart slot 3 is still empty while slot 1 keeps "Darjeeling", so the
            // deletion was saved and touched slot 3 alone.
            run.Restart(setup: Release).Do("wait 2");
            Assert.Equal("Empty", run.Text("GameManager/loadGamePanel/loadGameSlots3/Name"));
            Assert.Equal("Darjeeling", run.Text("GameManager/loadGamePanel/loadGameSlots1/Name"));
        }

        [Fact]
        public void LoadingASlotOpensTheSceneItsProgressNames()
        {
            using var run = new GameRun("menu", Release);
            run.Do("wait 2");
            // Writes slot 2 straight into the GameData database and saves it; the restart that
            // follows makes the menu start from these values.
            var data = run.Db("GameData");
            data.SetData("GameData", "runtimeData", "hasSlot2", new BoolType(true));
            data.SetData("GameData", "runtimeData", "slot2Name", new StringType("Nilgiri"));
            data.SetData("GameData", "runtimeData", "gameProgress2", new IntType(6));
            data.SaveDatabase("GameData");
            run.Restart(setup: Release).Do("wait 2", "call GameManager/menuPanel/loadGameButton Button onClick");
            Assert.True(run.Obj("GameManager/loadGamePanel").activeSelf);
            Assert.Equal("Nilgiri", run.Text("GameManager/loadGamePanel/loadGameSlots2/Name"));
            Assert.True(run.Get<Button>("GameManager/loadGamePanel/loadGameSlots2").interactable);
            run.Refused("call GameManager/loadGamePanel/loadGameSlots0 Button onClick").Do("call GameManager/loadGamePanel/loadGameSlots2 Button onClick");
            // "Loading" is read right after the click, before the wait lets the scene change.
            Assert.Equal("Loading", run.Text("GameManager/feedbackText"));
            run.Do("wait 0.5");
            // Progress 6 opens cutscene4 and makes slot 2 the currentSlot; skipping that cutscene
            // then raises the slot's progress from 6 to 7.
            Assert.Equal("cutscene4", EngineLoop.activeScene);
            Assert.Equal(2, run.Int("GameData", "runtimeData", "currentSlot"));
            run.Do("wait 1", "call GameManager/_buttons/skipButton Button onClick");
            Assert.Equal(7, run.Int("GameData", "runtimeData", "gameProgress2"));
            run.Clean();
        }

        [Fact]
        public void TheDemoLoadsSlotZeroStraightIntoTheSceneOfItsProgress()
        {
            // With no save, the demo's load button goes to Refused.
            using var run = new GameRun().Do("wait 2").Refused("call GameManager/menuPanel/loadGameButton Button onClick");
            // Each round rewrites slot 0's progress, saves and restarts: progress 2 opens
            // cutscene2, 4 opens cutscene3 and 5 opens the level.
            foreach (var (progress, scene) in new[] { (2, "cutscene2"), (4, "cutscene3"), (5, "level") })
            {
                var data = run.Db("GameData");
                data.SetData("GameData", "runtimeData", "hasSlot0", new BoolType(true));
                data.SetData("GameData", "runtimeData", "gameProgress0", new IntType(progress));
                data.SaveDatabase("GameData");
                run.Restart().Do("wait 2", "call GameManager/menuPanel/loadGameButton Button onClick", "wait 0.5");
                Assert.Equal(scene, EngineLoop.activeScene);
            }
        }

        [Fact]
        public void ChoosingALanguageChangesTheMenuAndTheStory()
        {
            using var run = new GameRun();
            run.Do("wait 2", "call GameManager/menuPanel/languageButton Button onClick");
            // Lang0 carries the tick at the start; picking Lang1 moves the tick and switches slot
            // names, menu texts and the option names of the settings bindings to German.
            Assert.True(run.Obj("GameManager/languagePanel/LangButtons/Lang0/Tick").activeSelf);
            run.Do("call GameManager/languagePanel/LangButtons/Lang1 Button onClick");
            Assert.False(run.Obj("GameManager/languagePanel/LangButtons/Lang0/Tick").activeSelf);
            Assert.True(run.Obj("GameManager/languagePanel/LangButtons/Lang1/Tick").activeSelf);
            Assert.Equal("Leer", run.Text("GameManager/newGamePanel/newGameSlots0/Name"));
            Assert.Equal("Demo spielen", run.Text("GameManager/UITexts0"));
            Assert.Equal("Sehr niedrig", run.Get<bl_SingleSettingsBinding>("GameManager/menuPanel/settings/gameQuality").optionsNames[0]);
            Assert.Equal("Aus", run.Get<bl_SingleSettingsBinding>("GameManager/menuPanel/settings/audioEnable").optionsNames[0]);
            run.Do("call GameManager/languagePanel/closeButton Button onClick", "wait 1");
            Assert.False(run.Obj("GameManager/languagePanel").activeSelf);

            // The German choice is still in place after the restart. Picking Lang2 and starting a
            // new game then shows the first cutscene's line in French after the next-frame click.
            run.Restart().Do("wait 2");
            Assert.Equal("Spiel laden", run.Text("GameManager/UITexts2"));
            run.Do("call GameManager/menuPanel/languageButton Button onClick", "call GameManager/languagePanel/LangButtons/Lang2 Button onClick", "call GameManager/menuPanel/newGameButton Button onClick", "wait 0.5",
                "call GameManager/_buttons/nextFrameButton Button onClick", "wait 3");
            Assert.Equal("Grand-père ! Je suis venue dès que j'ai reçu ta lettre.", run.Text("GameManager/body"));
            run.Clean();
        }

        [Fact]
        public void TheMenuPanelsOpenAndClose()
        {
            using var run = new GameRun();
            run.Do("wait 2", "call GameManager/menuPanel/creditsButton Button onClick");
            Assert.True(run.Obj("GameManager/creditsPanel").activeSelf);
            run.Do("call GameManager/creditsPanel/closeButton Button onClick", "wait 0.5");
            Assert.False(run.Obj("GameManager/creditsPanel").activeSelf);

            // While the quit panel is up, the credits button goes to Refused; its no button hides
            // the panel and makes the menu panel interactable again.
            run.Do("call GameManager/menuPanel/quitButton Button onClick");
            Assert.Equal(1, run.Get<CanvasGroup>("GameManager/QuitGamePanel").alpha);
            run.Refused("call GameManager/menuPanel/creditsButton Button onClick");
            run.Do("call GameManager/QuitGamePanel/noButton Button onClick");
            Assert.Equal(0, run.Get<CanvasGroup>("GameManager/QuitGamePanel").alpha);
            Assert.True(run.Get<CanvasGroup>("GameManager/menuPanel").interactable);

            // "Resolution applied" is still shown 0.7 after the click and has cleared by 1.2.
            run.Do("call GameManager/menuPanel/settings/saveSettingsButton Button onClick", "wait 0.5", "call GameManager/menuPanel/settings/applyResolutionButton Button onClick");
            Assert.Equal("Resolution applied", run.Text("GameManager/feedbackText"));
            run.Do("wait 0.7");
            Assert.Equal("Resolution applied", run.Text("GameManager/feedbackText"));
            run.Do("wait 0.5");
            Assert.Equal("", run.Text("GameManager/feedbackText"));

            // Saying yes to quitting writes Application.Quit to the run's log, and the
            // full-version panel stays at alpha 0 in this demo run.
            run.Do("call GameManager/menuPanel/quitButton Button onClick", "call GameManager/QuitGamePanel/yesButton Button onClick");
            Assert.Contains("Application.Quit", run.Log);
            Assert.Equal(0, run.Get<CanvasGroup>("GameManager/fullVersionPanel").alpha);
            run.Clean();
        }
    }
}
