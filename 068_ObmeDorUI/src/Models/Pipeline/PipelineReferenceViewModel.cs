/*
 * Holds the id and name of a pipeline and can be built from either a pipeline reference or its
 * state; both constructors unwrap the id to its raw Guid.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Models.Pipeline {
    [NoAutomaticRegistration]
    [UsedInTypeScript]
    public class PipelineReferenceViewModel {
        public PipelineReferenceViewModel(IPipelineReference pipelineReference) {
            Id = pipelineReference.Id.Value;
            Name = pipelineReference.Name;
        }

        public PipelineReferenceViewModel(IPipelineReferenceState pipelineReferenceState) {
            Id = pipelineReferenceState.Id.Value;
            Name = pipelineReferenceState.Name;
        }

        /// <summary>
        /// The parameterless constructor lets JSON deserialization create the object and then fill
        /// it through the setters.
        /// </summary>
        [ForJsonSerializationOnly]
        public PipelineReferenceViewModel() {
        }
        public Guid Id {
          get;
          set;
        }

        public string Name {
          get;
          set;
        }
    }
}
