using System.Globalization;

namespace ObmeDor.UI.ActivityLogging
{
    /// <summary>
    /// One named detail of a logged activity; a text or number becomes a <see cref="SimpleActivityDetailValue"/>.
    /// </summary>
    public class ActivityDetail : IActivityDetail
    {
        public ActivityDetail(string key, IActivityDetailValue value)
        {
            Key = key;
            Value = value;
        }

        public ActivityDetail(string key, string value)
            : this(key, new SimpleActivityDetailValue(value))
        {
        }

        public ActivityDetail(string key, long value)
            : this(key, value.ToString(CultureInfo.InvariantCulture))
        {
        }

        public string Key { get; }

        public IActivityDetailValue Value { get; }
    }
}
