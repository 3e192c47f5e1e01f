using System;
using System.ComponentModel.DataAnnotations;

namespace Pelvazo.Text
{
    /// <summary>
    /// A custom data type given by a fixed, culture-invariant name (e.g. "Pelvazo.ResourceSpecifier"),
    /// which marks what a class or member holds for the code that reads data types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Method)]
    public class InvariantDataTypeAttribute : DataTypeAttribute
    {
        public InvariantDataTypeAttribute(string customDataType) : base(customDataType)
        {
        }
    }
}
