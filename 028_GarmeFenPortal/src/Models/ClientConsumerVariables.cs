/*
 * A plain data holder of public fields that ConsumerVariablesClientObjectBuilder.Build fills in
 * one object initializer and returns as the "ConsumerVariables" client object, so a field added
 * here stays unset until Build assigns it.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;

namespace GarmeFen.Portal.Models
{
    public class ClientConsumerVariables
    {
        /// <summary>
        /// Set by the builder to true only when the authentication mechanism allows logout and the
        /// user is not a guest.
        /// </summary>
        public bool CanLogout;
        public Homepage Homepage;
        public string PersonalResourcePath;
        public string JewelUrl;
        public Dictionary<string, ClientResourceTypeInfo> ResourceTypes;
        public Dictionary<string, string> ThemeComponents;
        public FormattedUserDetails UserDetails;
        public IFormattedApplicationInformation ApplicationInfo;
        public bool IsViewerUser;
        public string DesignerUrl;
        public bool IsLoggedIn;
        public string ServiceWorkerUrl;
        public bool IsApiUser;
    }
}
