using System;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// When the grace period for custom query timeouts in the cloud started (QueryTimeoutProvider
    /// counts 30 days from it); none is stored until the first long-running query sets it.
    /// </summary>
    [SingleInstance]
    public class CustomTimeoutStartDate : JsonSetting<ISystemSettingsStore, CustomTimeoutStartDateValue>
    {
        public CustomTimeoutStartDate(ISystemSettingsStore store) : base(store) { }

        public override string Key => "CustomTimeoutStartDate";
        protected override CustomTimeoutStartDateValue DefaultValue => CustomTimeoutStartDateValue.NoStartDate;
    }

    /// <summary>
    /// The stored start of the grace period (UTC date), or none.
    /// </summary>
    public record CustomTimeoutStartDateValue(DateTime? GracePeriodStart)
    {
        public static CustomTimeoutStartDateValue NoStartDate => new((DateTime?)null);
        public static CustomTimeoutStartDateValue Now => new(DateTime.UtcNow.Date);
    }
}
