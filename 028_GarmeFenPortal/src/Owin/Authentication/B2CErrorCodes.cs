/*
 * Gives two fixed error code strings readable names for comparison elsewhere.
 */
namespace GarmeFen.Portal.Owin.Authentication;

public static class B2CErrorCodes
{
    public static readonly string UserCancellation = "AADB2C90091";
    public static readonly string ForgotPassword = "AADB2C90118";
}
