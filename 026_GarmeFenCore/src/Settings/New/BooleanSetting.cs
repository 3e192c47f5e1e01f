/*
 * Boolean setting that stores its value as text and sends a visitor to the visitor's Boolean
 * handler. Subclasses supply the key and the store.
 */
namespace GarmeFen.Core.Settings.New
{
    public abstract class BooleanSetting<TStore> : SettingBase<TStore, bool> , IVisitableSetting<TStore> where TStore:ISettingsStore
    {
        protected BooleanSetting(TStore store)
            : base(store)
        {
        }

        protected override string Serialize(bool value)
        {
            return value.ToString();
        }

        protected override bool Deserialize(string serializedValue)
        {
            // bool.Parse accepts only "True" or "False" in any letter case, with surrounding
            // whitespace allowed; any other stored text throws FormatException.
            return bool.Parse(serializedValue);
        }

        public T Accept<T>(ISettingVisitor<TStore, T> visitor)
        {
            return visitor.Boolean(this);
        }
    }
}
