/*
 * Groups stroke settings as observable values: each field is an Rx BehaviorSubject that holds its
 * current value and pushes each new value to its subscribers.
 */
using System;
using System.Collections;
using System.Reactive.Subjects;
using Microsoft.FSharp.Core;

public static partial class CrossPlatformUI
{
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed partial class StrokeProperties : IEquatable<StrokeProperties>, IStructuralEquatable
    {
        /// <summary>
        /// Only thickness and color get public accessors here; the rounded and dash subjects are
        /// reached through their internal fields.
        /// </summary>
        internal BehaviorSubject<double> _thickness;
        internal BehaviorSubject<Color> _color;
        internal BehaviorSubject<bool> _rounded;
        internal BehaviorSubject<double[]> _dash;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public BehaviorSubject<double> thickness => _thickness;

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public BehaviorSubject<Color> color => _color;
    }
}
