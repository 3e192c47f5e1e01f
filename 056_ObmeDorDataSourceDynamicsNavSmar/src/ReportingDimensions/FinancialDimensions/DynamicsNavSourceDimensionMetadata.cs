/*
 * Positional record holding one string array, LinkedTables, as dimension metadata.
 */
using System.IO.Compression;
using Pelvazo.Exceptions;
using Pelvazo.Text;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

public record DynamicsNavSourceDimensionMetadata(
	string[] LinkedTables);
