using System.CodeDom.Compiler;
using Pelvazo.Localization;

namespace GarmeFen.Client
{
    /// <summary>Texts of the command-line client, from ClientText.resx.</summary>
    [GeneratedCode("GenerateResxStrings.tt", "1.0")]
    public static class ClientText
    {
        private static IResourceManager _resourceManager;

        public static IResourceManager ResourceManager => _resourceManager ?? (_resourceManager = ResourceManagerProvider.GetResourceManager("GarmeFen.Client.ClientText", typeof(ClientText).Assembly));

        public static string ResourceManagment_Desc => ResourceManager.GetString("ResourceManagment_Desc");
        public static string SecurityManagement_Desc => ResourceManager.GetString("SecurityManagement_Desc");
        public static string PublishModel_Desc => ResourceManager.GetString("PublishModel_Desc");
        public static string FileNotFound => ResourceManager.GetString("FileNotFound");
        public static string PublishInvalidUri => ResourceManager.GetString("PublishInvalidUri");
        public static string PublishNoResponseFromServer => ResourceManager.GetString("PublishNoResponseFromServer");
        public static string PublishSuccess => ResourceManager.GetString("PublishSuccess");
        public static string PublishSuccessWithConfig => ResourceManager.GetString("PublishSuccessWithConfig");
        public static string PublishTaskStatusInvalid => ResourceManager.GetString("PublishTaskStatusInvalid");
    }
}
