/*
 * Builds a settings view model dictionary from a raw settings dictionary and data source metadata.
 */
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models
{
    public interface IMetadataBasedDataSourceSettingsViewModelBuilder
    {
        IDictionary<string, object> BuildViewModel(
            IDictionary<string, object> settings, IDataSourceMetadataModel metadata);
    }
}
