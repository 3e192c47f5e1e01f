/*
 * Raised when an Analysis Services server does not support interactive authentication; carries a
 * fixed message and a localized one naming the server.
 */
using Pelvazo.Exceptions;
using ObmeDor.UI.Localization;
using Pelvazo.Text;

namespace ObmeDor.UI.Controllers;

public class UnsupportedInteractiveAuthServerException : LocalizedException
{
    public UnsupportedInteractiveAuthServerException(string server)
        : base("Analysis Services server does not support interactive auth",
            DataModellingSettingsText.UnsupportedInteractiveAuthServer.FormatWith(server))
    {
    }
}
