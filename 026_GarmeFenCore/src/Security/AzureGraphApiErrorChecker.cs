using System;
using System.Net;

namespace GarmeFen.Core.Security;

/// <summary>
/// The Graph API answers a lookup of a missing object with HTTP 404 and the error code
/// "Request_ResourceNotFound"; the client library wraps that response in its own exceptions, so
/// the whole chain of inner exceptions is looked at.
/// </summary>
public class AzureGraphApiErrorChecker : IAzureGraphApiErrorChecker
{
	private const string ResourceNotFoundCode = "Request_ResourceNotFound";

	public bool IsNotFoundError(Exception e)
	{
		for (Exception current = e; current != null; current = current.InnerException)
		{
			if (current is WebException { Response: HttpWebResponse { StatusCode: HttpStatusCode.NotFound } }
			    || (current.Message?.IndexOf(ResourceNotFoundCode, StringComparison.Ordinal) ?? -1) >= 0)
			{
				return true;
			}
		}
		return false;
	}
}
