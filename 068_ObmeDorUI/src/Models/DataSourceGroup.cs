/*
 * Pairs a group name with a sequence of data source type descriptors.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class DataSourceGroup
{
    public string Name { get; set; }
    
    public IEnumerable<DataSourceTypeDescriptor> DataSources { get; set; }
}
