using ChartUtil.Demo;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>cutscene1..cutscene4: the story frames; each character portrait has a hover text; the frame buttons (next,
        /// previous, skip, menu) sit under _buttons, which the code locks when the scene ends.</summary>
        static void CutScene(Builder b, int n)
        {
            b.Values["CutScene.cutsceneID"] = i => n;
            b.Children["_character1"] = b.Children["_character2"] = b.Children["_character3"] = new[] { ":CutSceneHoverButton" };
            b.Lengths["sfxPlay.clips"] = 5;
            foreach (var (button, call) in new[] { ("nextFrameButton", "NextFrame"), ("prevFrameButton", "PrevFrame") })
            {
                b.Names["CutScene." + button] = "_buttons/" + button;
                b.Listeners["CutScene." + button] = "GameManager:CutScene." + call;
            }
            b.Links["CutScene._forwardButton"] = "GameManager/_buttons/nextFrameButton";
            var gameManager = b.Root("GameManager", typeof(CutScene), typeof(TextAnim), typeof(sfxPlay));
            for (int c = 1; c <= 3; c++)
                gameManager.transform.Find("_character" + c).GetComponent<CutSceneHoverButton>().ID = 12 + c;
            Button(gameManager.transform, "_buttons/skipButton", "GameManager:CutScene.ContinueToLevel");
            Button(gameManager.transform, "_buttons/menuButton", "GameManager:CutScene.MainMenu");
            gameManager.transform.Find("hover1").GetComponent<UnityEngine.CanvasGroup>().alpha = 0;
        }
    }
}
