/*
 * Fixed set of IIS authentication sections, each paired with the enabled value and the
 * allow-override flag that go with it.
 */
namespace Pelvazo.IisManager.Models
{
    public class AuthenticationType
    {
        /// <summary>
        /// Anonymous is enabled with overriding locked, while Windows is disabled with overriding
        /// allowed.
        /// </summary>
        public static readonly AuthenticationType Anonymous = new AuthenticationType("anonymousAuthentication", true, allowOverride: false);
        public static readonly AuthenticationType Windows = new AuthenticationType("windowsAuthentication", false, allowOverride: true);

        public string SectionName { get; }
        public bool Enabled { get; }
        public bool AllowOverride { get; }

        /// <summary>
        /// The private constructor means only this class can create instances, so callers use the
        /// static fields.
        /// </summary>
        private AuthenticationType(string sectionName, bool enabled, bool allowOverride)
        {
            SectionName = sectionName;
            Enabled = enabled;
            AllowOverride = allowOverride;
        }
    }
}
