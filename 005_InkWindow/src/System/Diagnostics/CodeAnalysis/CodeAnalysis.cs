/*
 * Declares an internal attribute that records a member-type flag set and a Type, and the flags
 * enum it takes.
 */
using System;

namespace System.Diagnostics.CodeAnalysis
{
	internal class DynamicDependencyAttribute : Attribute
	{
		public DynamicDependencyAttribute(DynamicallyAccessedMemberTypes MemberType, Type Type)
		{
			this.type = MemberType;
			this.type2 = Type;
		}

		public Type Type => this.type2;

		public DynamicallyAccessedMemberTypes MemberType => this.type;

		private DynamicallyAccessedMemberTypes type;

		private Type type2;
	}

	[Serializable]
	[Flags]
	internal enum DynamicallyAccessedMemberTypes
	{
		/// <summary>
		/// -1 sets every bit, so All contains each flag below.
		/// </summary>
		All = -1,
		None = 0,
		PublicParameterlessConstructor = 1,
		/// <summary>
		/// 3 includes bit 1, so PublicConstructors also covers PublicParameterlessConstructor.
		/// </summary>
		PublicConstructors = 3,
		NonPublicConstructors = 4,
		PublicMethods = 8,
		NonPublicMethods = 16,
		PublicFields = 32,
		NonPublicFields = 64,
		PublicNestedTypes = 128,
		NonPublicNestedTypes = 256,
		PublicProperties = 512,
		NonPublicProperties = 1024,
		PublicEvents = 2048,
		NonPublicEvents = 4096,
		Interfaces = 8192
	}
}
