using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Enums;

/// <summary>
/// Exception for when enums cannot be retrieved for some reason
/// </summary>
public class EnumFetchException : Exception
{
	/// <summary>
	/// Instantiates a new instance of <see cref="EnumFetchException"/>
	/// </summary>
	public EnumFetchException() : base("An error occurred while fetching enums")
	{
	}

	/// <summary>
	/// Instantiates a new instance of <see cref="EnumFetchException"/>
	/// </summary>
	public EnumFetchException(Exception inner) : base(inner.Message, inner)
	{
	}
}
