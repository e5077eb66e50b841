/*
 * Computes a structural hash for a settings parameter record with one leading field, avp, and
 * twenty-six fields that are each a tuple of a Key, an F# list of Key and a bool. The overload
 * that takes a comparer folds the fields into one running int in a fixed order: avp first, then
 * avo down to aup. The parameterless override only forwards to it with F#'s generic equality
 * comparer. Each tuple is first reduced to its own hash from its three items, then mixed into the
 * running value by a shift-and-add step plus a constant. The fold depends on order, so reordering,
 * adding or removing fields changes every hash produced.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace MelriTra
{
    public static partial class Settings
    {
        public sealed partial class CreateDefaultSettingsParams<Key> : System.IEquatable<CreateDefaultSettingsParams<Key>>, System.Collections.IStructuralEquatable, IComparable<CreateDefaultSettingsParams<Key>>, System.IComparable, System.Collections.IStructuralComparable
        {
            /// <summary>
            /// Uses the supplied comparer for every Key and every list, so a caller with custom Key
            /// equality gets hashes that follow that rule; only avp and the bool items bypass it.
            /// In C#'s default unchecked context, all the int arithmetic below wraps silently on
            /// overflow instead of throwing.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            public  int GetHashCode(System.Collections.IEqualityComparer comp)
            {
                if (this != null)
                {
                    // The running hash starts at zero, so on the first step both shift terms
                    // vanish and the result is just the constant plus avp's hash.
                    int num = 0;
                    // avp is hashed with its own GetHashCode rather than the comparer, and a null
                    // avp contributes 0; for example, a null avp leaves num at -1640531527 after
                    // this step. Each later step adds the new field hash to num shifted left by
                    // six and right by two, so earlier fields keep influencing the result.
                    num = -1640531527 + ((this.avp == null ? 0 : this.avp.GetHashCode()) + ((num << 6) + (num >> 2)));
                    // Each block copies comp into a fresh local, but every local refers to the
                    // same comparer passed in, so the blocks differ only in which tuple field they
                    // read.
                    System.Collections.IEqualityComparer comp2 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple = this.avo;
                    // Every tuple field must be non-null, since reading Item2 of a null tuple
                    // throws NullReferenceException, and a null list throws here as well; only avp
                    // gets a null check. The list's structural hash applies comp to its elements.
                    int num2 = tuple.Item2.GetHashCode(comp2);
                    // Key goes through F#'s generic hashing with the comparer, which dispatches on
                    // the runtime type of the Key value and applies comp.
                    int num3 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp2, tuple.Item1);
                    // The shift-plus-add multiplies the Key hash by 33 before the list hash is
                    // xored in: with a Key hash of 1 and a list hash of 2, (1 << 5) + 1 is 33, and
                    // 33 ^ 2 gives 35.
                    int num4 = ((num3 << 5) + num3 ^ num2);
                    bool item = tuple.Item3;
                    // The bool is folded in as 1 or 0 after another multiply by 33. Continuing the
                    // example with true, 35 * 33 = 1155 and 1155 ^ 1 = 1154, which is then added
                    // to the constant and to num's shifted copies.
                    num = -1640531527 + (((num4 << 5) + num4 ^ (item ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp3 = comp;
                    // The remaining tuple fields repeat the same per-tuple reduction, with only
                    // the field read changing, walking from avn in reverse letter order down to
                    // aup.
                    Tuple<Key, FSharpList<Key>, bool> tuple2 = this.avn;
                    int num5 = tuple2.Item2.GetHashCode(comp3);
                    int num6 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp3, tuple2.Item1);
                    int num7 = ((num6 << 5) + num6 ^ num5);
                    bool flag2 = tuple2.Item3;
                    // Because num is shifted at every step, swapping the values of two tuple
                    // fields generally gives a different hash, unlike a plain sum or xor of the
                    // field hashes.
                    num = -1640531527 + (((num7 << 5) + num7 ^ (flag2 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp4 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple3 = this.avm;
                    int num8 = tuple3.Item2.GetHashCode(comp4);
                    int num9 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp4, tuple3.Item1);
                    int num10 = ((num9 << 5) + num9 ^ num8);
                    // Xoring in the flag can only flip the lowest bit of the scaled tuple hash, so
                    // two tuples that differ only in the bool differ in bit 0 before mixing.
                    bool flag3 = tuple3.Item3;
                    num = -1640531527 + (((num10 << 5) + num10 ^ (flag3 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp5 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple4 = this.avl;
                    int num11 = tuple4.Item2.GetHashCode(comp5);
                    int num12 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp5, tuple4.Item1);
                    int num13 = ((num12 << 5) + num12 ^ num11);
                    bool flag4 = tuple4.Item3;
                    num = -1640531527 + (((num13 << 5) + num13 ^ (flag4 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp6 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple5 = this.avk;
                    int num14 = tuple5.Item2.GetHashCode(comp6);
                    int num15 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp6, tuple5.Item1);
                    int num16 = ((num15 << 5) + num15 ^ num14);
                    bool flag5 = tuple5.Item3;
                    // The constant is added again at every step, so a record whose fields all hash
                    // to zero still ends with a nonzero running value.
                    num = -1640531527 + (((num16 << 5) + num16 ^ (flag5 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp7 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple6 = this.avj;
                    int num17 = tuple6.Item2.GetHashCode(comp7);
                    int num18 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp7, tuple6.Item1);
                    int num19 = ((num18 << 5) + num18 ^ num17);
                    bool flag6 = tuple6.Item3;
                    num = -1640531527 + (((num19 << 5) + num19 ^ (flag6 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp8 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple7 = this.avi;
                    int num20 = tuple7.Item2.GetHashCode(comp8);
                    int num21 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp8, tuple7.Item1);
                    int num22 = ((num21 << 5) + num21 ^ num20);
                    bool flag7 = tuple7.Item3;
                    num = -1640531527 + (((num22 << 5) + num22 ^ (flag7 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp9 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple8 = this.avh;
                    int num23 = tuple8.Item2.GetHashCode(comp9);
                    int num24 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp9, tuple8.Item1);
                    int num25 = ((num24 << 5) + num24 ^ num23);
                    bool flag8 = tuple8.Item3;
                    num = -1640531527 + (((num25 << 5) + num25 ^ (flag8 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp10 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple9 = this.avg;
                    int num26 = tuple9.Item2.GetHashCode(comp10);
                    int num27 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp10, tuple9.Item1);
                    int num28 = ((num27 << 5) + num27 ^ num26);
                    bool flag9 = tuple9.Item3;
                    // Shifting right by two on a signed int is arithmetic, so when num is negative
                    // the sign bit is copied in from the left, and that term stays negative.
                    num = -1640531527 + (((num28 << 5) + num28 ^ (flag9 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp11 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple10 = this.avf;
                    int num29 = tuple10.Item2.GetHashCode(comp11);
                    int num30 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp11, tuple10.Item1);
                    int num31 = ((num30 << 5) + num30 ^ num29);
                    bool flag10 = tuple10.Item3;
                    num = -1640531527 + (((num31 << 5) + num31 ^ (flag10 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp12 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple11 = this.ave;
                    int num32 = tuple11.Item2.GetHashCode(comp12);
                    int num33 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp12, tuple11.Item1);
                    int num34 = ((num33 << 5) + num33 ^ num32);
                    bool flag11 = tuple11.Item3;
                    num = -1640531527 + (((num34 << 5) + num34 ^ (flag11 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp13 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple12 = this.avd;
                    int num35 = tuple12.Item2.GetHashCode(comp13);
                    int num36 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp13, tuple12.Item1);
                    int num37 = ((num36 << 5) + num36 ^ num35);
                    bool flag12 = tuple12.Item3;
                    num = -1640531527 + (((num37 << 5) + num37 ^ (flag12 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp14 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple13 = this.avc;
                    int num38 = tuple13.Item2.GetHashCode(comp14);
                    int num39 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp14, tuple13.Item1);
                    int num40 = ((num39 << 5) + num39 ^ num38);
                    bool flag13 = tuple13.Item3;
                    num = -1640531527 + (((num40 << 5) + num40 ^ (flag13 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp15 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple14 = this.avb;
                    int num41 = tuple14.Item2.GetHashCode(comp15);
                    int num42 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp15, tuple14.Item1);
                    int num43 = ((num42 << 5) + num42 ^ num41);
                    bool flag14 = tuple14.Item3;
                    // Shifting left by six discards the six highest bits of num on each step, and
                    // the sum of the three terms wraps modulo 2^32.
                    num = -1640531527 + (((num43 << 5) + num43 ^ (flag14 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp16 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple15 = this.ava;
                    int num44 = tuple15.Item2.GetHashCode(comp16);
                    int num45 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp16, tuple15.Item1);
                    int num46 = ((num45 << 5) + num45 ^ num44);
                    bool flag15 = tuple15.Item3;
                    num = -1640531527 + (((num46 << 5) + num46 ^ (flag15 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp17 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple16 = this.auz;
                    int num47 = tuple16.Item2.GetHashCode(comp17);
                    int num48 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp17, tuple16.Item1);
                    int num49 = ((num48 << 5) + num48 ^ num47);
                    bool flag16 = tuple16.Item3;
                    num = -1640531527 + (((num49 << 5) + num49 ^ (flag16 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp18 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple17 = this.auy;
                    int num50 = tuple17.Item2.GetHashCode(comp18);
                    int num51 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp18, tuple17.Item1);
                    int num52 = ((num51 << 5) + num51 ^ num50);
                    bool flag17 = tuple17.Item3;
                    num = -1640531527 + (((num52 << 5) + num52 ^ (flag17 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp19 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple18 = this.aux;
                    int num53 = tuple18.Item2.GetHashCode(comp19);
                    int num54 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp19, tuple18.Item1);
                    int num55 = ((num54 << 5) + num54 ^ num53);
                    bool flag18 = tuple18.Item3;
                    num = -1640531527 + (((num55 << 5) + num55 ^ (flag18 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp20 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple19 = this.auw;
                    int num56 = tuple19.Item2.GetHashCode(comp20);
                    int num57 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp20, tuple19.Item1);
                    int num58 = ((num57 << 5) + num57 ^ num56);
                    bool flag19 = tuple19.Item3;
                    num = -1640531527 + (((num58 << 5) + num58 ^ (flag19 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp21 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple20 = this.auv;
                    int num59 = tuple20.Item2.GetHashCode(comp21);
                    int num60 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp21, tuple20.Item1);
                    int num61 = ((num60 << 5) + num60 ^ num59);
                    bool flag20 = tuple20.Item3;
                    num = -1640531527 + (((num61 << 5) + num61 ^ (flag20 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp22 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple21 = this.auu;
                    int num62 = tuple21.Item2.GetHashCode(comp22);
                    int num63 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp22, tuple21.Item1);
                    int num64 = ((num63 << 5) + num63 ^ num62);
                    bool flag21 = tuple21.Item3;
                    // A field without a block in this sequence has no effect on the hash at all,
                    // so each Key-list-bool field on the type needs its own block in the matching
                    // position.
                    num = -1640531527 + (((num64 << 5) + num64 ^ (flag21 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp23 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple22 = this.aut;
                    int num65 = tuple22.Item2.GetHashCode(comp23);
                    int num66 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp23, tuple22.Item1);
                    int num67 = ((num66 << 5) + num66 ^ num65);
                    bool flag22 = tuple22.Item3;
                    num = -1640531527 + (((num67 << 5) + num67 ^ (flag22 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp24 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple23 = this.aus;
                    int num68 = tuple23.Item2.GetHashCode(comp24);
                    int num69 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp24, tuple23.Item1);
                    int num70 = ((num69 << 5) + num69 ^ num68);
                    bool flag23 = tuple23.Item3;
                    num = -1640531527 + (((num70 << 5) + num70 ^ (flag23 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp25 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple24 = this.aur;
                    int num71 = tuple24.Item2.GetHashCode(comp25);
                    int num72 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp25, tuple24.Item1);
                    int num73 = ((num72 << 5) + num72 ^ num71);
                    bool flag24 = tuple24.Item3;
                    num = -1640531527 + (((num73 << 5) + num73 ^ (flag24 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp26 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple25 = this.auq;
                    int num74 = tuple25.Item2.GetHashCode(comp26);
                    int num75 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp26, tuple25.Item1);
                    int num76 = ((num75 << 5) + num75 ^ num74);
                    bool flag25 = tuple25.Item3;
                    num = -1640531527 + (((num76 << 5) + num76 ^ (flag25 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    System.Collections.IEqualityComparer comp27 = comp;
                    Tuple<Key, FSharpList<Key>, bool> tuple26 = this.aup;
                    int num77 = tuple26.Item2.GetHashCode(comp27);
                    int num78 = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Key>(comp27, tuple26.Item1);
                    int num79 = ((num78 << 5) + num78 ^ num77);
                    bool flag26 = tuple26.Item3;
                    // aup closes the fold, and its tuple hash enters the final sum unshifted, so
                    // it reaches the low bits of the result most directly.
                    num = -1640531527 + (((num79 << 5) + num79 ^ (flag26 ? 1 : 0)) + ((num << 6) + (num >> 2)));
                    // The value is returned with no final mixing, so it can be any int, including
                    // a negative one.
                    return num;
                }
                return 0;
            }

            /// <summary>
            /// Lets hashing with no comparer supplied, as in ordinary .NET hashing, apply F#
            /// structural hashing to every Key and every list element, through the same fold as the
            /// comparer overload.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            public sealed override int GetHashCode()
            {
                return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }
        }
    }
}
