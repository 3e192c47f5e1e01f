/*
 * Nine serialized setting kinds. Unlike the setting visitor, there are no separate optioned kinds,
 * and the integer kind is named Int.
 */
using System;
using Pelvazo.Attributes;
using System.Xml.Serialization;

namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
    public enum MSettingType
    {
        String,
        Password,
        Character,
        Bool,
        File,
        Int,
        DateTime,
        Enum,
        StringList,
    }
}
