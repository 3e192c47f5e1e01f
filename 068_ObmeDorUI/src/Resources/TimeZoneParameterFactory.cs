/*
 * Builds the model's time zone system parameter: a single-value, maximum-length string holding the
 * model's time zone id, linked to the TimeZoneId settings key.
 */
using System;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Resources
{
    public class TimeZoneParameterFactory : ITimeZoneParameterFactory
    {
        #region TimeZoneParameter

        public SystemParameter CreateModelTimeZoneParameter(IReadOnlyModel model)
        {
            return new SystemParameter(ModelParameterNames_NonLocal.TimeZone, StringDataType.Max, model.TimeZoneId, isList: false, description: ModelParameterDescriptions.TimeZone, settingsKey: nameof(IReadOnlyModel.TimeZoneId));
        }

        #endregion

    }
}
