/*
 * Collects the sum members that the calculations generator produces for a pipeline from the
 * warehouse and returns one per Key. Each call opens its own command executor and disposes it
 * before returning.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.UI.Processing
{
	public class PipelineSumMemberRetriever : IPipelineSumMemberRetriever
	{
		public PipelineSumMemberRetriever( IWarehouseConnectionProvider warehouseConnectionProvider, IPipelinePelvazoCalculationsGenerator pelvazoCalculationsGenerator )
		{
			_warehouseConnectionProvider = warehouseConnectionProvider;
			_pelvazoCalculationsGenerator = pelvazoCalculationsGenerator;
		}

		public IReadOnlyList<ISumMember> RetrieveUniqueSumMembers( IPipeline pipeline, CancellationToken cancellationToken )
		{
			IReadOnlyList<ISumMember> sumMembers = RetrieveSumMembers( pipeline, cancellationToken );

			// Keying by Key leaves one member per key in the values. ToDictionarySafe decides
			// which of several members sharing a key survives.
			var sumMembersByKey = sumMembers
				.ToDictionarySafe( m => m.Key );

			var distinctSumMembers = sumMembersByKey.Values.ToList();

			return distinctSumMembers;
		}

		private IReadOnlyList<ISumMember> RetrieveSumMembers( IPipeline pipeline, CancellationToken cancellationToken )
		{
			using ( IWarehouseCommandExecutor warehouseCommandExecutor = _warehouseConnectionProvider.CreateCommandExecutor() )
			{
				// ToList runs the generator to the end inside the using block. If the sequence is
				// lazy, returning it unread would let it be enumerated after the executor is
				// disposed.
				return _pelvazoCalculationsGenerator.GeneratePelvazoCalculations( warehouseCommandExecutor, pipeline, cancellationToken ).ToList();
			}
		}

		private readonly IWarehouseConnectionProvider _warehouseConnectionProvider;
		private readonly IPipelinePelvazoCalculationsGenerator _pelvazoCalculationsGenerator;
	}
}
