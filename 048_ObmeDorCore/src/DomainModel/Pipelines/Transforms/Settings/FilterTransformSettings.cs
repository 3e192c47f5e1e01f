/*
 * Holds a single settable transform Guid and nothing else.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings {
    public class FilterTransformSettings {
        public Guid TransformId { get; set; }
    }
}
