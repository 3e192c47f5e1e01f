/*
 * Keeps a plain string setting whose stored text is used unchanged as its value in both
 * directions, with an empty string as the default. IsList is false unless a subclass overrides it,
 * and Accept routes the setting to the visitor's UnsignedInteger-free String case.
 */
namespace GarmeFen.Core.Settings.New
{
    public abstract class StringSetting<TStore> :
        SettingBase<TStore, string>, IVisitableSetting<TStore>
        where TStore : ISettingsStore
    {
        protected StringSetting(TStore store) : base(store) {}

        protected override string DefaultValue
        {
            get { return string.Empty; }
        }

        protected override string Serialize(string value)
        {
            return value;
        }

        protected override string Deserialize(string serializedValue)
        {
            return serializedValue;
        }

        /// <summary>Whether the text holds a comma-separated list (the settings page stores it item by item).</summary>
        public virtual bool IsList => false;

        public T Accept<T>(ISettingVisitor<TStore, T> visitor)
        {
            return visitor.String(this);
        }
    }
}
