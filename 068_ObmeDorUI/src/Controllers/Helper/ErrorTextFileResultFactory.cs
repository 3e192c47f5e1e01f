/*
 * Builds an ErrorTextFileResult straight from an exception, registered as one shared instance
 * under IErrorTextFileResultFactory.
 */
using System;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Controllers.Helper
{
	[SingleInstance(As = new[]{typeof(IErrorTextFileResultFactory)})]
	public class ErrorTextFileResultFactory : IErrorTextFileResultFactory
	{
		public ErrorTextFileResult CreateErrorTextFileResult(Exception ex)
		{
			return new ErrorTextFileResult(ex);
		}
	}
}
