/*
 * Converts full-load reasons to and from a JSON string through the SFullLoadReason shape, which
 * stores the code as its enum name and the arguments as an array. Null maps to null in both
 * directions. When reading, stored text that cannot be parsed is logged and becomes a
 * CorruptTimestampsRecorded reason, unless AlwaysThrow marks the exception for rethrowing.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Exceptions;
using Pelvazo.JsonSerialization;
using Pelvazo.Primitives;

namespace ObmeDor.Core.IncrementalLoad
{
    public class SFullLoadReason
    {
        public string ReasonCode { get; set; }
        public string[] ReasonTextArgs { get; set; }
    }

    [SingleInstance(As = new[] { typeof(IFullLoadReasonConverter)})]
    public class FullLoadReasonConverter : IFullLoadReasonConverter
    {
        private readonly ILogger _logger;

        public FullLoadReasonConverter(ILogger logger)
        {
            _logger = logger;
        }

        public string ToPersistedValue(IFullLoadReason domainModel)
        {
            if (domainModel is null)
                return null;
            
            return new SFullLoadReason
            {
                ReasonCode = domainModel.ReasonCode.ToString(),
                ReasonTextArgs = domainModel.ReasonTextArgs.Any() ? domainModel.ReasonTextArgs.ToArray() : null
            }.PelvazoToCleanJson();
        }

        public IFullLoadReason ToDomainValue(string serializationModel)
        {
            if (serializationModel is null)
                return null;

            try
            {
                var sModel = serializationModel.PelvazoFromCleanJson<SFullLoadReason>();
                return new FullLoadReason(
                    (FullLoadReasonCode)Enum.Parse(typeof(FullLoadReasonCode), sModel.ReasonCode),
                    sModel.ReasonTextArgs ?? Array.Empty<string>());
            }
            catch (Exception ex)
            {
                // The raw stored string is attached to the log entry so the value that failed can
                // be seen.
                _logger.ForContext("SerializedValue", serializationModel)
                    .Warning(ex, "Failed to deserialize stored full load reason");
                if (ex.AlwaysThrow())
                    throw;
                return new FullLoadReason(FullLoadReasonCode.CorruptTimestampsRecorded);
            }
        }
    }
}
