using System;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    /// <summary>
    /// A resource that depends on a referenced resource, as the referenced-resource tree shows it
    /// under its node: the dependent's id and its name.
    /// </summary>
    public class DependentInfo
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
