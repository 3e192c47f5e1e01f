/*
 * Supplies the Phantom print engine's settings: one body CSS class and two Less sheets embedded in
 * this assembly. The general print sheet is yielded before the Phantom-specific one, and a single
 * shared instance serves every IPrintEngineSettings request.
 */
using System.Collections.Generic;
using System.Reflection;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.Content;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing
{
	[SingleInstance(As = new[] { typeof(IPrintEngineSettings) })]
	public class PhantomPrintEngineSettings : IPrintEngineSettings
	{
		private readonly IEmbeddedStyleSheetFactory _cssFactory;

		public PhantomPrintEngineSettings(IEmbeddedStyleSheetFactory cssFactory)
		{
			_cssFactory = cssFactory;
		}

		public IEnumerable<string> DocumentCssClasses
		{
			get { yield return "phantom-print-engine"; }
		}

		public IEnumerable<IStyleSheet> Styles
		{
			get
			{
				// Uses the assembly of the runtime type, so a subclass defined elsewhere would
				// look up the resource names in its own assembly.
				var assembly = GetType().Assembly;
				yield return _cssFactory.Get(assembly, "GarmeFen.Portal.Styles.Print.Print.less");
				yield return _cssFactory.Get(assembly, "GarmeFen.Portal.Styles.Print.PhantomPrint.less");
			}
		}
	}
}
