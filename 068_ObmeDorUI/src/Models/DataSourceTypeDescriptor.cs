/*
 * Describes one data source package built for one processor architecture, with display name, icon,
 * category, description and flags for licensing and implementation state.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class DataSourceTypeDescriptor
{
    public string DataSourcePackageId { get; set; }
        
    public DataSource.SupportedProcessorArchitecture ProcessorArchitecture { get; set; }
        
    public string Name { get; set; }
    public string Description { get; set; }
    public string IconUrl { get; set; }
    public bool Unlicensed { get; set; }
    public bool NotImplemented { get; set; }
    public string Category { get; set; }
}
