/*
 * A reporting relationship after it has been resolved: its name and description, the primary-key
 * pipeline, its mappings, and the attribute and default flags.
 */
using GarmeFen.Core.Localization;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IResolvedReportingRelationship
	{
		ILocalizableString Name { get; }

		ILocalizableString Description { get; }

		IPipeline PrimaryKey { get; }

		IReadOnlyList<ResolvedReportingRelationshipMapping> Mappings { get; }

		bool IsAttributeRelationship { get; }

		bool IsDefaultRelationship { get; }
	}
}
