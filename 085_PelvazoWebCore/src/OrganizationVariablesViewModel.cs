/*
 * Defines the view models handed to the client: an organization id plus branding and settings
 * groups. The attribute marks each class as used in TypeScript, so renaming a property affects
 * client code.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Core.Settings;

namespace Pelvazo.Web.Core
{
    [UsedInTypeScript]
    public class OrganizationVariablesViewModel
    {
        public Guid OrganizationId { get; set; }
        public BrandingViewModel Branding { get; set; }
        public OrganizationSettingsViewModel Settings { get; set; }
        public ApplicationInsightsViewModel ApplicationInsights { get; set; }
    }
    
    [UsedInTypeScript]
    public class OrganizationSettingsViewModel
    {
        public MapSettings MapSettings { get; set; }
        public string ApplicationName { get; set; }
        public bool PreventConsumerDefaultDrillThrough { get; set; }
        public bool LegacyDeployToCube { get; set; }
        /// <summary>
        /// Initialised from MapSettings.DefaultApiKey when the object is created, so it has a value
        /// even though the builder never assigns it.
        /// </summary>
        public string DefaultMapboxApiKey { get; set; } = MapSettings.DefaultApiKey;
    }
    
    [UsedInTypeScript]
    public class BrandingViewModel
    {
        public string BrandId { get; set; }
        public string KnowledgeBaseUrl { get; set; }
        public string HelpBaseUrl { get; set; }
        public string LogoUrl { get; set; }
    }
}
