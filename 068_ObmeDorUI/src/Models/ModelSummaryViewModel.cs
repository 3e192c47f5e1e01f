/*
 * Summarizes a model resource for the TypeScript client, copying the resource Id, default-culture
 * name, data Id and database name.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public class ModelSummaryViewModel
    {
        public ModelSummaryViewModel( ModelResource resource )
        {
            ResourceId = resource.Id;
            Name = resource.Name.DefaultCultureValue;
            Id = resource.Data.Id;
            DatabaseName = resource.Data.DatabaseName;
        }

        /// <summary>
        /// ResourceId and Name are fixed after construction; Id and DatabaseName remain settable.
        /// </summary>
        public Guid ResourceId { get; }
        public string Name { get; }
        public Guid Id { get; set; }
        public string DatabaseName { get; set; }
    }
}
