/*
 * Builds a summary of the last published model, or no summary at all when the provider returns no
 * published model resource.
 */
namespace ObmeDor.UI.Models;

using System.Diagnostics.CodeAnalysis;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;

[SuppressMessage("ReSharper", "UnusedType.Global", Justification = "Injected by Unity")]
public class ModelLastPublishedSummaryViewModelFactory
{
    private readonly IPublishedModelResourceProvider publishedModelResourceProvider;

    public ModelLastPublishedSummaryViewModelFactory(IPublishedModelResourceProvider publishedModelResourceProvider)
    {
        this.publishedModelResourceProvider = publishedModelResourceProvider;
    }

    /// <summary>
    /// Callers must handle null, which comes back whenever the provider finds no published model.
    /// Otherwise the found resource is wrapped in a new view model.
    /// </summary>
    public ModelLastPublishedSummaryViewModel? CreateModelLastPublishedSummaryViewModel()
    {
        PublishedModelResource? publishedModelResource = publishedModelResourceProvider.GetPublishedModelResource();
        if (publishedModelResource == null)
        {
            return null;
        }

        return new ModelLastPublishedSummaryViewModel(publishedModelResource);
    }
}
