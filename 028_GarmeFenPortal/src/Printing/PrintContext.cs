/*
 * Works out which resource a print request is about. The resource comes from a session state
 * pocket key, a resource id, or a resource path, given in the query string or passed in directly.
 * The parameterless constructor fills the resource loader and organization through FakeInjection
 * and creates an empty theme stack. The other constructors chain to it first, so those fields
 * exist before any lookup. Failures during the query-string lookup are caught and turned into a
 * NullResource carrying the error text. CreatePrintUrlBuilder then picks a URL builder from
 * whichever key the context holds.
 */
using System.Collections.Specialized;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.Pages;
using Pelvazo.Exceptions;
using Pelvazo.Text;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Printing
{
    public class PrintContext
    {
        #region Members

        private IStringParsingResourceLoader _resourceLoader;
        private IOrganization _organization;
        #endregion

        public PrintContext()
        {
            // The fields assigned in this delegate are the ones the ResourcePath lookup below
            // reads.
            FakeInjection.Construct.With(
                delegate(IStringParsingResourceLoader pathLoader, IOrganization organization)
                {
                    _resourceLoader = pathLoader;
                    _organization = organization;
                });

            ThemeOverrides = new ThemeStack();
        }

        public PrintContext(System.Web.HttpContext httpContext) : this()
        {
            LoadResourceUsingQueryString(httpContext.Request.QueryString);
        }

        /// <summary>
        /// The reference is taken straight from the session. Unlike the query-string path, nothing
        /// here catches a failed lookup or checks whether the resource can be read.
        /// </summary>
        public PrintContext(string statePocketKey) : this()
        {
            StatePocketKey = statePocketKey;
            ResourceReference = ResourceSessionExtensions.GetResourceReferenceFromSession(statePocketKey);
        }

        #region Properties

        /// <summary>
        /// This reads through ResourceReference, so it throws if no reference has been set.
        /// </summary>
        public System.Guid ResourceId { get { return ResourceReference.Id; } }
        public Resource ResourceInstance { get { return ResourceReference.ResourceForWrite; } }
        public string StatePocketKey { get; private set; }
        public IResourceReference ResourceReference { get; set; }
        public ThemeStack ThemeOverrides { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// The state pocket key wins over the id. For example, a context with both a key and a
        /// non-empty id yields a StatePocketPrintUrlBuilder.
        /// </summary>
        public PrintUrlBuilder CreatePrintUrlBuilder()
        {
            if (StatePocketKey.IsNotEmpty())
                return new StatePocketPrintUrlBuilder(StatePocketKey);
            
            // An empty Guid counts as no id.
            if (System.Guid.Empty.Equals(ResourceId) == false)
                return new ResourceIdPrintUrlBuilder(ResourceId); 

            throw new System.InvalidOperationException("Neither StatePocketKey nor ResourceId was specified in request.");
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Keys are checked in a fixed priority: StatePocketKey, then ResourceId, then
        /// ResourcePath. Only the first one found is used, and a request with none of them raises
        /// the localized no-resource error.
        /// </summary>
        private void LoadResourceUsingQueryString(NameValueCollection queryString)
        {
            try
            {
                // An empty StatePocketKey value falls through to the ResourceId check, whereas
                // ResourceId and ResourcePath only need to be present.
                if (queryString["StatePocketKey"].IsNotEmpty())
                {
                    StatePocketKey = queryString["StatePocketKey"];
                    ResourceReference = ResourceSessionExtensions.GetResourceReferenceFromSession(StatePocketKey);
                }
                else if (queryString["ResourceId"] != null)
                {
                    System.Guid id;
                    // An id that does not parse leaves ResourceReference null, which the not-found
                    // check below turns into an error.
                    if (System.Guid.TryParse(queryString["ResourceId"], out id) == true)
                        ResourceReference = new ResourceReference<Resource>(id);
                }
                else if (queryString["ResourcePath"] != null)
                {
                    var resourceId = _resourceLoader.ResolvePath(queryString["ResourcePath"], _organization);
                    // A path that resolves to nothing likewise leaves the reference null.
                    if (resourceId.HasValue)
                        ResourceReference = new ResourceReference<Resource>(resourceId.Value);
                }
                else throw new LocalizedException("No resource specified in request", PageText.Message_NoResourceSpecified);
                 
                // This treats a missing reference and a reference whose ResourceForRead is null
                // alike.
                if(ResourceReference == null || ResourceReference.ResourceForRead == null)
                    throw new LocalizedException("Resource not found", PageText.Message_NotFound);
            }
            catch (System.Exception e)
            {
                // The exception's localized message is used when it has one, otherwise the generic
                // unknown-error text. This covers the two LocalizedExceptions thrown above as well
                // as any other failure.
                var message = e.GetLocalizedMessage() ?? PageText.Message_UnknownError;

                // The reference is replaced with an in-memory NullResource whose description holds
                // the message, so callers get a printable reference instead of an exception. A
                // StatePocketKey that was already set is kept.
                ResourceReference = new MemoryResourceReference(new NullResource { Description = new LocalizableString(message) });
            }
        }
        #endregion
    }
}
