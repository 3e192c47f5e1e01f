using GarmeFen.Core.Resources.DataSources;
using ObmeDor.UI.Localization;
using Pelvazo.Query.Connections;

namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// The message shown for a report whose connection through a model server (a
    /// MicrosoftModelServerConnectionInfo) is invalid: the model server's cube cannot be connected to.
    /// </summary>
    public class ModelServerInvalidConnectionMessageBuilder : IInvalidConnectionMessageBuilder
    {
        public string InvalidConnectionMessage(IServerConnectionInfo serverConnectionInfo)
            => ModelServerValidationCodeText.ModelServerValidationCode_CubeConnectionFailed;

        public string InvalidConnectionMessage(ICubeConnectionInfo cubeConnectionInfo)
            => ModelServerValidationCodeText.ModelServerValidationCode_CubeConnectionFailed;
    }
}
