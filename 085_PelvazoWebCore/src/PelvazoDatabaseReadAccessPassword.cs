/*
 * A secure-string setting kept in the system settings store.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace Pelvazo.Web.Core
{
    [SingleInstance]
    public class PelvazoDatabaseReadAccessPassword : SecureStringSetting<ISystemSettingsStore>
    {
        public PelvazoDatabaseReadAccessPassword(ISystemSettingsStore store) : base(store)
        {}

        /// <summary>
        /// The key is the class name, so renaming the class changes the stored key.
        /// </summary>
        public override string Key => nameof(PelvazoDatabaseReadAccessPassword);
    }
}
