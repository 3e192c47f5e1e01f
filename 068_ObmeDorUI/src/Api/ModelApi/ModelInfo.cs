/*
 * Describes a model resource by its id and its name and path in the default culture, with each
 * member described for API consumers.
 */
using System;
using System.ComponentModel;

namespace ObmeDor.UI.Api.ModelApi;

[Description("Information about a model resource.")] 
public record ModelInfo
(
    [Description("Id of the model resource.")] Guid Id,
    [Description("Name of the model resource, in the default culture.")] string Name,
    [Description("Path to the model resource, in the default culture.")] string Path
);
