/*
 * Declares a class-only marker attribute with no data, and a base for uint settings stored as
 * invariant-culture decimal text. Validate checks a value against the Minimum and Maximum bounds,
 * which subclasses can override and which default to the whole uint range. Accept routes the
 * setting to the visitor's UnsignedInteger case.
 */
using System.Globalization;

namespace GarmeFen.Core.Settings.New
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class GetUncachedAttribute : System.Attribute
    {
        public GetUncachedAttribute() { }
    }

    public abstract class UnsignedIntegerSetting<TStore> :
        SettingBase<TStore, uint>, IVisitableSetting<TStore>
        where TStore : ISettingsStore
    {
        protected UnsignedIntegerSetting(TStore store) : base(store) {}

        protected override void Validate(uint value)
        {
            // The between-bounds message is used only when a Maximum below uint.MaxValue is set,
            // so a low value fails here before the next check.
            if (Maximum < uint.MaxValue)
            {
                if (value < Minimum || value > Maximum)
                {
                    throw new SettingValidationException("{0} must be between {1} and {2}",
                        CoreSettingsText.Error_ParameterShouldBeWithinRange,
                        this,
                        Minimum,
                        Maximum
                    );
                }
            }

            // With Minimum 5 and value 3, this reports "greater than 4". When Minimum is 0 no uint
            // is lower, so Minimum - 1u never underflows.
            if (value < Minimum)
            {
                throw new SettingValidationException("{0} must be greater than {1}",
                    CoreSettingsText.Error_ParameterShouldBeGreaterThan,
                    this,
                    Minimum - 1u
                );
            }
        }

        protected override string Serialize(uint value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        protected override uint Deserialize(string serializedValue)
        {
            // uint.Parse throws on null, blank, negative or over-range text.
            return uint.Parse(serializedValue, CultureInfo.InvariantCulture);
        }

        public T Accept<T>(ISettingVisitor<TStore, T> visitor)
        {
            return visitor.UnsignedInteger(this);
        }

        public virtual uint Minimum
        {
            get { return 0u; }
        }

        public virtual uint Maximum
        {
            get { return uint.MaxValue; }
        }
    }
}
