using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;
using Xunit;

// The host's start (007 MainApp): the installer's arguments, and the line a second start sends
// to the running instance over the command pipe, as that instance's pipe handler reads it.
public class HostStartTests
{
    [Fact]
    public void TheInstallerArgumentsBecomeTheInstallerMode()
    {
        var mode = MainApp.ParseInstallerMode(new[] {
            "-startup", "-wizard_hwnd", "4242", "-setup_exe_path", "C:\\setup.exe", "-silent_mode", "True",
            "-run_on_startup", "false", "-send_anonymous_usage_telemetry", "true", "-ac", "ABCD-1234" }, null).Value;

        Assert.Equal("ABCD-1234", mode.activationCode.Value);
        Assert.True(mode.silentMode);
        Assert.False(mode.runOnStartup);
        Assert.True(mode.telemetry);
        Assert.Equal(4242UL, mode.hwnd);
        Assert.Equal("C:\\setup.exe", mode.exePath);

        // Missing arguments take their defaults.
        var plain = MainApp.ParseInstallerMode(new[] { "-startup" }, null).Value;
        Assert.Null(plain.activationCode);
        Assert.False(plain.silentMode || plain.runOnStartup || plain.telemetry);
        Assert.Equal(0UL, plain.hwnd);
        Assert.Equal("", plain.exePath);

        // "0" means no code, and so does a trailing "-ac" with nothing after it.
        Assert.Null(MainApp.ParseInstallerMode(new[] { "-ac", "0" }, null).Value.activationCode);
        Assert.Null(MainApp.ParseInstallerMode(new[] { "-silent_mode", "true", "-ac" }, null).Value.activationCode);

        // A malformed value stops the start.
        Assert.Throws<FormatException>(() => MainApp.ParseInstallerMode(new[] { "-silent_mode", "yes" }, null));
        Assert.Throws<FormatException>(() => MainApp.ParseInstallerMode(new[] { "-wizard_hwnd", "0x10" }, null));
    }

    private static List<string> Deliver(string line)
    {
        var seen = new List<string>();
        var kill = new Subject<Unit>();
        var show = new Subject<Unit>();
        kill.Subscribe(_ => seen.Add("kill"));
        show.Subscribe(_ => seen.Add("show"));
        // The handler acts on the line at once; the pipe's clean-up is the async it returns,
        // which is not run here.
        new MainApp.HandleCommandLine(kill, show, null, null).Invoke(line);
        return seen;
    }

    [Fact]
    public void ASecondStartShowsTheToolbarOrStopsTheRunningInstance()
    {
        Assert.Equal(new[] { "show" }, Deliver(MainApp.CommandLineMessage(new string[0])));
        Assert.Equal(new[] { "show" }, Deliver(MainApp.CommandLineMessage(new[] { "-ac", "ABCD-1234" })));
        Assert.Empty(Deliver(MainApp.CommandLineMessage(new[] { "-startup" })));
        Assert.Equal(new[] { "kill" }, Deliver(MainApp.CommandLineMessage(new[] { "-startup", "-kill" })));
        // A line without the exact start prefix is ignored.
        Assert.Empty(Deliver("EpicPenStart:-kill"));
    }
}
