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
        static void Release(GameRun run) { Assets.Settings.demo = false; }

        static GameRun NameSlot(GameRun run, int slot, string name)
        {
            return run.Do($"call GameManager/newGameSlots{slot} GameSlotButton EnterNewSlot", $"type GameManager/_nameInput {name}",
                "call GameManager/saveNameButton GameSlotButton EnterNewSlotNameSave");
        }

        [Fact]
        public void OpeningTheMenuShowsTheEmptySlotsAndTheDemoVersion()
        {
            using var run = new GameRun();
            run.Do("wait 2");
            Assert.Equal("Empty", run.Text("GameManager/newGameSlots0/Name"));
            Assert.Equal("Empty", run.Text("GameManager/loadGameSlots4/Name"));
            Assert.StartsWith("Demo Version", run.Get<Text>("GameManager/eaVersion").text);
            Assert.Equal("Play the Demo", run.Text("GameManager/UITexts0"));
            Assert.False(run.Obj("GameManager/Sandboxbutton").activeSelf);
            Assert.False(run.Get<Button>("GameManager/loadGameButton").interactable);
            Assert.Equal(0, run.Get<CanvasGroup>("GameManager/QuitGamePanel").alpha);
            run.Clean();
        }

        [Fact]
        public void ANewDemoGameTakesSlotZeroAndIsKeptAfterARestart()
        {
            using var run = new GameRun();
            run.Do("wait 2", "call GameManager Menu NewGamePanelOpen False", "wait 0.5");
            Assert.Equal("cutscene1", EngineLoop.activeScene);
            Assert.True(run.Bool("GameData", "runtimeData", "hasSlot0"));
            Assert.Equal(0, run.Int("GameData", "runtimeData", "gameProgress0"));
            run.Restart().Do("wait 2");
            Assert.True(run.Get<Button>("GameManager/loadGameButton").interactable);
            run.Do("call GameManager Menu LoadGameButtonPressed", "wait 0.5");
            Assert.Equal("cutscene1", EngineLoop.activeScene);
            run.Clean();
        }

        [Fact]
        public void ANamedSlotRefusesAnEmptyNameAndStartsTheStoryOrTheSandbox()
        {
            using var run = new GameRun("menu", Release);
            run.Do("wait 2", "call GameManager Menu NewGamePanelOpen False");
            Assert.StartsWith("Release Version", run.Get<Text>("GameManager/eaVersion").text);
            Assert.Equal("Story Mode", run.Text("GameManager/UITexts0"));
            Assert.True(run.Obj("GameManager/Sandboxbutton").activeSelf);
            Assert.True(run.Obj("GameManager/newGamePanel").activeSelf);
            NameSlot(run, 1, "");
            Assert.Equal("Empty", run.Text("GameManager/newGameSlots1/Name"));
            Assert.Equal(1, run.Get<CanvasGroup>("GameManager/EnterSlotNamePanel").alpha);
            Assert.False(run.Bool("GameData", "runtimeData", "hasSlot1"));

            NameSlot(run, 1, "Darjeeling Hills");
            Assert.Equal("Darjeeling Hills", run.Text("GameManager/loadGameSlots1/Name"));
            Assert.True(run.Obj("GameManager/loadGamePanel").activeSelf);
            Assert.Equal("pulse", run.Get<Animator>("GameManager/loadGameSlots1").lastTrigger);
            run.Do("call GameManager/loadGameSlots1 GameSlotButton loadGameSlotPressed", "wait 0.5");
            Assert.Equal("cutscene1", EngineLoop.activeScene);
            run.Clean();

            run.Restart(setup: Release).Do("wait 2", "call GameManager Menu NewGamePanelOpen True");
            Assert.Equal("Darjeeling Hills", run.Text("GameManager/newGameSlots1/Name"));
            Assert.False(run.Get<Button>("GameManager/newGameSlots1").interactable);
            NameSlot(run, 3, "Assam");
            Assert.Equal(100, run.Int("GameData", "runtimeData", "gameProgress3"));
            run.Do("call GameManager/loadGameSlots3 GameSlotButton loadGameSlotPressed", "wait 0.5");
            Assert.Equal("level", EngineLoop.activeScene);
        }

        [Fact]
        public void DeletingASlotAsksFirstThenEmptiesIt()
        {
            using var run = new GameRun("menu", Release);
            run.Do("wait 2", "call GameManager Menu NewGamePanelOpen False");
            NameSlot(NameSlot(run, 1, "Darjeeling"), 3, "Assam");
            run.Do("call GameManager Menu LoadGamePanelClose", "call GameManager Menu NewGamePanelOpen False",
                "call GameManager/newGameSlotsRecycle3 GameSlotButton RecycleSlot");
            Assert.Equal("Delete all the game progress of Assam?", run.Text("GameManager/deleteWarningMessage"));
            Assert.Equal(1, run.Get<CanvasGroup>("GameManager/DeleteSlotNameWarningPanel").alpha);
            run.Do("call GameManager Menu DeleteWarningPanelClose");
            Assert.Equal("Assam", run.Text("GameManager/newGameSlots3/Name"));

            run.Do("call GameManager/newGameSlotsRecycle3 GameSlotButton RecycleSlot", "call GameManager/DeleteWarningYesButton GameSlotButton DeleteWarningYes");
            Assert.Equal(0, run.Get<CanvasGroup>("GameManager/DeleteSlotNameWarningPanel").alpha);
            Assert.Equal("Empty", run.Text("GameManager/newGameSlots3/Name"));
            Assert.True(run.Get<Button>("GameManager/newGameSlots3").interactable);
            Assert.False(run.Get<Button>("GameManager/newGameSlotsRecycle3").interactable);
            Assert.False(run.Get<Button>("GameManager/loadGameSlots3").interactable);
            run.Clean();

            run.Restart(setup: Release).Do("wait 2");
            Assert.Equal("Empty", run.Text("GameManager/loadGameSlots3/Name"));
            Assert.Equal("Darjeeling", run.Text("GameManager/loadGameSlots1/Name"));
        }

        [Fact]
        public void LoadingASlotOpensTheSceneItsProgressNames()
        {
            using var run = new GameRun("menu", Release);
            run.Do("wait 2");
            var data = run.Db("GameData");
            data.SetData("GameData", "runtimeData", "hasSlot2", new BoolType(true));
            data.SetData("GameData", "runtimeData", "slot2Name", new StringType("Nilgiri"));
            data.SetData("GameData", "runtimeData", "gameProgress2", new IntType(6));
            data.SaveDatabase("GameData");
            run.Restart(setup: Release).Do("wait 2", "call GameManager Menu LoadGameButtonPressed");
            Assert.True(run.Obj("GameManager/loadGamePanel").activeSelf);
            Assert.Equal("Nilgiri", run.Text("GameManager/loadGameSlots2/Name"));
            Assert.True(run.Get<Button>("GameManager/loadGameSlots2").interactable);
            Assert.False(run.Get<Button>("GameManager/loadGameSlots0").interactable);
            run.Do("call GameManager/loadGameSlots2 GameSlotButton loadGameSlotPressed");
            Assert.Equal("Loading", run.Text("GameManager/feedbackText"));
            run.Do("wait 0.5");
            Assert.Equal("cutscene4", EngineLoop.activeScene);
            Assert.Equal(2, run.Int("GameData", "runtimeData", "currentSlot"));
            run.Do("wait 1", "call GameManager CutScene ContinueToLevel");
            Assert.Equal(7, run.Int("GameData", "runtimeData", "gameProgress2"));
            run.Clean();
        }

        [Fact]
        public void TheDemoLoadsSlotZeroStraightIntoTheSceneOfItsProgress()
        {
            foreach (var (progress, scene) in new[] { (2, "cutscene2"), (4, "cutscene3"), (5, "level") })
            {
                using var run = new GameRun();
                run.Do("wait 2");
                run.Db("GameData").SetData("GameData", "runtimeData", "gameProgress0", new IntType(progress));
                run.Do("call GameManager Menu LoadGameButtonPressed", "wait 0.5");
                Assert.Equal(scene, EngineLoop.activeScene);
            }
        }

        [Fact]
        public void ChoosingALanguageChangesTheMenuAndTheStory()
        {
            using var run = new GameRun();
            run.Do("wait 2", "call GameManager Menu LanguagePanelOpen");
            Assert.True(run.Obj("GameManager/languagePanel/LangButtons/Lang0/Tick").activeSelf);
            run.Do("call GameManager Menu SetLanguage 1");
            Assert.False(run.Obj("GameManager/languagePanel/LangButtons/Lang0/Tick").activeSelf);
            Assert.True(run.Obj("GameManager/languagePanel/LangButtons/Lang1/Tick").activeSelf);
            Assert.Equal("Leer", run.Text("GameManager/newGameSlots0/Name"));
            Assert.Equal("Demo spielen", run.Text("GameManager/UITexts0"));
            Assert.Equal("Sehr niedrig", run.Get<bl_SingleSettingsBinding>("GameManager/gameQuality").optionsNames[0]);
            Assert.Equal("Aus", run.Get<bl_SingleSettingsBinding>("GameManager/audioEnable").optionsNames[0]);
            run.Do("call GameManager Menu LanguagePanelClose", "wait 1");
            Assert.False(run.Obj("GameManager/languagePanel").activeSelf);

            run.Restart().Do("wait 2");
            Assert.Equal("Spiel laden", run.Text("GameManager/UITexts2"));
            run.Do("call GameManager Menu LanguagePanelOpen", "call GameManager Menu SetLanguage 2", "call GameManager Menu NewGamePanelOpen False", "wait 0.5",
                "call GameManager CutScene NextFrame", "wait 3");
            Assert.Equal("Grand-père ! Je suis venue dès que j'ai reçu ta lettre.", run.Text("GameManager/body"));
            run.Clean();
        }

        [Fact]
        public void TheMenuPanelsOpenAndClose()
        {
            using var run = new GameRun();
            run.Do("wait 2", "call GameManager Menu CreditsPanelOpen");
            Assert.True(run.Obj("GameManager/creditsPanel").activeSelf);
            run.Do("call GameManager Menu CreditsPanelClose", "wait 0.5");
            Assert.False(run.Obj("GameManager/creditsPanel").activeSelf);

            run.Do("call GameManager Menu QuitPanelOpen");
            Assert.Equal(1, run.Get<CanvasGroup>("GameManager/QuitGamePanel").alpha);
            Assert.False(run.Get<CanvasGroup>("GameManager/menuPanel").interactable);
            run.Do("call GameManager Menu QuitPanelClose");
            Assert.Equal(0, run.Get<CanvasGroup>("GameManager/QuitGamePanel").alpha);
            Assert.True(run.Get<CanvasGroup>("GameManager/menuPanel").interactable);

            run.Do("call GameManager Menu feedback 1", "wait 0.5", "call GameManager Menu feedback 2");
            Assert.Equal("Resolution applied", run.Text("GameManager/feedbackText"));
            run.Do("wait 0.7");
            Assert.Equal("Resolution applied", run.Text("GameManager/feedbackText"));
            run.Do("wait 0.5");
            Assert.Equal("", run.Text("GameManager/feedbackText"));

            run.Do("call GameManager Menu QuitPanelOpen", "call GameManager Menu GameQuit");
            Assert.Contains("Application.Quit", run.Log);
            Assert.Equal(0, run.Get<CanvasGroup>("GameManager/fullVersionPanel").alpha);
            run.Clean();
        }
    }
}
