namespace Pelvazo.DataSource.DynamicsAx.Api.Dto;

/// <summary>
/// A financial dimension of the Ax5 layout: its numeric code and display label.
/// </summary>
public record DynamicsAx5Dimension(long DimensionCode, string Label);

/// <summary>
/// A financial dimension of the Ax6 layout: the record id of its attribute and its name.
/// </summary>
public record DynamicsAx6Dimension(long DimensionCode, string Name);

/// <summary>
/// A financial dimension of the Ax7 layout, with the view that lists its values and the column of
/// that view holding the value.
/// </summary>
public record DynamicsAx7Dimension(long DimensionCode, string Name, string ViewName, string ValueColumnName);

/// <summary>
/// The company whose currency is the master currency; CurrencyCode is null when none is set.
/// </summary>
public record DynamicsAx5MasterCurrencyCompany(string CompanyId, string CurrencyCode);
