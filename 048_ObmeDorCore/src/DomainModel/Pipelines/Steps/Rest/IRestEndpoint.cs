/*
 * Describes a REST endpoint: its endpoint string, configured inputs and outputs, and the table
 * that receives its results.
 */
using System.Collections.Generic;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
	public interface IRestEndpoint
	{
		string Endpoint { get; }
		IReadOnlyList<RestConfiguredInput> Inputs { get; }
		IReadOnlyList<RestConfiguredOutput> Outputs { get; }
		ITableId ResultTable { get; }
	}
}
