using System;
using System.IO;
using System.Linq;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Xunit;

namespace MelriTra.Tests
{
    /// <summary>
    /// The start-up module (intialiseEpicPen) run with test host callbacks: settings in a
    /// temporary folder, one screen, and a web proxy on 127.0.0.1 that refuses every request.
    /// </summary>
    public partial class CoreTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "melritra-core-" + Guid.NewGuid().ToString("N"));
        private readonly RefusingProxy proxy = new RefusingProxy();
        private readonly System.Net.IWebProxy defaultProxy = System.Net.WebRequest.DefaultWebProxy;

        public void Dispose()
        {
            // The program sets its proxy for the whole process; other tests get theirs back.
            System.Net.WebRequest.DefaultWebProxy = defaultProxy;
            proxy.Dispose();
            try { Directory.Delete(folder, true); } catch (Exception) { }
        }

        private string SettingsFile => Path.Combine(folder, "settings.json");

        [Fact]
        public void AChangedSettingIsSavedAndLoadedOnTheNextStart()
        {
            CoreHost first = new CoreHost(folder, proxy.Port).Start();
            Assert.Equal(ViewModel.PenSize.Medium, first.Tools.PenSize.Value);

            first.Tools.PenSize.OnNext(ViewModel.PenSize.Large);
            first.Tools.WindowPosition.OnNext(FSharpOption<Tuple<int, int>>.Some(new Tuple<int, int>(10, 20)));
            first.SettingsModel.RememberContentWhenClosed.OnNext(true);
            CoreHost.WaitFor(() => File.Exists(SettingsFile) && File.ReadAllText(SettingsFile).Contains("\"rememberContentWhenClosed\": true"), "the settings to be saved");

            CoreHost second = new CoreHost(folder, proxy.Port).Start();
            Assert.Equal(ViewModel.PenSize.Large, second.Tools.PenSize.Value);
            Assert.True(second.SettingsModel.RememberContentWhenClosed.Value);
            Assert.Equal(new Tuple<int, int>(10, 20), second.Tools.StartUpPosition.Value.Value);
        }

        [Fact]
        public void AnActivationTheServerCannotConfirmFailsAndGrantsNothing()
        {
            CoreHost host = new CoreHost(folder, proxy.Port).Start();
            Tuple<ushort, ushort, ushort, ushort, ushort, ushort> code = new Tuple<ushort, ushort, ushort, ushort, ushort, ushort>(0x1234, 0x5678, 0x9abc, 0xdef0, 0x1234, 0x5678);

            ViewModel.ActivationResult result = FSharpAsync.RunSynchronously(host.UI.upgradeViewModel.Activate.contents.Invoke(code), null, null);

            Assert.True(result is ViewModel.ActivationResult.Failure);
            Assert.Contains(proxy.Requests, request => request.Contains("licencing.example"));
            Assert.False(host.Tools.isPro.Value);
            Assert.False(host.Tools.isTrial.Value);
            host.Tools.PenSize.OnNext(ViewModel.PenSize.Small);
            CoreHost.WaitFor(() => File.Exists(SettingsFile) && File.ReadAllText(SettingsFile).Contains("Small"), "the settings to be saved");
            Assert.Contains("\"licenceSettings\": null", File.ReadAllText(SettingsFile));
        }

        [Fact]
        public void AStoredLicenceLoadsWithTheOtherSettingsAndIsCheckedAgain()
        {
            CoreHost first = new CoreHost(folder, proxy.Port).Start();
            first.Tools.PenSize.OnNext(ViewModel.PenSize.Large);
            CoreHost.WaitFor(() => File.Exists(SettingsFile) && File.ReadAllText(SettingsFile).Contains("Large"), "the settings to be saved");

            Settings.LicenceSettings licence = new Settings.LicenceSettings(
                new Tuple<ushort, ushort, ushort, ushort, ushort, ushort>(1, 2, 3, 4, 5, 6),
                new ViewModel.LicenceInfo(ViewModel.LicenceType.Business, "name", "", null), null);
            Newtonsoft.Json.Linq.JObject saved = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(SettingsFile));
            saved["licenceSettings"] = Newtonsoft.Json.Linq.JToken.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(licence, new Common.OptionConverter()));
            File.WriteAllText(SettingsFile, saved.ToString());

            CoreHost second = new CoreHost(folder, proxy.Port).Start();
            Assert.Equal(ViewModel.PenSize.Large, second.Tools.PenSize.Value);
            Assert.False(second.Tools.isPro.Value);
        }

        [Fact]
        public void UndoTakesBackTheLastStrokeAndClearRemovesThemAll()
        {
            CoreHost host = new CoreHost(folder, proxy.Port).Start();
            TestWindow window = Assert.Single(host.Windows);

            window.Draw(CoreHost.AStroke(1));
            window.Draw(CoreHost.AStroke(2));
            host.Tools.UndoClicked.OnNext(null);
            Assert.Single(window.Strokes);

            host.Tools.UndoClicked.OnNext(null);
            Assert.Empty(window.Strokes);

            window.Draw(CoreHost.AStroke(3));
            window.Draw(CoreHost.AStroke(4));
            host.Tools.ClearClicked.OnNext(null);
            Assert.Empty(window.Strokes);
        }

        [Fact]
        public void UndoGoesBackNoFurtherThanWhatTheWindowsLoaded()
        {
            CoreHost first = new CoreHost(folder, proxy.Port).Start();
            first.SettingsModel.RememberContentWhenClosed.OnNext(true);
            first.Windows[0].Draw(CoreHost.AStroke(1));
            CoreHost.WaitFor(() => File.Exists(SettingsFile) && File.ReadAllText(SettingsFile).Contains("\"rememberContentWhenClosed\": true"), "the settings to be saved");
            first.Tools.AboutToQuit.OnNext(null);

            CoreHost host = new CoreHost(folder, proxy.Port).Start();
            TestWindow window = Assert.Single(host.Windows);
            host.Tools.UndoClicked.OnNext(null);
            Assert.Single(window.Strokes);
            window.Draw(CoreHost.AStroke(2));
            host.Tools.UndoClicked.OnNext(null);
            host.Tools.UndoClicked.OnNext(null);
            Assert.Single(window.Strokes);

            // The screens change and the windows load again.
            window.Draw(CoreHost.AStroke(3));
            ((System.Reactive.Subjects.Subject<Unit>)host.Params.displaySettingsChanged).OnNext(null);
            TestWindow reloaded = host.Windows.Last();
            reloaded.Load();
            host.Tools.UndoClicked.OnNext(null);
            Assert.Equal(2, reloaded.Strokes.Count);
        }

        [Fact]
        public void AFailedUpdateCheckLeavesTheProgramRunning()
        {
            CoreHost host = new CoreHost(folder, proxy.Port).Start();

            CoreHost.WaitFor(() => proxy.Requests.Any(request => request.Contains("updates.vendor.example")), "the update check");
            host.Tools.PenSize.OnNext(ViewModel.PenSize.VerySmall);
            CoreHost.WaitFor(() => File.Exists(SettingsFile) && File.ReadAllText(SettingsFile).Contains("VerySmall"), "the settings to be saved");
            Assert.Equal(0, host.ExitCalls);
        }
    }
}
