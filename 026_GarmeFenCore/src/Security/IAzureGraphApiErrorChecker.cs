/*
 * Tells whether an exception signals that something was not found.
 */
using System;

namespace GarmeFen.Core.Security;

public interface IAzureGraphApiErrorChecker
{
	bool IsNotFoundError(Exception e);
}
