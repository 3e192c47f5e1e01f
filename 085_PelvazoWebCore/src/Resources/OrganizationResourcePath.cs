/*
 * Pairs an organization with a resource path and renders them as one escaped string. The string is
 * the organization's default-culture name with its slashes escaped by the encoder, then a literal
 * slash, then the path's own escaped form.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Resources
{
    public class OrganizationResourcePath
    {

        #region Fields

        private IResourcePathEncoder pathEncoder;

        #endregion Fields

        #region Constructors

        public OrganizationResourcePath(
            IResourcePathEncoder pathEncoder,
            IResourcePath resourcePath,
            IOrganization organization
            )
        {
            this.pathEncoder = pathEncoder;
            this.Organization = organization;
            this.ResourcePath = resourcePath;
        }

        #endregion Constructors

        #region Properties

        public IOrganization Organization { private set; get; }
        public IResourcePath ResourcePath { private set; get; }

        /// <summary>
        /// The result is rebuilt on every read. Escaping the name stops a slash inside it from
        /// being taken as the separator. For example, the name "A/B" becomes the encoder's escaped
        /// form of "A/B", followed by "/" and then ResourcePath.EscapedPath.
        /// </summary>
        public string EscapedPath
        {
            get
            {

                return pathEncoder.EscapeSlashes(
                    Organization
                        .Name
                        .DefaultCultureValue)
                    + "/"
                    + ResourcePath.EscapedPath;
            }
        }
        #endregion Properties
    }
}
