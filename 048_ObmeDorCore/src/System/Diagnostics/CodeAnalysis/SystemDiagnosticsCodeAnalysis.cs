namespace System.Diagnostics.CodeAnalysis
{
	/// <summary>
	/// Lets flow analysis treat code after a call to the marked method as unreachable, e.g. for
	/// throw helpers.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, Inherited=false)]
	internal sealed class DoesNotReturnAttribute : Attribute
	{
		public DoesNotReturnAttribute()
		{
		}
	}

	// The goal of this class is to match just the 'SetRequiredMembers' attribute from
	// Roslyn's definition so that the correct attribute value is emitted by the compiler
	// in updated core.cs from Roslyn.
	internal class SetsRequiredMembersAttribute : Attribute
	{
		/// <summary>
		/// Marks a constructor as setting every required member, so callers need no object
		/// initializer for them.
		/// </summary>
		public SetsRequiredMembersAttribute()
		{
		}
	}

	/// <summary>
	/// Compiler support for net48 (nullable analysis): null is allowed as input even where the type disallows it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property, Inherited = false)]
	internal sealed class AllowNullAttribute : Attribute
	{
	}

	/// <summary>
	/// Compiler support for net48 (nullable analysis): the output is not null even where the type allows it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, Inherited = false)]
	internal sealed class NotNullAttribute : Attribute
	{
	}

	/// <summary>
	/// Compiler support for net48 (nullable analysis): the parameter is not null when the method returns ReturnValue.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
	internal sealed class NotNullWhenAttribute : Attribute
	{
		public NotNullWhenAttribute(bool returnValue)
		{
			ReturnValue = returnValue;
		}

		public bool ReturnValue { get; }
	}

	/// <summary>
	/// Compiler support for net48 (nullable analysis): the output is not null when the named parameter is not null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, AllowMultiple = true, Inherited = false)]
	internal sealed class NotNullIfNotNullAttribute : Attribute
	{
		public NotNullIfNotNullAttribute(string parameterName)
		{
			ParameterName = parameterName;
		}

		public string ParameterName { get; }
	}

	/// <summary>
	/// Compiler support for net48 (nullable analysis): the named members are not null once the method or property returns.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
	internal sealed class MemberNotNullAttribute : Attribute
	{
		public MemberNotNullAttribute(string member)
		{
			Members = new[] { member };
		}

		public MemberNotNullAttribute(params string[] members)
		{
			Members = members;
		}

		public string[] Members { get; }
	}

	/// <summary>
	/// Compiler support for net48 (nullable analysis): the named members are not null when the method or property returns ReturnValue.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
	internal sealed class MemberNotNullWhenAttribute : Attribute
	{
		public MemberNotNullWhenAttribute(bool returnValue, string member)
		{
			ReturnValue = returnValue;
			Members = new[] { member };
		}

		public MemberNotNullWhenAttribute(bool returnValue, params string[] members)
		{
			ReturnValue = returnValue;
			Members = members;
		}

		public bool ReturnValue { get; }

		public string[] Members { get; }
	}
}
