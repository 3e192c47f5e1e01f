using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules
{
    /// <summary>
    /// A module for registering services used by the translation functionality.
    /// </summary>
    public class TranslationModule : Module
    {
        /// <summary>
        /// Load method for the TranslationModule.
        /// Registers the TranslationServiceTokenProvider and its caching decorator.
        /// </summary>
        /// <param name="builder">The ContainerBuilder instance.</param>
        protected override void Load(ContainerBuilder builder)
        {
            // The order of the type array sets the decorator chain: the plain provider is the one
            // that gets wrapped, and the caching provider wraps it, so callers of the interface
            // reach the cache first.
            builder
                .RegisterDecorated<ITranslationServiceTokenProvider>(new[]
                {
                    typeof(TranslationServiceTokenProvider),
                    typeof(CachingTranslationServiceTokenProvider)
                })
                .As<ITranslationServiceTokenProvider>();
        }
    }
}
