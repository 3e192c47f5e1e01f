using System.Xml;

namespace Pelvazo.Serialization
{
    /// <summary>
    /// A SerializableUnknownType whose value may name a type this installation doesn't have: such
    /// a value reads as absent (null) instead of failing the whole read.
    /// </summary>
    public class SerializableUnknownTypeOptional<T> : SerializableUnknownType<T>
    {
        public SerializableUnknownTypeOptional()
        {
        }

        public SerializableUnknownTypeOptional(T value) : base(value)
        {
        }

        public override void ReadXml(XmlReader reader)
        {
            var typeName = reader.GetAttribute("TypeName");
            if (!string.IsNullOrEmpty(typeName) && TypeNameCompatibility.GetType(typeName) == null)
            {
                reader.Skip();
                return;
            }
            base.ReadXml(reader);
        }
    }
}
