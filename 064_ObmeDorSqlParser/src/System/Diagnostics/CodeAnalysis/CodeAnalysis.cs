namespace System.Diagnostics.CodeAnalysis
{
	/// <summary>
	/// Specifies that <see langword="null" /> is allowed as an input even if the
	/// corresponding type disallows it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, Inherited = false)]
	internal sealed class AllowNullAttribute : Attribute { }

	/// <summary>
	/// Specifies that <see langword="null" /> is disallowed as an input even if the
	/// corresponding type allows it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, Inherited = false)]
	internal sealed class DisallowNullAttribute : Attribute { }

	/// <summary>
	/// Specifies that <see langword="null" /> is allowed as an output even if the
	/// corresponding type disallows it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = false)]
	internal sealed class MaybeNullAttribute : Attribute { }

	/// <summary>
	/// Specifies that <see langword="null" /> is disallowed as an output even if the
	/// corresponding type allows it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = false)]
	internal sealed class NotNullAttribute : Attribute { }

	/// <summary>
	/// Specifies that when a method returns <see cref="ReturnValue"/>,
	/// the parameter may be <see langword="null" /> even if the corresponding type disallows it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
	internal sealed class MaybeNullWhenAttribute : Attribute
	{
		/// <summary>
		/// Gets the return value condition.
		/// </summary>
		public bool ReturnValue { get; }

		/// <summary>
		/// Initializes the attribute with the specified return value condition.
		/// </summary>
		/// <param name="returnValue">
		/// The return value condition. If the method returns this value, the associated parameter may be <see langword="null" />.
		/// </param>
		public MaybeNullWhenAttribute(bool returnValue)
		{
			// The value is stored unchanged. With false, as on a TryGet-style out parameter, the
			// argument may be null whenever the method returns false.
			ReturnValue = returnValue;
		}
	}

	/// <summary>
	/// Specifies that when a method returns <see cref="ReturnValue"/>,
	/// the parameter will not be <see langword="null" /> even if the corresponding type allows it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
	internal sealed class NotNullWhenAttribute : Attribute
	{
		/// <summary>
		/// Gets the return value condition.
		/// </summary>
		public bool ReturnValue { get; }

		/// <summary>
		/// Initializes the attribute with the specified return value condition.
		/// </summary>
		/// <param name="returnValue">
		/// The return value condition. If the method returns this value, the associated parameter will not be <see langword="null" />.
		/// </param>
		public NotNullWhenAttribute(bool returnValue)
		{
			// With true, a caller that sees the method return true may treat the argument as
			// non-null; when it returns false nothing is promised.
			ReturnValue = returnValue;
		}
	}

	/// <summary>
	/// Specifies that the output will be non-<see langword="null" /> if the
	/// named parameter is non-<see langword="null" />.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = true, Inherited = false)]
	internal sealed class NotNullIfNotNullAttribute : Attribute
	{
		/// <summary>
		/// Initializes the attribute with the associated parameter name.
		/// </summary>
		/// <param name="parameterName">
		/// The associated parameter name.  The output will be non-<see langword="null" /> if the argument to the
		/// parameter specified is non-<see langword="null" />.
		/// </param>
		public NotNullIfNotNullAttribute(string parameterName)
		{
			// The name is kept as plain text, so writing it with nameof keeps it in step when the
			// parameter is renamed.
			ParameterName = parameterName;
		}

		/// <summary>
		/// Gets the associated parameter name.
		/// </summary>
		public string ParameterName { get; }
	}

	/// <summary>
	/// Applied to a method that will never return under any circumstance.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, Inherited = false)]
	internal sealed class DoesNotReturnAttribute : Attribute { }

	/// <summary>
	/// Specifies that the method will not return if the associated <see cref="bool"/> parameter is passed the specified value.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
	internal sealed class DoesNotReturnIfAttribute : Attribute
	{
		/// <summary>
		/// Gets the condition parameter value.
		/// </summary>
		public bool ParameterValue { get; }

		/// <summary>
		/// Initializes the attribute with the specified parameter value.
		/// </summary>
		/// <param name="parameterValue">
		/// The condition parameter value. Code after the method will be considered unreachable
		/// by diagnostics if the argument to the associated parameter matches this value.
		/// </param>
		public DoesNotReturnIfAttribute(bool parameterValue)
		{
			// With false, as on an assert-style condition, flow analysis treats code after a call
			// that passes false as unreachable.
			ParameterValue = parameterValue;
		}
	}

	/// <summary>
	/// Specifies that the given member will not have a <see langword="null" /> value on method exit.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
	internal sealed class MemberNotNullAttribute : Attribute
	{
		/// <summary>
		/// Gets field or property member names.
		/// </summary>
		public string[] Members { get; }

		/// <summary>
		/// Initializes the attribute with a field or property member.
		/// </summary>
		/// <param name="member">
		/// The field or property member that is promised to be not-null.
		/// </param>
		public MemberNotNullAttribute(string member)
		{
			// The single name is wrapped in an array, so Members is always an array whichever
			// constructor was used.
			Members = new[] { member };
		}

		/// <summary>
		/// Initializes the attribute with the list of field and property members.
		/// </summary>
		/// <param name="members">
		/// The list of field and property members that are promised to be not-null.
		/// </param>
		public MemberNotNullAttribute(params string[] members)
		{
			// The params array is kept as passed; an attribute written with no names ends up with
			// an empty Members array.
			Members = members;
		}
	}

	/// <summary>
	/// Specifies that the given member will not have a <see langword="null" /> value if the method returns the specified value.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
	internal sealed class MemberNotNullWhenAttribute : Attribute
	{
		/// <summary>
		/// Gets the condition parameter value.
		/// </summary>
		public bool ReturnValue { get; }

		/// <summary>
		/// Gets field or property member names.
		/// </summary>
		public string[] Members { get; }

		/// <summary>
		/// Initializes the attribute with the specified return value condition and a field or property member.
		/// </summary>
		/// <param name="returnValue">
		/// The return value condition. If the method returns this value, the associated parameter will not be <see langword="null" />.
		/// </param>
		/// <param name="member">
		/// The field or property member that is promised to be not-null.
		/// </param>
		public MemberNotNullWhenAttribute(bool returnValue, string member)
		{
			// The promise holds only when the method's result equals returnValue; for any other
			// result the members may still be null.
			ReturnValue = returnValue;
			// Uses the same single-name wrapping as MemberNotNullAttribute, so Members is never a
			// bare string.
			Members = new[] { member };
		}

		/// <summary>
		/// Initializes the attribute with the specified return value condition and list of field and property members.
		/// </summary>
		/// <param name="returnValue">
		/// The return value condition. If the method returns this value, the associated parameter will not be <see langword="null" />.
		/// </param>
		/// <param name="members">
		/// The list of field and property members that are promised to be not-null.
		/// </param>
		public MemberNotNullWhenAttribute(bool returnValue, params string[] members)
		{
			// When no names are given Members is empty, and only the return condition is recorded.
			ReturnValue = returnValue;
			Members = members;
		}
	}
}
