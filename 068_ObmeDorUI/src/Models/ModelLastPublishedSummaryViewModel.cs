/*
 * Shows who created a published model, by full name, and when its properties record it as created.
 */
namespace ObmeDor.UI.Models;

using System;
using Pelvazo.Attributes;
using ObmeDor.UI.Resources;

[UsedInTypeScript]
public class ModelLastPublishedSummaryViewModel
{
    private readonly IPublishedModelResource publishedModel;

    public ModelLastPublishedSummaryViewModel(IPublishedModelResource publishedModel)
    {
        this.publishedModel = publishedModel;
    }

    public string User => publishedModel.CreatedBy.FullName;

    public DateTime Timestamp => publishedModel.Properties.Created;
}
