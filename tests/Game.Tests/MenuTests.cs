using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void OpeningTheMenuShowsTheEmptySlotsAndTheDemoVersion()
        {
            using var run = new GameRun();
            run.Do("wait 2");
            Assert.Equal("Empty", run.Text("GameManager/newGameSlots0/Name"));
            Assert.StartsWith("Demo Version", run.Get<UnityEngine.UI.Text>("GameManager/eaVersion").text);
            run.Clean();
        }
    }
}
