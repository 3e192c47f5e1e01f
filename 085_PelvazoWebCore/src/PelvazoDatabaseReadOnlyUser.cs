namespace Pelvazo.Web.Core
{
    public static class PelvazoDatabaseReadOnlyUser
    {
        /// <summary>
        /// Account name that pairs with PelvazoDatabaseReadAccessPassword for read-only database
        /// access.
        /// </summary>
        public static readonly string UserName = "PelvazoDataSourceUser";
    }
}
