/*
 * Wraps a style sheet so that its Content is compiled output, fetched from or stored in the
 * compiler's cache for the application lifetime. Id, dependencies and hash pass through unchanged.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Caching;

namespace Pelvazo.Web.Core.StyleSheets
{
    public class PrecompiledStyleSheet : IStyleSheet
    {
        private readonly ICachingStyleSheetCompiler _compiler;
        private readonly IStyleSheet _styleSheet;

        public PrecompiledStyleSheet(ICachingStyleSheetCompiler compiler, IStyleSheet styleSheet)
        {
            _compiler = compiler ?? throw new ArgumentNullException(nameof(compiler));
            _styleSheet = styleSheet ?? throw new ArgumentNullException(nameof(styleSheet));
        }

        public string Id => _styleSheet.Id;

        /// <summary>
        /// The compiler is called on every access, and whether it recompiles depends on what its
        /// cache holds for this source.
        /// </summary>
        public Less Content => new Less(_compiler.CachedOrCompileToCss(new StyleSheetCompilationSource(_styleSheet), CacheExpireType.ApplicationLifetime));

        public IEnumerable<string> Dependencies => _styleSheet.Dependencies;
        public string Hash() => _styleSheet.Hash();
    }
}
