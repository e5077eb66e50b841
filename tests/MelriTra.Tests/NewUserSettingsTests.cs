using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using Content = CrossPlatformUI.Content<object, object>;

// Settings as a new user meets them: a run-at-login entry that the installer made before the
// first start, and "hide pro tools" ticked in the settings panel.
namespace MelriTra.Tests
{
    public partial class CoreTests
    {
        [Fact]
        public void ARunAtLoginEntryMadeBeforeTheFirstStartIsKept()
        {
            CoreHost host = new CoreHost(folder, proxy.Port) { RunAtLogin = true }.Start();

            CoreHost.WaitFor(() => File.Exists(SettingsFile), "the first save");
            Assert.True(host.RunAtLogin);
            Assert.True(host.SettingsModel.StartOnWindowsLogin.Value);
        }
    }
}

public partial class ToolbarWindowTests
{
    [Fact]
    public void TickingHideProToolsInTheSettingsPanelMakesTheToolbar60Shorter()
    {
        double toolbar = Named("toolbarBlackBG").height.Value.Value, shadow = Named("middleShadow").height.Value.Value;
        string hide = UIStrings.getString(tools.Lang.Value, UIStrings.Strings.settings_hideprotools);
        Func<Content.TextBlock> row = () => SidePanelTests.All(root).OfType<Content.TextBlock>().FirstOrDefault(t => t.Item2.text.Value == hide);
        // The side panels join the toolbar a second after it opens.
        SpinWait.SpinUntil(() => row() != null, 20000);
        Named("menuSettingsTextBlockParent").mouseUp.OnNext(ToolbarTree.Click);

        row().Item1.mouseUp.OnNext(ToolbarTree.Click);

        Assert.True(tools.HideProTools.Value);
        Assert.Equal(toolbar - 60, Named("toolbarBlackBG").height.Value.Value);
        Assert.Equal(shadow - 60, Named("middleShadow").height.Value.Value);
    }
}
