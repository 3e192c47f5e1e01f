/*
 * One choice for an expression template field, as held in ExpressionTemplateField.FieldItems. It
 * stores a Value string plus a localizable name and description. The parameterless constructor
 * leaves all three null.
 */
using GarmeFen.Core.Localization;

namespace Pelvazo.Query.QueryParts
{
    using System;
    using Pelvazo.Serialization;

    [Serializable]
    [PreviousTypeName("Pelvazo.Olap.Query.Item, GarmeFen.Resources")]
    [PreviousTypeName("Pelvazo.Query.QueryParts.ExpressionTemplates.Item, Pelvazo.Query")]
    public class Item
    {
        public LocalizableString Name { get; set; }

        public LocalizableString Description { get; set; }

        public string Value { get; set; }

        public Item()
        {
        }

        public Item(string value, LocalizableString name, LocalizableString description)
        {
            Value = value;
            Name = name;
            Description = description;
        }
    }
}
