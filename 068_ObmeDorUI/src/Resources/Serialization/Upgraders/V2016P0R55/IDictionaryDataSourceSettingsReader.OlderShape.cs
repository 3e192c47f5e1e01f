/*
 * Declares the data source type name and the keys to rewrite, and inherits its remaining members
 * from IJsonObjectQualifiedClassNameUpgradeBase.
 */
using System.Collections.Generic;
using Pelvazo.Collections;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55
{
    public interface IDictionaryDataSourceSettingsReader : IJsonObjectQualifiedClassNameUpgradeBase
    {
        string DataSourceTypeName { get; }

        IEnumerable<string> SettingsToUpgrade { get; } 
    }
}
