/*
 * Formats the EffectiveUserName clause. It uses the user's email for tabular storage when the
 * TabularUserSecurity switch is on and an email exists, and the user name otherwise. For example,
 * user name jdoe on a multidimensional server gives EffectiveUserName=jdoe;
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Olap
{
    [SingleInstance(As = new[] { typeof(IEffectiveUserNameStringProvider) })]
    public class EffectiveUserNameStringProvider : IEffectiveUserNameStringProvider
    {
        public string EffectiveUserNameString(QueryUser queryUser, StorageEngine storageEngine)
        {
            // tabular storage identifies the user by email, if available
            var userName = CoreSwitch.TabularUserSecurity.Enabled
                           && storageEngine == StorageEngine.Tabular
                           && !string.IsNullOrEmpty(queryUser.Email)
                ? queryUser.Email
                : queryUser.UserName;

            // https://msdn.microsoft.com/en-us/library/ms190281.aspx
            return $"EffectiveUserName={userName};";
        }
    }
}
