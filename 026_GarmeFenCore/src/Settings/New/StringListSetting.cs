/*
 * Keeps a list of strings as one text value, joined by a separator character. The separator is a
 * comma unless a subclass overrides Separator, and the text is split on it again when read. Stored
 * text that IsNotEmptyOrWhiteSpace rejects reads as a new empty list, and Accept routes the
 * setting to the visitor's StringList case.
 */
using System.Collections.Generic;
using Pelvazo.Text;


namespace GarmeFen.Core.Settings.New
{
    public abstract class StringListSetting<TStore> :
        SettingBase<TStore, IReadOnlyCollection<string>>, IVisitableSetting<TStore>
        where TStore : ISettingsStore
    {
        protected StringListSetting(TStore store) : base(store) {}

        protected override IReadOnlyCollection<string> DefaultValue
        {
            get { return new List<string>(); }
        }

        protected override string Serialize(IReadOnlyCollection<string> value)
        {
            return value.Join(Separator.ToString());
        }

        protected override IReadOnlyCollection<string> Deserialize(string serializedValue)
        {
            if (!serializedValue.IsNotEmptyOrWhiteSpace()) return DefaultValue;

            // Split keeps empty items, so "a,,b" reads as three items, and an item that held the
            // separator comes back as two.
            return serializedValue.Split(Separator);
        }

        public T Accept<T>(ISettingVisitor<TStore, T> visitor)
        {
            return visitor.StringList(this);
        }

        protected virtual char Separator
        {
            get { return ','; }
        }
    }
}
