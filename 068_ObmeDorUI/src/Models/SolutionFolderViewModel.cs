/*
 * Presents a SolutionFolderResource to the UI, reading and writing its time zone through the
 * resource's Data state and exposing the resource's Id.
 */
namespace ObmeDor.UI.Models
{
    using System;

    using Pelvazo.Attributes;
    using GarmeFen.Core;
    using ObmeDor.UI.Resources;

    [UsedInTypeScript]
    public class SolutionFolderViewModel : ResourceViewModel<SolutionFolderResource>
    {
        /// <summary>Initializes a new instance of the <see cref="SolutionFolderViewModel" /> class.</summary>
        public SolutionFolderViewModel(SolutionFolderResource resource)
            : base(resource)
        {
        }

        private ISolutionFolderState State => this.Resource.Data;

        public string TimeZoneId
        {
            get
            {
                return (string)this.State.TimeZoneId;
            }

            set
            {
                // The setter wraps the raw string in a BclTimeZoneId, while the getter relies on
                // that type's explicit conversion back to string.
                this.State.TimeZoneId = new BclTimeZoneId(value);
            }
        }

        public Guid ResourceId => this.Resource.Id;
    }
}
