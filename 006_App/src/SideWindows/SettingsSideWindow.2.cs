/*
 * Gives the settings side window a static factory. It calls settingsSideWindow.uiDefinition with
 * the view model and back-arrow image, then invokes the returned function to build the window.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;

using System.Reactive.Subjects;
using System.Reactive.Linq;

using Windows = System.Windows;

using ViewModel;

using static CrossPlatformUI;

using twodops = EpicPenCommonUtils.TwoDOps;

namespace SideWindows
{            
    public partial class SettingsSideWindow<NativeBitmapImage, Key>
    {
        public static SettingsSideWindow<NativeBitmapImage, Key> NewSettingsSideWindow(PenApplicationViewModelAbstractInterface<NativeBitmapImage, Key> viewModel,
            NativeBitmapImage backArrow) =>
        settingsSideWindow.uiDefinition(viewModel, backArrow).Invoke();
    }
}
