/*
 * Refers to a named set by its Guid; the named set filter resolver takes one.
 */
using System;

namespace ObmeDor.Core.Security
{
	
	public interface INamedSetReference
	{
		Guid Id { get; }
	}
}
