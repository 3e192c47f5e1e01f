/*
 * A SQL statement string paired with the pipeline references held as its tokens.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Relational.Query
{
	public interface ITokenizedSqlStatement
	{
		string Statement { get; }
		IReadOnlyList<IPipelineReference> Tokens { get; }
	}
}
