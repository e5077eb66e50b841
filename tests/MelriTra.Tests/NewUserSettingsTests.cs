using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.FSharp.Core;
using Xunit;
using Content = CrossPlatformUI.Content<object, object>;

// Settings as a new user meets them: a run-at-login entry that the installer made before the
// first start, the whiteboard's screen picked in the settings panel, and "hide pro tools" ticked
// there.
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

        [Fact]
        public void TheScreenListNamesTheScreensAndThePickedOneIsKept()
        {
            // The panel's handlers run where the values arrive, as on the toolbar's UI thread.
            SynchronizationContext.SetSynchronizationContext(new ImmediateSynchronizationContext());
            Func<CoreHost, CrossPlatformUI.ComboBox> screenList = host => SidePanelTests.All(SidePanelTests.Settings(host.SettingsModel, host.Tools, false).SideWindow)
                .OfType<CrossPlatformUI.Content<string, object>.ComboBox>().First().Item2;
            CrossPlatformUI.ComboBox list = screenList(new CoreHost(folder, proxy.Port) { Screens = 2 }.Start());
            Assert.Equal(new[] { "Screen 1", "Screen 2" }, list.items.Value.Select(item => item.Item1));

            list.value.OnNext(FSharpOption<string>.Some(list.items.Value.Single(item => item.Item1 == "Screen 2").Item2));
            CoreHost.WaitFor(() => File.Exists(SettingsFile) && File.ReadAllText(SettingsFile).Contains("\"whiteboardSingleScreenIndex\": 1"), "the choice to be saved");

            // The next start, with that screen gone.
            CoreHost next = new CoreHost(folder, proxy.Port).Start();
            Assert.Equal(1, next.SettingsModel.WhiteboardSingleScreenIndex.Value);
            Assert.Equal(new[] { "Screen 1", "Screen 2 (Screen unavailable)" }, screenList(next).items.Value.Select(item => item.Item1));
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
