/*
 * Base for integer settings that serializes with ToPlainString and parses with the invariant
 * culture. Writes are validated against the virtual Minimum and Maximum bounds, which subclasses
 * override.
 */
using System.Globalization;
using Pelvazo.Text;

namespace GarmeFen.Core.Settings.New
{
    public abstract class IntegerSetting<TStore> : SettingBase<TStore, int>
        where TStore : ISettingsStore
    {
        protected IntegerSetting(TStore store) : base(store) { }

        protected override void Validate(int value)
        {
            // The full range check runs only when a subclass lowers Maximum; with Maximum at
            // int.MaxValue the method falls through to the lower-bound test alone. For example,
            // with Minimum at int.MinValue and Maximum at 60, writing 61 throws the "between"
            // message.
            if (Maximum < int.MaxValue)
            {
                if (value < Minimum || value > Maximum)
                {
                    throw new SettingValidationException("{0} must be between {1} and {2}",
                        CoreSettingsText.Error_ParameterShouldBeWithinRange,
                        this,
                        Minimum, Maximum);
                }
            }
            // The message states the exclusive bound Minimum - 1, so a Minimum of 1 reads "must be
            // greater than 0".
            if (value < Minimum)
            {
                throw new SettingValidationException("{0} must be greater than {1}",
                                                     CoreSettingsText.Error_ParameterShouldBeGreaterThan,
                                                     this, 
                                                     Minimum - 1);
            }
        }

        protected override string Serialize(int value) => value.ToPlainString();
        protected override int Deserialize(string serializedValue) => int.Parse(serializedValue, CultureInfo.InvariantCulture);

        /// <summary>
        /// Lets a visitor handle integer settings through its Integer case.
        /// </summary>
        public T Accept<T>(ISettingVisitor<TStore, T> visitor) => visitor.Integer(this);

        public virtual int Minimum => int.MinValue;
        public virtual int Maximum => int.MaxValue;
    }
}
