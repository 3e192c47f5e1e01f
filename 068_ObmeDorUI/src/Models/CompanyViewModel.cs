/*
 * Immutable record holding a data source, caption and value for TypeScript.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public record CompanyViewModel(string DataSource,string Caption,string Value);
