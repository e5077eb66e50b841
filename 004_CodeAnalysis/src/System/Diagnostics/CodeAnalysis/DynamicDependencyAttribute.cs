/*
 * Internal attribute holding a DynamicallyAccessedMemberTypes value and a Type, both set once by
 * the constructor and exposed only through read-only getters.
 */
namespace System.Diagnostics.CodeAnalysis
{
    internal class DynamicDependencyAttribute : Attribute
    {
        private DynamicallyAccessedMemberTypes memberType;
        private Type type;
        [DebuggerNonUserCode]
        public DynamicDependencyAttribute(DynamicallyAccessedMemberTypes MemberType, Type Type)
        {
            // Both arguments are stored unchecked, so a null Type passed here is returned as null
            // by the Type getter.
            this.memberType = MemberType;
            this.type = Type;
        }

        [DebuggerNonUserCode]
        public Type Type
        {
            [DebuggerNonUserCode]
            get { return this.type; }
        }
        [DebuggerNonUserCode]
        public DynamicallyAccessedMemberTypes MemberType
        {
            [DebuggerNonUserCode]
            get { return this.memberType; }
        }
    }
}
