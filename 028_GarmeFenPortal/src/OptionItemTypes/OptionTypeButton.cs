using System;

namespace GarmeFen.Portal.OptionItemTypes
{
    /// <summary>
    /// Marks a property holding an option type with how the type's name is written for the
    /// client (ExportTypeDefinition.Name: the short name).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OptionTypeButton : Attribute
    {
        public enum TypeNameType
        {
            FullName,
            ShortName
        }

        public OptionTypeButton(TypeNameType nameType)
        {
            NameType = nameType;
        }

        public TypeNameType NameType { get; }
    }
}
