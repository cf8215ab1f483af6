using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class StartUpTests
    {
        [Fact]
        public void BootLoadsConfigAndShowsLoginButtons()
        {
            Boot();
            Assert.True(Until(() => Active("MainCanvas/GameLoading/btn_layout/btn_visitor")), Screen());
            Assert.NotEmpty(ConfigManager.wormtypes);
            Assert.Contains("127.0.0.1", string.Join(",", ConfigManager.serverGate));
        }
    }
}
