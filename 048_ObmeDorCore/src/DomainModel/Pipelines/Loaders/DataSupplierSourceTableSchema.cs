using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// The source schema of one data supplier's table (the supplier's data source and table id, and the
/// columns the source reports for it).
/// </summary>
public record DataSupplierSourceTableSchema(IVirtualDataSupplier DataSupplier, ISourceSchema SourceTableSchema);
