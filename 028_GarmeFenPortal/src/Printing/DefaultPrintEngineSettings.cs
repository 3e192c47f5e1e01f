/*
 * Print settings that add no CSS classes to the printed document and supply one stylesheet. That
 * stylesheet is built by the injected factory from the Print.less resource embedded in this
 * assembly.
 */
namespace GarmeFen.Portal.Printing
{
    using System.Collections.Generic;
    using System.Linq;
    using Pelvazo.Web.Core.StyleSheets;

    /// <summary>
    ///     Default print settings.
    /// </summary>
    public class DefaultPrintEngineSettings : IPrintEngineSettings
    {
        private readonly IEmbeddedStyleSheetFactory _styleSheetFactory;

        /// <summary>
        ///     CTOR
        /// </summary>
        /// <param name="cssFactory">A factory of css</param>
        public DefaultPrintEngineSettings(IEmbeddedStyleSheetFactory cssFactory)
        {
            _styleSheetFactory = cssFactory;
        }

        /// <inheritdoc />
        public IEnumerable<string> DocumentCssClasses => Enumerable.Empty<string>();

        /// <inheritdoc />
        public IEnumerable<IStyleSheet> Styles
        {
            get
            {
                // Because this is an iterator, the factory is called again each time Styles is
                // enumerated.
                yield return _styleSheetFactory.Get(
                    GetType().Assembly,
                    "GarmeFen.Portal.Styles.Print.Print.less");
            }
        }
    }
}
