/*
 * Declares the contract that each side panel implements, plus two F#-style union types that the
 * panels use as state. Each union is a small closed set: the constructor is internal, each case is
 * a static instance, and Tag alone decides equality, hashing, ordering and the string form.
 * CompareTo subtracts tags, so a lower tag sorts first and any instance sorts after null. The
 * object overloads of CompareTo cast their argument, so passing a value of another type throws
 * InvalidCastException.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Core;

namespace SideWindows
{
    /// <summary>
    /// A panel that slides out beside the toolbar (settings, help, about, upgrade). The toolbar
    /// shows SideWindow, sizes its slot with GetWidth, calls Reset each time the panel opens and
    /// Close when it goes.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public abstract class SideWindowBase<Key, NativeBitmapImage>
    {
        public abstract CrossPlatformUI.Content<Key, NativeBitmapImage> SideWindow { get; }

        public abstract double GetWidth();

        public abstract void Reset(FSharpOption<object> @params);

        public abstract void Close();

        /// <summary>
        /// The class does not implement IDisposable, so the owner of a panel has to call this
        /// method directly.
        /// </summary>
        public abstract void Dispose();
    }

    /// <summary>
    /// What the activation code box shows: 0 Success (the normal box), 1 Failure (the red box
    /// after a refused code).
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class ActivationResultState : IEquatable<ActivationResultState>, IStructuralEquatable, IComparable<ActivationResultState>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// The constants match the tag numbers the instances are built with, so callers can switch
        /// on Tag.
        /// </summary>
        public static class Tags
        {
            public const int Success = 0;
            public const int Failure = 1;
        }

        /// <summary>
        /// These are the instances the static properties hand out. Other code in the assembly can
        /// still create more through the internal constructor, and those compare equal to these by
        /// tag.
        /// </summary>
        private static readonly ActivationResultState success = new ActivationResultState(0);
        private static readonly ActivationResultState failure = new ActivationResultState(1);

        internal ActivationResultState(int tag)
        {
            Tag = tag;
        }

        public static ActivationResultState Success => success;

        public bool IsSuccess => Tag == 0;

        public static ActivationResultState Failure => failure;

        public bool IsFailure => Tag == 1;

        public int Tag { get; }

        /// <summary>
        /// Any tag other than 1 prints as Success.
        /// </summary>
        public override string ToString() => IsFailure ? "Failure" : "Success";

        /// <summary>
        /// Example: Failure.CompareTo(Success) is 1 - 0 = 1, so Failure sorts after Success.
        /// </summary>
        public int CompareTo(ActivationResultState obj) => obj == null ? 1 : Tag - obj.Tag;

        public int CompareTo(object obj) => CompareTo((ActivationResultState)obj);

        public int CompareTo(object obj, IComparer comp) => CompareTo((ActivationResultState)obj);

        /// <summary>
        /// The comparer argument is ignored, and the hash is the tag itself, 0 or 1.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) => Tag;

        public override int GetHashCode() => Tag;

        public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as ActivationResultState);

        /// <summary>
        /// Two instances are equal when their tags match, even if they are different objects.
        /// </summary>
        public bool Equals(ActivationResultState obj) => obj != null && Tag == obj.Tag;

        public override bool Equals(object obj) => Equals(obj as ActivationResultState);
    }

    /// <summary>
    /// Why the upgrade panel is open: 0 Normal (from the toolbar), 1 Installer (first run; closing
    /// quits the program), 2 TrialExpired (the trial ended; the free-trial button is hidden).
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class UpgradeSideWindowMode : IEquatable<UpgradeSideWindowMode>, IStructuralEquatable, IComparable<UpgradeSideWindowMode>, IComparable, IStructuralComparable
    {
        public static class Tags
        {
            public const int Normal = 0;
            public const int Installer = 1;
            public const int TrialExpired = 2;
        }

        /// <summary>
        /// There is one static instance per case. Normal, Installer and TrialExpired return these.
        /// </summary>
        private static readonly UpgradeSideWindowMode normal = new UpgradeSideWindowMode(0);
        private static readonly UpgradeSideWindowMode installer = new UpgradeSideWindowMode(1);
        private static readonly UpgradeSideWindowMode trialExpired = new UpgradeSideWindowMode(2);

        internal UpgradeSideWindowMode(int tag)
        {
            Tag = tag;
        }

        public static UpgradeSideWindowMode Normal => normal;

        public bool IsNormal => Tag == 0;

        public static UpgradeSideWindowMode Installer => installer;

        public bool IsInstaller => Tag == 1;

        public static UpgradeSideWindowMode TrialExpired => trialExpired;

        public bool IsTrialExpired => Tag == 2;

        public int Tag { get; }

        /// <summary>
        /// Tags other than 1 and 2 print as Normal.
        /// </summary>
        public override string ToString() => IsInstaller ? "Installer" : (IsTrialExpired ? "TrialExpired" : "Normal");

        /// <summary>
        /// Example: TrialExpired.CompareTo(Normal) is 2 - 0 = 2, so TrialExpired sorts last of the
        /// three.
        /// </summary>
        public int CompareTo(UpgradeSideWindowMode obj) => obj == null ? 1 : Tag - obj.Tag;

        public int CompareTo(object obj) => CompareTo((UpgradeSideWindowMode)obj);

        public int CompareTo(object obj, IComparer comp) => CompareTo((UpgradeSideWindowMode)obj);

        public int GetHashCode(IEqualityComparer comp) => Tag;

        public override int GetHashCode() => Tag;

        public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as UpgradeSideWindowMode);

        public bool Equals(UpgradeSideWindowMode obj) => obj != null && Tag == obj.Tag;

        public override bool Equals(object obj) => Equals(obj as UpgradeSideWindowMode);
    }
}
