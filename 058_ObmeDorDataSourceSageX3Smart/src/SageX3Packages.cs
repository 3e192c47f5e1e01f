/*
 * Holds the Sage X3 package identifiers as typed ids and as matching string constants. As the
 * registered smart data source API assembly provider, it reports which packages the module serves
 * and which client API assembly it uses.
 */
using Autofac.AttributeExtensions;
using System.Reflection;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.SageX3.Smart
{
    [SingleInstance(As = new[] { typeof(ISmartDataSourceApiAssemblyProvider) })]
    class SageX3Packages : ISmartDataSourceApiAssemblyProvider
    {
        public static readonly DataSourcePackageId SageX3MsSqlServerPackageId = new DataSourcePackageId("Pelvazo.DataSource.SageX3.MsSqlServer");
        public static readonly DataSourcePackageId SageX3OraclePackageId = new DataSourcePackageId("Pelvazo.DataSource.SageX3.Oracle");
        public static readonly DataSourcePackageId SageX3CloudPackageId = new DataSourcePackageId("Pelvazo.DataSource.SageX3.Cloud");
        // The training data store's package (DataHubTrainingSchema maps it onto this schema); its id was in no file.
        public static readonly DataSourcePackageId DataHubTrainingPackageId = new DataSourcePackageId("Pelvazo.DataSource.DataHubTraining");

        // These string constants repeat the id strings above so that switch case labels can use
        // them. Change a constant and its typed id together.
        public const string SageX3MsSqlServer = "Pelvazo.DataSource.SageX3.MsSqlServer";
        public const string SageX3Oracle = "Pelvazo.DataSource.SageX3.Oracle";
        public const string SageX3Cloud = "Pelvazo.DataSource.SageX3.Cloud";

        // A new array is built on each access. It lists the three Sage X3 packages but not the
        // DataHubTraining id.
        public DataSourcePackageId[] DataSourcePackages => new[] { SageX3OraclePackageId, SageX3CloudPackageId, SageX3MsSqlServerPackageId };

        // No host API assembly is supplied.
        public AssemblyName HostApiAssembly => null;

        // The name of the assembly containing CacheKeys is read once, when the instance is
        // constructed.
        public AssemblyName ClientApiAssembly { get; } = typeof(Pelvazo.DataSource.SageX3.Api.CacheKeys).Assembly.GetName();
    }
}
