using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Pipelines;
using System;

namespace ObmeDor.UI.Models.Preview;

/// <summary>
/// Describes an object that is capable of instantiating error message providers.
/// </summary>
public interface IStepPreviewErrorMessageProviderFactory
{
    /// <summary>
    /// Creates a preview error message provider for the specified <paramref name="pipeline"/> and <paramref name="stepId"/>.
    /// </summary>
    /// <param name="pipeline">
    /// The <see cref="IPipeline"/> that is to be used in generating error messages.
    /// </param>
    /// <param name="stepId">
    /// The <see cref="Guid"/> of the step whose error messages we are finding.
    /// </param>
    /// <returns>
    /// A <see cref="IPreviewErrorMessageProvider"/>.
    /// </returns>
    IPreviewErrorMessageProvider CreateErrorMessageProvider (IPipeline pipeline, Guid stepId);
}
