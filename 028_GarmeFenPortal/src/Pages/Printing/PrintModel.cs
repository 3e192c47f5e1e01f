/*
 * Plain data holder for a print job's script, style, body classes and pages.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Pages.Printing
{
	public class PrintModel
	{
		public string Script;
		public string Style;

		public IEnumerable<string> BodyClasses;

		public IEnumerable<string> Pages;
	}
}
