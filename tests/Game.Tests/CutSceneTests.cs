/*
 * Drives the game through GameRun's scripted commands, where "wait s" advances time and "call path
 * Component member" invokes a member of an object's component, then checks the shown texts,
 * animator triggers, canvas groups and saved progress. One test follows a new game from the menu
 * into its first cut scene and on to the level scene; the other opens each of the four cut scene
 * scenes and walks all their frames.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CutSceneTests
    {
        [Fact]
        public void ANewGamePlaysTheFirstCutSceneAndLoadsTheLevel()
        {
            using var run = new GameRun();
            run.Do("wait 2", "call GameManager/menuPanel/newGameButton Button onClick", "wait 0.5");
            const string first = "High in the misty hills lies an old tea garden.";
            var typed = run.Text("GameManager/bodyNarrator");
            // Half a second in, the first narrator line is only partly typed: a non-empty prefix
            // shorter than the full line.
            Assert.True(typed.Length > 0 && typed.Length < first.Length && first.StartsWith(typed), typed);
            // By 2.5 seconds the line is complete, and hovering the first character is expected to
            // be refused on this narrator-only frame.
            run.Do("wait 2").Refused("call GameManager/_character1 CutSceneHoverButton HoverIn");
            Assert.Equal(first, run.Text("GameManager/bodyNarrator"));

            run.Do("call GameManager/_buttons/nextFrameButton Button onClick", "wait 2");
            Assert.Equal("Asha", run.Text("GameManager/title"));
            Assert.Equal("Grandpa! I came as soon as I got your letter.", run.Text("GameManager/body"));
            // A dialogue frame fills title and body and leaves the narrator box empty.
            Assert.Equal("", run.Text("GameManager/bodyNarrator"));
            Assert.Equal("fadeIn", run.Get<Animator>("GameManager/_character1").lastTrigger);

            run.Do("call GameManager/_character1 CutSceneHoverButton HoverIn", "wait 0.3");
            // The hover card is still hidden 0.3 seconds after HoverIn and shown by 0.6 seconds;
            // HoverOut hides it with no wait.
            Assert.Equal(0, run.Get<CanvasGroup>("GameManager/hover1").alpha);
            run.Do("wait 0.3");
            Assert.Equal(1, run.Get<CanvasGroup>("GameManager/hover1").alpha);
            Assert.StartsWith("Asha: back home", run.Text("GameManager/hover1Text"));
            run.Do("call GameManager/_character1 CutSceneHoverButton HoverOut");
            Assert.Equal(0, run.Get<CanvasGroup>("GameManager/hover1").alpha);

            // Stepping back to the first frame and skipping hides the character, restores the
            // narrator line and locks the frame buttons before the scene changes.
            run.Do("call GameManager/_buttons/prevFrameButton Button onClick", "call GameManager/_buttons/skipButton Button onClick");
            Assert.False(run.Obj("GameManager/_character1").activeSelf);
            Assert.Equal(first, run.Text("GameManager/bodyNarrator"));
            Assert.False(run.Get<CanvasGroup>("GameManager/_buttons").interactable);
            run.Clean();
            run.Do("wait 0.5");
            // Half a second after the skip the level scene is active, and after Restart
            // gameProgress0 reads 1.
            Assert.Equal("level", EngineLoop.activeScene);
            run.Restart();
            Assert.Equal(1, run.Int("GameData", "runtimeData", "gameProgress0"));
        }

        [Fact]
        public void EachCutScenePlaysItsFramesBetweenItsEndsAndSetsItsProgress()
        {
            // Per cut scene: the first and last numbers of its CutScene keys in UILocalizedStatic
            // and the gameProgress0 a skip sets; scene 1 spans CutScene1 to CutScene24, so 24
            // frames.
            var scenes = new[] { (1, 24, 1), (25, 34, 3), (35, 45, 5), (46, 62, 7) };
            for (int n = 1; n <= 4; n++)
            {
                var (first, last, progress) = scenes[n - 1];
                using var run = new GameRun("cutscene" + n);
                // Joins dialogue and narrator text, so a frame matches its story line whichever
                // box shows it, as long as the other box is empty.
                string Frame() => run.Text("GameManager/body") + run.Text("GameManager/bodyNarrator");
                string Story(int i) => run.Str("UILocalizedStatic", "CutScene" + i, "english");
                // The waits let the letter-by-letter typing finish; previous on the first frame
                // must leave it there with previous disabled.
                run.Do("wait 4", "call GameManager/_buttons/prevFrameButton Button onClick", "wait 4");
                Assert.Equal(Story(first), Frame());
                Assert.False(run.Get<Button>("GameManager/_buttons/prevFrameButton").interactable);

                // frames counts the frame already shown and adds one per click while next stays
                // interactable, so scene 1 ends at 24 after 23 clicks.
                int frames = 1;
                for (; run.Get<Button>("GameManager/_buttons/nextFrameButton").interactable; frames++) run.Do("call GameManager/_buttons/nextFrameButton Button onClick");
                // On the last frame another next click is expected to be refused, and one step
                // back makes next interactable again.
                run.Do("wait 4");
                run.Refused("call GameManager/_buttons/nextFrameButton Button onClick");
                Assert.Equal(last - first + 1, frames);
                Assert.Equal(Story(last), Frame());
                run.Do("call GameManager/_buttons/prevFrameButton Button onClick");
                Assert.True(run.Get<Button>("GameManager/_buttons/nextFrameButton").interactable);

                // Skipping from the second-to-last frame still stores the scene's progress: 1, 3,
                // 5 or 7.
                run.Do("call GameManager/_buttons/skipButton Button onClick");
                Assert.Equal(progress, run.Int("GameData", "runtimeData", "gameProgress0"));
                run.Clean();
            }
        }
    }
}
