/*
 * A pipeline name made of a localizable display text, a database name and a
 * ShouldUseDisplayForDatabase flag. Each CloneAndSet overload takes one of these three values, and
 * each overload returns an IPipelineName.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelineName
	{
		GarmeFen.Core.Localization.LocalizableString Display { get; }

		DatabaseName Database { get; }

		bool ShouldUseDisplayForDatabase { get; }

		DatabaseName SerializableDatabaseName { get; }

		IPipelineName CloneAndSet(GarmeFen.Core.Localization.LocalizableString displayName);

		IPipelineName CloneAndSet(DatabaseName databaseName);

		IPipelineName CloneAndSet(bool shouldUseDisplayForDatabase);

		IPipelineName CloneAndUpdate(DatabaseObjectNameUpdateOptions options);
	}
}
