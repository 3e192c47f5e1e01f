/*
 * Builds a scripted HTML fragment describing an error, from either an exception or a message
 * string.
 */
using System;
using GarmeFen.Core;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;

namespace GarmeFen.Portal.Printing.Resources.Errors
{
	public interface IErrorHtmlFragmentFactory
    {
		IScriptedHtmlFragment Create(Exception exception);
		IScriptedHtmlFragment Create(string message);
    }
}
