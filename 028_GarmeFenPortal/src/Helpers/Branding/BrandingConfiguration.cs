using System.IO;
using Newtonsoft.Json;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Helpers.Branding
{
    /// <summary>
    /// The branding the portal ships with (EmbeddedBrandingParameters), under the stored branding
    /// settings. Load(null) gives the built-in branding; a path names a JSON file whose values
    /// replace it. Image package and email template are enum names (unknown ones fall back).
    /// </summary>
    public class BrandingConfiguration
    {
        public string DefaultDarkBrandColor { get; set; } = "#1F3B57";
        public string DefaultLightHighlightColor { get; set; } = "#D6E6F5";
        public string DefaultDarkHighlightColor { get; set; } = "#2F6FA8";
        public string BrandId { get; set; } = "pelvazo";
        public string HelpBaseUrl { get; set; } = HelpUrlGenerator.DocsBaseUrl();
        public string KnowledgeBaseUrl { get; set; } = HelpUrlGenerator.KnowledgeBase("");
        public string DataGatewayPackageId { get; set; } = "Pelvazo.DataGateway";
        public string ApplicationName { get; set; } = "GarmeFen";
        public string DefaultImagePackage { get; set; } = nameof(Core.Settings.New.DefaultImagePackage.Pelvazo);
        public string EmailTemplate { get; set; } = nameof(Core.EmailTemplate.Pelvazo);
        public bool UsePelvazoBrandedDataSources { get; set; } = true;

        public static BrandingConfiguration Load(string path)
        {
            var configuration = new BrandingConfiguration();
            if (path != null)
                JsonConvert.PopulateObject(File.ReadAllText(path), configuration);
            return configuration;
        }
    }
}
