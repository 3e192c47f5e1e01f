/*
 * Per-role user counts marked obsolete. Its title and details are built from literal strings
 * rather than resources.
 */
namespace Pelvazo.Licensing.LicenseRestrictions.GarmeFen
{
    using System.Text;

    [System.Obsolete("Required to remain for old license deserialization")]
    public class UserRoleLevelRestriction : Restriction
    {
        public int ViewerCount { get; set; }

        public int ConsumerCount { get; set; }
        
        public int DesignerCount { get; set; }
        
        public int AdministratorCount { get; set; }
        
        public int SystemAdministratorCount { get; set; }

        public override string Title
        {
            get { return "User Role Level Restriction"; }
        }

        public override string InternalDetails
        {
            get
            {
                // Roles are listed in a fixed order separated by " | ", e.g. counts 1, 2, 0, 5, 10
                // give "System Administrator: 1 | Administrator: 2 | Designer: 0 | Consumer: 5 |
                // Viewer: 10".
                var sb = new StringBuilder();
                sb.Append(string.Format("{0}: {1} | ", "System Administrator", this.SystemAdministratorCount));
                sb.Append(string.Format("{0}: {1} | ", "Administrator", this.AdministratorCount));
                sb.Append(string.Format("{0}: {1} | ", "Designer", this.DesignerCount));
                sb.Append(string.Format("{0}: {1} | ", "Consumer", this.ConsumerCount));
                // The last entry has no trailing separator.
                sb.Append(string.Format("{0}: {1}", "Viewer", this.ViewerCount));
                return sb.ToString();
            }
        }
    }
}
