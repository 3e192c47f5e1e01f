/*
 * Exposes one warehouse table id per pipeline, generated from the pipeline list given at
 * construction.
 */
using System.Collections.Generic;
using System.Linq;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SqlGraph;


namespace ObmeDor.Core.Relational.Query;


public class TokensProvider : ITokensProvider
{
	private IReadOnlyList<IPipeline> _pipelines;
	private ITableIdGenerator _pipelineTableIdGenerator;

	public TokensProvider(IReadOnlyList<IPipeline> pipelines, ITableIdGenerator pipelineTableIdGenerator)
	{
		_pipelines = pipelines;
		_pipelineTableIdGenerator = pipelineTableIdGenerator;
	}

	public IEnumerable<ITableId> Tokens
	{
		// Select is deferred, so every enumeration calls the generator again for each pipeline, in
		// list order.
		get { return _pipelines.Select(_pipelineTableIdGenerator.CreateWarehouseTableId); }
	}
}
