using System.Reflection;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Operators = Microsoft.FSharp.Core.Operators;
using PrintfModule = Microsoft.FSharp.Core.PrintfModule;
using static CrossPlatformUI;
using EpicPenCommonUtils;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive;
using FSharp.Control.Reactive;

namespace App.Settings
{
    /// <summary>
    /// アセット群です。
    /// </summary>
  internal static class Theme
    {
        /// <summary>
        /// ビルドされたリソースの名前が返されます。
        /// </summary>
        internal static readonly string[] ResourceNames;
        internal static readonly string[] SourceNames;
        /// <summary>
        /// 色: UIColors (byte 255 254 242 0)
        /// </summary>
        internal static readonly Color Ivory;
        /// <summary>
        /// 色: UIColors (byte 255 255 11 136)
        /// </summary>
        internal static readonly Color Pink;
        /// <summary>
        /// 色: UIColors (byte 255 51 196 237)
        /// </summary>
        internal static readonly Color SkyBlue;
        /// <summary>
        /// 色: UIColors (byte 255 225 225 225)
        /// </summary>
        internal static readonly Color LightGray;
        /// <summary>
        /// 色: UIColors (byte 255 0 176 0)
        /// </summary>
        internal static readonly Color Green;
        /// <summary>
        /// 色: UIColors (byte 255 237 51 51)
        /// </summary>
        internal static readonly Color Red;
        /// <summary>
        /// 色: UIColors (byte 255 106 106 106)
        /// </summary>
        internal static readonly Color Gray;
        /// <summary>
        /// 色: UIColors (byte 255 52 52 52)
        /// </summary>
        internal static readonly Color DarkGray;
        /// <summary>
        /// 色: UIColors (byte 255 38 38 38)
        /// </summary>
        internal static readonly Color Charcoal;
        /// <summary>
        /// 色: UIColors (byte 255 21 21 21)
        /// </summary>
        internal static readonly Color NearBlack;
        /// <summary>
        /// 色: UIColors (byte 255 0 0 0)
        /// </summary>
        internal static readonly Color Black;
        /// <summary>
        /// 色: UIColors (byte 255 255 255 255)
        /// </summary>
        internal static readonly Color White;
        /// <summary>
        /// 色: UIColors (byte 255 241 241 241)
        /// </summary>
        internal static readonly Color SmokeWhite;
        /// <summary>
        /// AnimationEase: NewExpodential 数値: float 7
        /// </summary>
        internal static readonly AnimationEase ExponentialEase;
        /// <summary>
        /// Count is a mutable static, not readonly, and starts at zero because the static
        /// constructor never sets it.
        /// </summary>
        internal static int Count;

        /// <summary>
        /// Field initialisation here runs once, on first access to Theme, in this order; an
        /// exception thrown here surfaces as TypeInitializationException and leaves Theme unusable
        /// for the rest of the process.
        /// </summary>
        static Theme() {
        // GetEntryAssembly can return null when no managed entry point exists, such as under some
        // hosts, in which case this line throws and Theme fails to initialise.
        ResourceNames = Assembly.GetEntryAssembly().GetManifestResourceNames();
        SourceNames = UIUtils.BackgroundImages;
        // Every high-resolution background name is passed to the trace writer on first use of
        // Theme, so the list is enumerated once here.
        SeqModule.Iterate<string>(UIUtils.TraceWriter.TraceInstance, UIUtils.BackgroundImagesHighRes);
        // Each colour takes four bytes in the order shown in its field comment, with 255 leading
        // every entry; the same four numbers must be kept in both places.
        Ivory = UIUtils.UIColors.toCol(255, 254, 242, 0);
        Pink = UIUtils.UIColors.toCol(255, 255, 11, 136);
        SkyBlue = UIUtils.UIColors.toCol(255, 51, 196, 237);
        LightGray = UIUtils.UIColors.toCol(255, 225, 225, 225);
        Green = UIUtils.UIColors.toCol(255, 0, 176, 0);
        Red = UIUtils.UIColors.toCol(255, 237, 51, 51);
        Gray = UIUtils.UIColors.toCol(255, 106, 106, 106);
        DarkGray = UIUtils.UIColors.toCol(255, 52, 52, 52);
        Charcoal = UIUtils.UIColors.toCol(255, 38, 38, 38);
        NearBlack = UIUtils.UIColors.toCol(255, 21, 21, 21);
        Black = UIUtils.UIColors.toCol(255, 0, 0, 0);
        White = UIUtils.UIColors.toCol(255, 255, 255, 255);
        SmokeWhite = UIUtils.UIColors.toCol(255, 241, 241, 241);
        // NewExpodential is the case name as defined, so it is used as spelled; 7 is the value
        // passed to that case.
        ExponentialEase = AnimationEase.NewExpodential(7d);
        }
    }
}
