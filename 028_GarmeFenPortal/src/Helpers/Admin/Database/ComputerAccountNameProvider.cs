/*
 * Builds the machine account name in DOMAIN\MACHINE$ form from the current NetBIOS domain and the
 * local machine name.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Helpers.Admin.Database
{
    [SingleInstance(As = new[] { typeof(IComputerAccountNameProvider) })]
    public class ComputerAccountNameProvider : IComputerAccountNameProvider
    {
        public string ComputerAccountName => PrincipalHelper.CurrentNetBiosDomainName + "\\" + Environment.MachineName + "$";
    }
}
