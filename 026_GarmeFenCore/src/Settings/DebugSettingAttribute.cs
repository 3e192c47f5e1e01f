using System;

namespace GarmeFen.Core.Settings
{
    //Add this attribute to properties of a setting group so that the setting group editor will know that it should not be 
    //visible by default in the Pelvazo Designer
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DebugSettingAttribute : Attribute
    {
    }
}
