using System;
using JetBrains.Annotations;

namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// These attributes sit in compiler namespaces so that nullable and ref-safety metadata emitted
	/// by the C# compiler has a type to bind to on .NET Framework 4.8.
	/// </summary>
	[UsedImplicitly]
	[AttributeUsage(
		AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface
		| AttributeTargets.Delegate,
		AllowMultiple = false,
		Inherited = false)]
	internal sealed class NullableContextAttribute : Attribute
	{
		public readonly byte Flag;

		public NullableContextAttribute(byte flag)
		{
			Flag = flag;
		}
	}

	[UsedImplicitly]
	[AttributeUsage(
		AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event
		| AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter,
		AllowMultiple = false,
		Inherited = false)]
	internal sealed class NullableAttribute : Attribute
	{
		public readonly byte[] NullableFlags;

		public NullableAttribute(byte flag)
		{
			NullableFlags = new[]
			{
				flag
			};
		}

		/// <summary>
		/// The array form carries one flag per type position within a nested or generic type.
		/// </summary>
		public NullableAttribute(byte[] flags) => NullableFlags = flags;
	}
	
	[UsedImplicitly]
	[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
	internal sealed class RefSafetyRulesAttribute : Attribute
	{
		public readonly int Version;

		public RefSafetyRulesAttribute(int version) => Version = version;
	}

	/// <summary>
	/// Compiler support for net48: lets records and init-only setters compile.
	/// </summary>
	internal static class IsExternalInit
	{
	}

	/// <summary>
	/// Compiler support for net48: marks a type or member that has required members.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
	internal sealed class RequiredMemberAttribute : Attribute
	{
	}

	/// <summary>
	/// Compiler support for net48: names a compiler feature a member needs, such as required members.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class CompilerFeatureRequiredAttribute : Attribute
	{
		public CompilerFeatureRequiredAttribute(string featureName)
		{
			FeatureName = featureName;
		}

		public string FeatureName { get; }
	}
}

namespace Microsoft.CodeAnalysis
{
	/// <summary>
	/// Marks types embedded into this assembly for compiler use rather than exposed to other code.
	/// </summary>
	[UsedImplicitly]
	internal sealed class EmbeddedAttribute : Attribute { }
}
