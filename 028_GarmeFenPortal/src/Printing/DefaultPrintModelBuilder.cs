/*
 * Collects the parts of one print page and turns them into a PrintModel. Each AddDocument,
 * AddFragment, PageWidth or PageHeight call appends to instance lists and ORs into the script
 * flags, so one builder instance gathers exactly one model. Build first produces the combined
 * script and then assembles the stylesheets. The script text, the page HTML and every sheet's
 * content are scanned together to generate an extra image-classes sheet. The full sheet list is
 * then compiled through the cache and minified.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.StyleSheets;
using GarmeFen.Portal.Pages.Printing;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;
using Pelvazo.Caching;
using Pelvazo.Text;
using Pelvazo.Web.Core.LessCss;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Printing
{
	public class DefaultPrintModelBuilder : IPrintModelBuilder
	{
		#region Fields

		private readonly ICommonStyleSheets _commonStyleSheets;
		private readonly IStyleSheetProvider _styleSheetProvider;
		private readonly IPrintEngineSettings _printEngineSettings;
		private readonly ICachingStyleSheetCompiler _cachingStyleSheetCompiler;
		private readonly ICssMinifier _cssMinifier;
		private readonly IContentParsingImageClassesStyleSheetBuilder _imageClassesStyleSheetBuilder;
		private readonly IPrintScriptBuilder _scriptBuilder;

		private readonly List<string> _pages;
		private PrintScriptBundles _scripts;
		private readonly List<IStyleSheet> _styleSheets;
		private readonly List<IClientObjectBuilder> _clientObjectBuilders;

		#endregion

		#region Constructors

		public DefaultPrintModelBuilder(ICommonStyleSheets commonStyleSheets, IStyleSheetProvider styleSheetProvider, IPrintEngineSettings printEngineSettings, ICachingStyleSheetCompiler cachingStyleSheetCompiler, ICssMinifier cssMinifier, IContentParsingImageClassesStyleSheetBuilder imageClassesStyleSheetBuilder, IPrintScriptBuilder scriptBuilder)
		{
			_commonStyleSheets = commonStyleSheets;
			_styleSheetProvider = styleSheetProvider;
			_printEngineSettings = printEngineSettings;
			_cachingStyleSheetCompiler = cachingStyleSheetCompiler;
			_cssMinifier = cssMinifier;
			_imageClassesStyleSheetBuilder = imageClassesStyleSheetBuilder;
			_scriptBuilder = scriptBuilder;
			_pages = new List<string>();
			_styleSheets = new List<IStyleSheet>();
			_clientObjectBuilders = new List<IClientObjectBuilder>();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Build reads scripts through this virtual property rather than the field, so a subclass
		/// can add bundles that take part in the script and style output.
		/// </summary>
		protected virtual PrintScriptBundles Scripts
		{
			get { return _scripts; }
		}

		/// <summary>
		/// Read by Build for the same reason as Scripts: overrides can add builders that only exist
		/// at build time.
		/// </summary>
		protected virtual IEnumerable<IClientObjectBuilder> ClientObjectBuilders
		{
			get { return _clientObjectBuilders; }
		}

		#endregion

		#region Methods

		public IPrintModelBuilder AddDocument(IPrintableHtmlDocument document)
		{
			_styleSheets.AddRange(document.StyleSheets);
			// Bundle flags are combined with a bitwise OR, starting from the enum's zero value, so
			// adding several documents yields the union of all their bundles.
			_scripts |= document.Scripts;
			_clientObjectBuilders.AddRange(document.ClientObjectBuilders);
			// Each page of the document goes through AddPageToBody, so blank pages are dropped
			// here too.
			document.PageContents.ForEach(c => AddPageToBody(c));
			return this;
		}

		public IPrintModelBuilder AddFragment(IScriptedHtmlFragment fragment)
		{
			_styleSheets.AddRange(fragment.StyleSheets);
			_scripts |= fragment.Scripts;
			_clientObjectBuilders.AddRange(fragment.ClientObjectBuilders);
			// The fragment's Contents becomes a single page, subject to the same blank check.
			return AddPageToBody(fragment.Contents);
		}

		public IPrintModelBuilder PageWidth(Pixels width)
		{
			AddPageSize("width", width.IntValue);
			return this;
		}

		public IPrintModelBuilder PageHeight(Pixels height)
		{
			AddPageSize("height", height.IntValue);
			return this;
		}

		private void AddPageSize(string property, int value)
		{
			// For "width" this gives the sheet type "PageWidth" and the Less variable
			// "page-width".
			var type = "Page" + property.CapitalizeFirstCharacter();
			var lessVariable = "page-" + property;

			// Width 800 yields a Less definition of page-width as "800px" followed by the rule
			// .print-page { width: @page-width; }.
			var less = LessHelper.CreateVariableDefinition(lessVariable, value.ToPlainString() + "px") + ".print-page { " + property + ": @" + lessVariable + "; }";
			// The hash depends only on the property and value ("width800"), so the same size
			// always produces the same sheet identity.
			var hash = (property + value).MD5Hash();

			_styleSheets.Add(new CustomStyleSheet(type, new Less(less), hash));
		}

		private IPrintModelBuilder AddPageToBody(string contents)
		{
			// Null, empty or whitespace-only contents never become a page.
			if (contents.IsNotEmptyOrWhiteSpace())
				_pages.Add(contents);

			return this;
		}

		public PrintModel Build()
		{
			// The script is built first because GetStyles scans its text when generating the image
			// classes.
			string combinedScripts = _scriptBuilder.BuildScript(Scripts, ClientObjectBuilders);

			// The model's styles are gathered, compiled to CSS through the cache and then
			// minified; the script is escaped so it can sit inside a script block.
			return new PrintModel {
				Script = combinedScripts.EscapeJavascriptScriptBlock(),
				Style = _cssMinifier.Minify(_cachingStyleSheetCompiler.CachedOrCompileToCss(GetStyles(combinedScripts), CacheExpireType.AttributeCreationTime)),
				BodyClasses = BodyCssClasses,
				Pages = _pages,
			};
		}

		private IEnumerable<IStyleSheet> GetStyles(string combinedScripts)
		{
			// Sheets are listed in this fixed order: common, provider, engine settings, then those
			// added through this builder (document sheets and page sizes).
			var sheets = _commonStyleSheets.Concat(_styleSheetProvider.Styles).Concat(_printEngineSettings.Styles).Concat(_styleSheets).ToList();
			// All page HTML, the combined script and each sheet's content are joined into one
			// string with no separator. This string is the input the image-classes builder parses.
			var imageClasses = _imageClassesStyleSheetBuilder.Build(_pages.Append(combinedScripts).Concat(sheets.Select(s => s.Content.Value)).Join(string.Empty));
			// The generated image-classes sheet always comes last, after every other sheet.
			return sheets.Append(imageClasses);
		}

		/// <summary>
		/// Virtual so subclasses can add their own classes to the engine's document classes.
		/// </summary>
		protected virtual IEnumerable<string> BodyCssClasses { get { return _printEngineSettings.DocumentCssClasses; } }

		#endregion
	}
}
