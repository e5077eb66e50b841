using System.Windows.Input;
using CrossPlatformUIWin;
using Xunit;
using Keys = System.Windows.Forms.Keys;

/// <summary>
/// The key mapping of CPtoWPF, through which a window's key presses reach the model as Windows
/// Forms keys (keyDown, keyUp, pressedKeys).
/// </summary>
public class CPtoWPFTests
{
    [Fact]
    public void WpfKeysMapToWinFormsKeysByNameThenByModifier()
    {
        Assert.Equal(Keys.A, CPtoWPF.ToWinFormsKey(Key.A).Value);
        Assert.Equal(Keys.F4, CPtoWPF.ToWinFormsKey(Key.F4).Value);
        // No Keys member bears these names: left and right fall back to the plain modifier.
        Assert.Equal(Keys.Shift, CPtoWPF.ToWinFormsKey(Key.RightShift).Value);
        Assert.Equal(Keys.Control, CPtoWPF.ToWinFormsKey(Key.LeftCtrl).Value);
        // A key with no Windows Forms counterpart is dropped.
        Assert.Null(CPtoWPF.ToWinFormsKey(Key.System));
    }
}
