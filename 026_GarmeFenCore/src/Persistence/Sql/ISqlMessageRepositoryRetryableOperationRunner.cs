/*
 * Runs a function or action through a retry wrapper, returning the function's value.
 */
using System;

namespace GarmeFen.Core.Persistence.Sql
{
	public interface ISqlMessageRepositoryRetryableOperationRunner
	{
		T RunWithRetry<T>(Func<T> action);
		void RunWithRetry(Action action);
	}
}
