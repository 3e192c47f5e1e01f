using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core;
using Pelvazo.Localization.Forms;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.Components.DatabaseObjectName;
using ObmeDor.UI.Components.Forms;
using ObmeDor.UI.Components.StructuredQuery;
using ObmeDor.UI.Components.WorkflowEditor.Steps;
using ObmeDor.UI.Components.WorkflowEditor.Steps.Data;
using ObmeDor.UI.Model.Workflow;
using ObmeDor.UICore;

namespace ObmeDor.UI.Models.Step.Rest;

/// <summary>
/// Immutable header name/value pair; record equality compares Key and Value, so two headers with
/// identical name and value are equal and may collapse in sets.
/// </summary>
[UsedInTypeScript]
public record HeaderViewModel(string Key, string Value);
