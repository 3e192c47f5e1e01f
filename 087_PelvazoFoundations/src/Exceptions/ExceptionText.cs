using System.CodeDom.Compiler;
using Pelvazo.Localization;

namespace Pelvazo.Exceptions
{
    /// <summary>Texts of the exceptions, from ExceptionText.resx.</summary>
    [GeneratedCode("GenerateResxStrings.tt", "1.0")]
    public static class ExceptionText
    {
        private static IResourceManager _resourceManager;

        public static IResourceManager ResourceManager => _resourceManager ?? (_resourceManager = ResourceManagerProvider.GetResourceManager("Pelvazo.Exceptions.ExceptionText", typeof(ExceptionText).Assembly));

        /// <summary>The message for the user when an error has no message of its own for them.</summary>
        public static string AdvancedErrorMessage => ResourceManager.GetString("AdvancedErrorMessage");
    }
}
