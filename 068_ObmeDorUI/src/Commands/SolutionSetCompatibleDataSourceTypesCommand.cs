/*
 * Replaces the list of compatible data source packages on one data source of the solution
 * resource. Execute finds that data source by id with First, which throws
 * InvalidOperationException when none matches. It stores a new list built from the input. Revert
 * does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands 
{
    public class SolutionSetCompatibleDataSourceTypesCommand : ICommand
    {
        private readonly SolutionResource solutionResource;

        public SolutionSetCompatibleDataSourceTypesCommand(SolutionResource solutionResource)
        {
            this.solutionResource = solutionResource;
        }

        public Guid DataSourceId { get; set; }
        public IEnumerable<string> CompatibleDataSourcePackages { get; set; }

        public void Execute()
        {
            solutionResource.DataSources.First(ds => ds.Id == DataSourceId).CompatibleDataSourcePackages = CompatibleDataSourcePackages.ToList();
        }

        public void Revert()
        {
        }
    }
}
