/*
 * Gives a data source resource a default name that does not clash with the names of the data
 * sources in the model. Execute asks the provider for a name derived from the configured data
 * source and gathers every existing data source name. The generator then makes the proposed name
 * unique for this resource against those names. The result is written as the resource name's
 * default-culture value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Pelvazo.Attributes;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Resources;
using ObmeDor.Core.Source;
using ObmeDor.UI.Helper;
using ObmeDor.Core.DomainModel;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands 
{
    [UsedInTypeScript]
    [PersistsChanges]
    public class GenerateDefaultNameCommand : IAsyncCommand
    {
        private readonly DataSourceResource resource;
        private readonly IConfiguredDataSource dataSource;
        private readonly IUniqueResourceNameGenerator nameGenerator;
        private readonly IDataSourceDefaultNameProvider dataSourceDefaultNameProvider;
        private readonly IReadOnlyModel model;

        public GenerateDefaultNameCommand(DataSourceResource resource, IConfiguredDataSource dataSource, IUniqueResourceNameGenerator nameGenerator, IDataSourceDefaultNameProvider dataSourceDefaultNameProvider, IReadOnlyModel model)
        {
            this.resource = resource;
            this.dataSource = dataSource;
            this.nameGenerator = nameGenerator;
            this.dataSourceDefaultNameProvider = dataSourceDefaultNameProvider;
            this.model = model;
        }

        public async Task Execute()
        {
            string dataSourceName = await dataSourceDefaultNameProvider.GenerateDefaultName(dataSource, CancellationToken.None);
            // Select is lazy, so the names are read when the generator enumerates them, not at
            // this line.
            IEnumerable<string> allDataSourceNames = model.DataSources.Select(d => d.Name);
            string name = nameGenerator.GenerateUniqueName(resource, dataSourceName, allDataSourceNames);
            resource.Name.SetDefaultCultureValue(name);
        }
    }
}
