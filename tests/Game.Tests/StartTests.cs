using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        // A new device: login answers USER_NOT_FOUND, the game makes its dummy club, shows the terms of use and reaches Top.
        [Fact]
        public void FirstStartSignsUpAcceptsTheTermsAndReachesTop()
        {
            var run = new PlayerRun();
            string output = run.Start("tap LoginScene OnButtonClickStart\ntap Login_UserPolicyWindow OnButtonClickYes\nlook\n");

            Assert.Contains("== scene Login", output);
            Assert.Contains("== scene Top", output);
            GameServer.Player player = run.Server.State.Players.Single();
            Assert.Contains("clubNameView: " + player.User.club_name, output);
            Assert.Contains("clubLevelView: Lv" + player.User.level, output);
            Assert.Equal(1, player.User.use_agreement);
        }
    }
}
