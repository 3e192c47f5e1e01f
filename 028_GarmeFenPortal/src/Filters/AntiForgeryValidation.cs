namespace GarmeFen.Portal.Filters
{
    /// <summary>
    /// The Web Forms pages' anti-forgery check (the MVC controllers have their filter): a postback must carry the
    /// token field (<see cref="Pelvazo.Web.Core.AntiForgery.FieldName"/>) matching the anti-forgery cookie.
    /// </summary>
    public static class AntiForgeryValidation
    {
        /// <summary>Throws <see cref="System.Web.Mvc.HttpAntiForgeryException"/> when the posted token and the cookie don't match.</summary>
        public static void Validate()
        {
            System.Web.Helpers.AntiForgery.Validate();
        }
    }
}
