using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using static Common;
using EpicPenCommonUtils;
using FSharp.Control.Reactive;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Reflection;
using static ViewModel;
using static EpicPenCommonUtils.Utils;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;

[CompilationMapping(SourceConstructFlags.Module)]
public static partial class Advertising
{
  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  [CompilationMapping(SourceConstructFlags.SumType)]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  public abstract class Media : IEquatable<Media>, IStructuralEquatable, IComparable<Media>, IComparable, IStructuralComparable
  {
    [Serializable]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class Image : Media
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Guid item1;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Guid item2;

      [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Media))]
      [DebuggerNonUserCode]
      internal Image(Guid item1, Guid item2)
      {
        this.item1 = item1;
        this.item2 = item2;
      }

      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      [DebuggerNonUserCode]
      public Guid Item1
      {
        [DebuggerNonUserCode]
        get
        {
          return item1;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
      [DebuggerNonUserCode]
      public Guid Item2
      {
        [DebuggerNonUserCode]
        get
        {
          return item2;
        }
      }
    }

    [Serializable]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class Video : Media
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Guid item1;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Guid item2;

      [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Media))]
      [DebuggerNonUserCode]
      internal Video(Guid item1, Guid item2)
      {
        this.item1 = item1;
        this.item2 = item2;
      }

      [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
      [DebuggerNonUserCode]
      public Guid Item1
      {
        [DebuggerNonUserCode]
        get
        {
          return item1;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
      [DebuggerNonUserCode]
      public Guid Item2
      {
        [DebuggerNonUserCode]
        get
        {
          return item2;
        }
      }
    }

    [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Media))]
    [DebuggerNonUserCode]
    internal Media()
    {
    }

    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
    public static Media NewImage(Guid item1, Guid item2)
    {
      return new Media.Image(item1, item2);
    }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsImage
    {
      [DebuggerNonUserCode]
      get
      {
        return this is Media.Image;
      }
    }

    [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
    public static Media NewVideo(Guid item1, Guid item2)
    {
      return new Media.Video(item1, item2);
    }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsVideo
    {
      [DebuggerNonUserCode]
      get
      {
        return this is Media.Video;
      }
    }

    [DebuggerNonUserCode]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Tag
    {
      [DebuggerNonUserCode]
      get
      {
        if (this is Media.Video)
        {
          return 1;
        }
        return 0;
      }
    }

    [SpecialName]
    [DebuggerNonUserCode]
    internal object __DebugDisplay()
    {
      // Debugger text uses F# structured printing limited to a print width of 8, so large values
      // stay short in the watch window.
      return PrintFormatToString(new PrintfFormat<FSharpFunc<Media, string>, Unit, string, string>("%+0.8A")).Invoke(this);
    }

    public override string ToString()
    {
      return PrintFormatToString(new PrintfFormat<FSharpFunc<Media, string>, Unit, string, string>("%+A")).Invoke(this);
    }

    /// <summary>
    /// Any non-Media argument, including null, is unequal. This delegates to the typed Equals so
    /// both overloads agree.
    /// </summary>
    public sealed override bool Equals(object obj)
    {
      Media objTemp = obj as Media;
      if (objTemp is not null)
      {
        return Equals(objTemp);
      }
      return false;
    }

    public int CompareTo(object obj)
    {
      // A non-Media argument throws InvalidCastException here. A null argument casts to null and
      // sorts before this value.
      return CompareTo((Media)obj);
    }

    public int CompareTo(Media obj)
    {
      // `this` is never null inside an instance call from C#. The null branches below only mirror
      // the F# convention that null sorts first.
      if (this is not null)
      {
        return Advertising.compareMedia(this, obj, null);
      }

      if (obj is not null)
      {
        return -1;
      }

      return 0;
    }

    public int CompareTo(object obj, IComparer comp)
    {
      Media objTemp = (Media)obj;
      if (this is not null)
      {
        return Advertising.compareMediaWith(comp, this, obj, objTemp, null);
      }
      else if ((Media)obj is not null)
      {
        return -1;
      }

      return 0;
    }

    public int GetHashCode(IEqualityComparer comp)
    {
      if (this is not null)
      {
        if (this is Media.Image thisImage)
        {
          int num = 0;
          // Each field is folded in as hash = -1640531527 + (fieldHash + (hash << 6) + (hash >>
          // 2)), starting from the case tag (0 for Image, 1 for Video), so two cases with the same
          // Guids still tend to hash apart. Overflow wraps silently in unchecked int arithmetic.
          num = -1640531527 + (Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, thisImage.item2) + (num << 6) + (num >> 2));
          // Fields are folded last-to-first, item2 then item1. Equals compares item1 then item2,
          // but order only affects the hash value, not whether equal values hash alike.
          num = -1640531527 + (Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, thisImage.item1) + (num << 6) + (num >> 2));
          return num;
        }
        else
        {
          Media.Video thisVideo = (Media.Video)this;
          int num = 1;
          num = -1640531527 + (Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, thisVideo.item2) + (num << 6) + (num >> 2));
          num = -1640531527 + (Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, thisVideo.item1) + (num << 6) + (num >> 2));
          return num;
        }
      }
      return 0;
    }

    /// <summary>
    /// Uses the F# generic equality comparer so the hash stays consistent with Equals(Media), which
    /// compares the same two Guids per case.
    /// </summary>
    public sealed override int GetHashCode()
    {
      return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    public bool Equals(object obj, IEqualityComparer comp)
    {
      if (this is not null)
      {
        Media objTemp;
        if ((objTemp = obj as Media) is not null)
        {
          // A nonzero tag difference means the cases differ, so the values are unequal without
          // looking at the Guids. Zero guarantees the cast of the other value to this value's case
          // succeeds.
          switch (((Media)this).Tag - objTemp.Tag)
          {
            case 0:
              if (this is Media.Image thisImage)
              {
                Media.Image otherImage = (Media.Image)objTemp;
                if (Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, thisImage.item1, otherImage.item1))
                {
                  return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, thisImage.item2, otherImage.item2);
                }
                else
                {
                  return false;
                }
              }
              else
              {
                Media.Video thisVideo = (Media.Video)this;
                Media.Video otherVideo = (Media.Video)objTemp;
                if (Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, thisVideo.item1, otherVideo.item1))
                {
                  return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, thisVideo.item2, otherVideo.item2);
                }
                else
                {
                  return false;
                }
              }
            default:
              return false;
          }
        }
        return false;
      }
      // Reached only when this is null, where only a null argument counts as equal.
      return obj is null;
    }

    public bool Equals(Media obj)
    {
      if (this is not null)
      {
        if (obj is not null)
        {
          switch (((Media)this).Tag - obj.Tag)
          {
            case 0:
              if (this is Media.Image thisImage)
              {
                Media.Image otherImage = (Media.Image)obj;
                if (Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(thisImage.item1, otherImage.item1))
                {
                  return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(thisImage.item2, otherImage.item2);
                }
                else
                {
                  return false;
                }
              }
              else
              {
                Media.Video thisVideo = (Media.Video)this;
                Media.Video otherVideo = (Media.Video)obj;
                if (Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(thisVideo.item1, otherVideo.item1))
                {
                  return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(thisVideo.item2, otherVideo.item2);
                }
                else
                {
                  return false;
                }
              }
            default:
              return false;
          }
        }
        return false;
      }
      return obj is null;
    }
  }

  internal static int compareMedia(Media @this, Media obj, Unit unitVar)
  {
    if (obj is not null)
    {
      // Same cases compare item1 first and fall through to item2 only on a tie, giving
      // lexicographic order over the pair.
      switch (@this.Tag - obj.Tag)
      {
        case 0:
          if (@this is Media.Image thisImage)
          {
            Media.Image otherImage = (Media.Image)obj;
            int res = Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(LanguagePrimitives.GenericComparer, thisImage.item1, otherImage.item1);
            if (res < 0)
            {
              return res;
            }
            else if (res > 0)
            {
              return res;
            }
            return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(LanguagePrimitives.GenericComparer, thisImage.item2, otherImage.item2);
          }
          else
          {
            Media.Video thisVideo = (Media.Video)@this;
            Media.Video otherVideo = (Media.Video)obj;
            int res = Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(LanguagePrimitives.GenericComparer, thisVideo.item1, otherVideo.item1);
            if (res < 0)
            {
              return res;
            }
            else if (res > 0)
            {
              return res;
            }
            return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(LanguagePrimitives.GenericComparer, thisVideo.item2, otherVideo.item2);
          }
        default:
          // Different cases order by tag, so every Image sorts before every Video whatever its
          // Guids. The result is the raw difference, -1 or 1 with two cases.
          return @this.Tag - obj.Tag;
      }
    }
    // A non-null value sorts after null.
    return 1;
  }

  internal static int compareMediaWith(IComparer comp, Media @this, object obj, Media objTemp, Unit unitVar)
  {
    // Null check on the original object. The typed copy in objTemp is what the case switch below
    // reads.
    if ((Media)obj is not null)
    {
      switch (@this.Tag - objTemp.Tag)
      {
        case 0:
          if (@this is Media.Image thisImage)
          {
            Media.Image otherImage = (Media.Image)objTemp;
            int res = Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, thisImage.item1, otherImage.item1);
            if (res < 0)
            {
              return res;
            }
            else if (res > 0)
            {
              return res;
            }
            return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, thisImage.item2, otherImage.item2);
          }
          else
          {
            Media.Video thisVideo = (Media.Video)@this;
            Media.Video otherVideo = (Media.Video)objTemp;
            int res = Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, thisVideo.item1, otherVideo.item1);
            if (res < 0)
            {
              return res;
            }
            else if (res > 0)
            {
              return res;
            }
            return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, thisVideo.item2, otherVideo.item2);
          }
        default:
          return @this.Tag - objTemp.Tag;
      }
    }
    return 1;
  }

  internal static FSharpFunc<Unit, Unit> advertisementAction(string version, bool testMode, string funcName, Advertisment advertisement)
  {
    return new ReportAdvertAction(version, testMode, funcName, advertisement);
  }

  /// <summary>
  /// Builds a deferred async that reloads the ad list for the current language, writing the result
  /// into the shared ref cell.
  /// </summary>
  internal static FSharpAsync<Unit> updateAdvertismentList(string version, bool testMode, BehaviorSubject<Lang> lang, FSharpOption<int> daysLeftInTrial, FSharpRef<AdvertismentList> advertismentList, FSharpRef<Guid> updateAdvertmentListDebounceToken, Unit unitVar0)
  {
    return DefaultAsyncBuilder.Delay(new ob(version, testMode, lang, daysLeftInTrial, advertismentList, updateAdvertmentListDebounceToken));
  }

  /// <summary>
  /// Builds a deferred async that shows ads from the shared list to users who are not on the paid
  /// tier, as read from isPro. When loop is set it keeps repeating.
  /// </summary>
  internal static FSharpAsync<Unit> showAdvertisments<HK>(AdvertisingViewModel viewModel, string version, bool testMode, BehaviorSubject<bool> isPro, EPFileSystem<HK> fileSystem, FSharpRef<AdvertismentList> advertismentList, Random rand, bool loop)
  {
    return DefaultAsyncBuilder.Delay(new px<HK>(viewModel, version, testMode, isPro, fileSystem, advertismentList, rand, loop));
  }

  public static FSharpAsync<Unit> initialiseAdvertising<HK>(BehaviorSubject<Lang> lang, AdvertisingViewModel viewModel, BehaviorSubject<bool> isPro, string version, bool testMode, EPFileSystem<HK> fileSystem, FSharpOption<int> daysLeftInTrial)
  {
    // Starts with an empty ad list and a zeroed header tuple, so the display loop can run before
    // the first refresh finishes. The list is held in a ref cell so refreshes replace it in place
    // for every reader.
    FSharpRef<AdvertismentList> advertismentList = new FSharpRef<AdvertismentList>(new AdvertismentList(new Tuple<double, FSharpOption<TimeSpan>>(0, null), ListModule.Empty<Advertisment>()));
    // Shared token for updating the list. Each refresh gets a fresh Guid so that only the most
    // recent language change applies its result.
    FSharpRef<Guid> updateAdvertmentListDebounceToken = new FSharpRef<Guid>(Guid.NewGuid());
    // Subscribes to language changes so the ad list is refreshed each time the language changes.
    // The BehaviorSubject replays its current value, so a refresh starts on subscribe. The
    // subscription is never disposed and lives as long as the process.
    IDisposable _ = EpicPenCommonUtils.Utils.robustSubscribe(new oc(lang, version, testMode, daysLeftInTrial, advertismentList, updateAdvertmentListDebounceToken), lang);
    // One Random is shared by the whole display loop, so ad picks are not reseeded on each
    // iteration.
    Random rand = new Random();
    // Delay defers all work until the returned async is started. Nothing is shown until the caller
    // runs it.
    return DefaultAsyncBuilder.Delay(new LoopStart<HK>(lang, viewModel, isPro, version, testMode, fileSystem, daysLeftInTrial, advertismentList, updateAdvertmentListDebounceToken, rand));
  }

#if UNUSED // Advertising.Region is an empty stub that nothing uses; it stays out
  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  [CompilationMapping(SourceConstructFlags.SumType)]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  public sealed partial class Region : IEquatable<Region>, IStructuralEquatable, IComparable<Region>, IComparable, IStructuralComparable
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly int _tag;
  }
#endif
}
