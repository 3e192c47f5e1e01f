/*
 * Registers, per dependency and as ITimeFormatter, a human-readable time formatter that is built
 * from the current formatting culture.
 */
namespace GarmeFen.Core.Localization
{
    using Autofac.AttributeExtensions;
    using GarmeFen.Core.Cultures;
    using Pelvazo.Time.Formatting.TimeFormatter;

    [InstancePerDependency(As = new[] { typeof(ITimeFormatter) })]
    public class CurrentCultureTimeFormatter : HumanReadableTimeFormatter
    {
        public CurrentCultureTimeFormatter()
            : base(CurrentCultures.Formatting)
        {

        }
    }
}
