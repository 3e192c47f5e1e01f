/*
 * Holds the help code string for an unsupported document mode.
 */
namespace GarmeFen.Portal.Helpers;

public static class PortalHelpCodes
{
    public const string UnsupportedDocumentMode = "E_UnsupportedDocumentMode";
}
