/*
 * Holds one key and value pair of strings as an immutable positional record, compared by value.
 */
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core;
using ObmeDor.ModelUpdating;
using ObmeDor.UICore;

namespace ObmeDor.UI.Models.Step.Rest;

/// <summary>
/// Neither string is checked here, so null or empty keys and values pass through unchanged.
/// </summary>
[UsedInTypeScript]
public record HeaderViewModel(string Key, string Value);
