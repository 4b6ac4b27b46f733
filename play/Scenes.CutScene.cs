using ChartUtil.Demo;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>cutscene1..cutscene4: the story frames; each character portrait has a hover text.</summary>
        static void CutScene(Builder b, int n)
        {
            b.Values["CutScene.cutsceneID"] = i => n;
            b.Children["_character1"] = b.Children["_character2"] = b.Children["_character3"] = new[] { ":CutSceneHoverButton" };
            b.Lengths["sfxPlay.clips"] = 5;
            var gameManager = b.Root("GameManager", typeof(CutScene), typeof(TextAnim), typeof(sfxPlay));
            for (int c = 1; c <= 3; c++)
                gameManager.transform.Find("_character" + c).GetComponent<CutSceneHoverButton>().ID = 12 + c;
            gameManager.transform.Find("hover1").GetComponent<UnityEngine.CanvasGroup>().alpha = 0;
        }
    }
}
