namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

/// <summary>
/// An operator-defined HTTP header attached to a RestNode.
/// </summary>
/// <param name="Key">The HTTP header name.</param>
/// <param name="Value">The header value.</param>
public record CustomHeader(string Key, string Value);
