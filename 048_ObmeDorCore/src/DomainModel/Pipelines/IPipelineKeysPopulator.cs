/*
 * Sets a pipeline's keys from one primary key reference, marked NotNull, plus a list of additional
 * key references.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelineKeysPopulator
	{
		void PopulateKeys(IPipeline pipeline, [NotNull] ILocalColumnReference primaryKey, IReadOnlyList<ILocalColumnReference> additionalKeys);
	}
}
