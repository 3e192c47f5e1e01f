namespace GarmeFen.Core.Cultures
{
    /// <summary>
    /// The fixed cultures of one culture set (a queued publication's or a model process run's): a
    /// <see cref="CultureProvider"/> built from the set.
    /// </summary>
    public class SpecificCultureProvider : CultureProvider
    {
        public SpecificCultureProvider(CultureSet cultureSet)
            : base(cultureSet.Content, cultureSet.Formatting, cultureSet.Cube)
        {
        }
    }
}
