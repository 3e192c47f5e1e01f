/*
 * Decides whether an optional disabled-on condition is satisfied. The decision uses the current
 * settings, the stored file and whether a gateway is present.
 */
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;

namespace ObmeDor.Core.Source;

public interface IDataSourceConditionSatisfiedJudge
{
    bool Satisfies(Maybe<IDisabledOnCondition> disabledCondition, IDataSourceSettingCollection settings, IStoredFileStreamProvider storedFile, bool hasGateway);
}
