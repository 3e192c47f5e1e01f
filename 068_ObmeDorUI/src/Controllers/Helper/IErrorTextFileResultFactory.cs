/*
 * Wraps an exception into an error text file result.
 */
using System;

namespace ObmeDor.UI.Controllers.Helper {
	public interface IErrorTextFileResultFactory {
		ErrorTextFileResult CreateErrorTextFileResult(Exception ex);
	}
}
