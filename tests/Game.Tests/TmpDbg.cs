using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static Game.Tests.Play;
namespace Game.Tests
{
    public class TmpDbg
    {
        readonly ITestOutputHelper o; public TmpDbg(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Dbg()
        {
            Application.logMessageReceived += (m, st, t) => { if (t == LogType.Exception) {
                try { var wl = GameObject.Find("WormLayer"); var t1 = wl.transform; var t2 = t1.FindChild("Worm(Clone)"); o.WriteLine("t2 " + (t2 == null)); var t3 = t2.FindChild("Sleep(Clone)"); o.WriteLine("t3 " + (t3 == null) + " " + t3.GetType()); var g3 = t3.gameObject; o.WriteLine("g3 " + (g3 == null)); } catch (Exception ex) { o.WriteLine("ERR " + ex); } } };
            ShopTests.Returning(u => u.count["universal_shard"] = 10);
            Click("MainCanvas/IndexPanel/BackgroundLayer/Background_1/Summon");
            Assert.True(Until(() => Engine.ActiveScene == "Shop" && Text("MainCanvas/ShopPanel/InfoPanel/Name") != null));
            Click("MainCanvas/ShopPanel/ScrollPanel/Content/1");
            Wait(1);
            Click("MainCanvas/ShopPanel/UpgradePanel/Upgrade");
            Wait(0.5f);
            Click("MainCanvas/CancleDialog(Clone)/Confirm");
            Wait(2);
        }
    }
}
