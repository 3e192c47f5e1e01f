/*
 * Turns an exception or a plain message into an HTML fragment that renders the print error view.
 * The exception overload reduces the exception to a message and delegates to the string overload.
 */
using System;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Pages;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Controllers;
using Pelvazo.Exceptions;
using Pelvazo.Text;
namespace GarmeFen.Portal.Printing.Resources.Errors
{
	public class ErrorHtmlFragmentFactory : IErrorHtmlFragmentFactory
	{
		private IErrorDetailsBuilder errorDetailsBuilder;
		private IRazorViewRenderer viewRenderer;
		
		public ErrorHtmlFragmentFactory(IErrorDetailsBuilder errorDetailsBuilder, IRazorViewRenderer viewRenderer)
		{
			this.errorDetailsBuilder = errorDetailsBuilder;
			this.viewRenderer = viewRenderer;
		}

		public IScriptedHtmlFragment Create(Exception exception)
		{
			// A null or empty localized message falls back to the generic unknown-error text.
			string interalMessage = exception.GetLocalizedMessage().NullIfEmpty() ?? PageText.Message_UnknownError;
			return Create(interalMessage);
		}

		public IScriptedHtmlFragment Create(string message)
		{
			// The details builder's text is put in front of the message: prefix P and message M
			// give "P: M".
			string errorText = errorDetailsBuilder.GetErrorMessage() + ": " + message;
			return new ScriptedHtmlFragment(viewRenderer.Render(new PrintErrorModel(errorText), "~/Views/Print/Error.cshtml"));
		}
	}
}
