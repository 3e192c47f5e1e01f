/*
 * Supplies the login page's client text entries by reusing the base text-entry builder with a
 * narrower set of text collections. Its cache key also differs from the base builder's key.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Scripts;

namespace GarmeFen.Portal.Models.Login
{
    [InstancePerDependency(As = new[] { typeof(LoginTextEntriesClientObjectBuilder) })]
    public class LoginTextEntriesClientObjectBuilder : TextEntriesClientObjectBuilder
    {
        public LoginTextEntriesClientObjectBuilder(IEnumerable<IClientTextProvider> textProviders, ICultureProvider cultureProvider) : base(textProviders, cultureProvider)
        {
        }

        public override string CacheKey => $"Login:{base.CacheKey}";

        protected override IEnumerable<ITextCollectionProvider> GetTextCollectionProviders()
        {
            // Keeps only collections whose names end in ".PageText" or ".WebCoreText". For
            // example, "Foo.PageText" passes and "Foo.Other" is dropped.
            return from t in base.GetTextCollectionProviders()
                   where
                        t.CollectionName.EndsWith(".PageText")
                        || t.CollectionName.EndsWith(".WebCoreText")
                   select t;
        }
    }
}
