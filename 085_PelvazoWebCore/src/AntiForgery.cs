namespace Pelvazo.Web.Core
{
    /// <summary>
    /// The portal's anti-forgery names: the form field (and base of the cookie name) ASP.NET's anti-forgery helpers
    /// read by default.
    /// </summary>
    public static class AntiForgery
    {
        public const string FieldName = "__RequestVerificationToken";
    }
}
