/*
 * Licensing data for a cube, stored as XML attributes: a distinct-user limit, a sessions-per-user
 * limit and a GarmeFenOnly flag. Alongside these it holds string constants for measure member
 * names, an annotation key and a description prefix. GetCustomDataString builds a per-day token by
 * appending the UTC date, formatted yyyy-MM-dd with invariant culture, to a fixed prefix. It then
 * hashes the ASCII bytes with MD5 and renders them as uppercase hex, so the same calendar day
 * always yields the same 32-character string.
 */
namespace Pelvazo.Licensing.LicenseRestrictions.CustomizationWizardForCrm
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml.Serialization;

    public class CubeLicenseInfo
    {
        public CubeLicenseInfo()
        {
            // Set here to match the [DefaultValue] on the property. XmlSerializer does not write
            // an attribute whose value equals its DefaultValue, and it leaves the property
            // untouched when the attribute is missing, so this constructor supplies the 5 on read.
            this.ConcurrentSessionsPerUser = DefaultConcurrentSessionsPerUser;
        }

        public const string LicenseDefaultErrorMember = "[Measures].[Pelvazo Default License Error]";
        public const string LicenseErrorMember = "[Measures].[Pelvazo License Error]";
        /// <summary>
        /// Signifies a valid license
        /// </summary>
        public const string LicenseSuccessMember = "[Measures].[Pelvazo License Success]";
        
        /// <summary>
        /// Key used in annotations to signify this licensing data
        /// </summary>
        public const string AnnotationKey = "WizardASPE.CubeLicenseInfo";

        public const string PelvazoCubeDescriptionPrefix = "Created by Pelvazo Technology.";

        public const int DefaultConcurrentSessionsPerUser = 5;

        [XmlAttribute]
        public int DistinctUsers { get; set; }
        
        [XmlAttribute]
        [DefaultValue(DefaultConcurrentSessionsPerUser)]
        public int ConcurrentSessionsPerUser { get; set; }

        [XmlAttribute]
        public bool GarmeFenOnly { get; set; }

        public static string GetCustomDataString()
        {
            // Uses the current UTC date, so the token changes at UTC midnight rather than local
            // midnight.
            return GetCustomDataString(DateTime.UtcNow);
        }

        public static string GetCustomDataString(DateTime utcDate)
        {
            using (MD5 md5Hash = MD5.Create())
            {
                var input = Encoding.ASCII.GetBytes("Pelvazo" + utcDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                var data = md5Hash.ComputeHash(input);
                // Each of the 16 hash bytes becomes two uppercase hex digits, e.g. byte 10 becomes
                // "0A", giving 32 characters with no separators.
                return string.Join("", data.Select(h => h.ToString("X2", CultureInfo.InvariantCulture)).ToArray());
            }
        }
    }
}
