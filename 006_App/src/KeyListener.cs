/*
 * Creates handles that pair an observable stream of key tuples with a dispose function.
 * createKeyListener backs each handle with its own new Rx Subject, exposed only as IObservable,
 * and with a dispose function that does nothing. KeyListenerHandle is an immutable F# record whose
 * two fields are set only by its constructor and read through the listener and dispose properties.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

[CompilationMapping(SourceConstructFlags.Module)]
public static class KeyListener
{
    [Serializable]
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
    public sealed class KeyListenerHandle<Key>
    {
        /// <summary>
        /// Each tuple carries a Key, a list of Keys and a flag; the code here gives them no further
        /// meaning.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal IObservable<global::System.Tuple<Key, FSharpList<Key>, bool>> listenerSource;

        /// <summary>
        /// Takes unit; the record stores the function as given and never invokes it itself.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Core.Unit> disposeAction;

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
        public IObservable<global::System.Tuple<Key, FSharpList<Key>, bool>> listener
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.listenerSource;
            }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
        public FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Core.Unit> dispose
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.disposeAction;
            }
        }

        /// <summary>
        /// Keeps the record's fields and properties for trimming tools, since the %+A formatting in
        /// ToString reads them through reflection.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(global::KeyListener.KeyListenerHandle<>))]
        public KeyListenerHandle(IObservable<global::System.Tuple<Key, FSharpList<Key>, bool>> listener, FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Core.Unit> dispose)
        {
            this.listenerSource = listener;
            this.disposeAction = dispose;
        }

        public sealed override string ToString()
        {
            // Formats the record with F#'s structured %+A printer instead of the default type
            // name.
            return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<KeyListener.KeyListenerHandle<Key>, string>, global::Microsoft.FSharp.Core.Unit, string, string, KeyListener.KeyListenerHandle<Key>>("%+A")).Invoke(this);
        }
    }

    [Serializable]
    internal sealed class NoOpDispose : FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Core.Unit>
    {
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal NoOpDispose()
        {
        }

        /// <summary>
        /// Does nothing; F# represents the unit result as null.
        /// </summary>
        public override global::Microsoft.FSharp.Core.Unit Invoke(global::Microsoft.FSharp.Core.Unit unit)
        {
            return null;
        }

        /// <summary>
        /// The function is stateless, so one shared instance serves every handle.
        /// </summary>
        internal static readonly NoOpDispose Instance;

        static NoOpDispose()
        {
            Instance = new NoOpDispose();
        }
    }

    /// <summary>
    /// Each call gets a separate Subject, so handles never share subscribers; Key fixes the tuple
    /// type that the subject carries.
    /// </summary>
    public static KeyListenerHandle<Key> createKeyListener<Key>()
    {
        return new KeyListenerHandle<Key>(new Subject<Tuple<Key, FSharpList<Key>, bool>>(), NoOpDispose.Instance);
    }
}
