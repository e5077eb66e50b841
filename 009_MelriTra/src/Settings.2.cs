public static partial class Settings {
    public sealed partial class EPSettings<Key> : System.IEquatable<Settings.EPSettings<Key>>, System.Collections.IStructuralEquatable, System.IComparable<Settings.EPSettings<Key>>, System.IComparable, System.Collections.IStructuralComparable {
        /// <summary>
        /// Non-generic IComparable entry point; the attribute tells the debugger to step over it as
        /// non-user code.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CompareTo(object obj) {
            // An object of any other type makes this cast throw InvalidCastException, while null
            // passes straight to the typed overload.
            return CompareTo((Settings.EPSettings<Key>)obj);
        }
    }
}
