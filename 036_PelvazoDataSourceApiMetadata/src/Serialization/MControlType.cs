/*
 * Serialized control types: the two string-setting styles plus RadioButton and ComboBox, all in
 * one enum.
 */
using System.Xml.Serialization;

namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
    public enum MControlType
    {
        SingleLine,
        MultiLine,
        RadioButton,
        ComboBox,
    }
}
