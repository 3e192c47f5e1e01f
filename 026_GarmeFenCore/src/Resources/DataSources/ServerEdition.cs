namespace GarmeFen.Core.Resources.DataSources;

/// <summary>
/// Represents the edition of an Analysis Services server.
/// </summary>
public enum ServerEdition
{
	/// <summary>SQL Server Standard Edition (32-bit).</summary>
	Standard,
	/// <summary>SQL Server Standard Edition (64-bit).</summary>
	Standard64,
	/// <summary>SQL Server Enterprise Edition (32-bit).</summary>
	Enterprise,
	/// <summary>SQL Server Enterprise Edition (64-bit).</summary>
	Enterprise64,
	/// <summary>SQL Server Developer Edition (32-bit).</summary>
	Developer,
	/// <summary>SQL Server Developer Edition (64-bit).</summary>
	Developer64,
	/// <summary>SQL Server Evaluation Edition (32-bit).</summary>
	Evaluation,
	/// <summary>SQL Server Evaluation Edition (64-bit).</summary>
	Evaluation64,
	/// <summary>Local cube (32-bit).</summary>
	LocalCube,
	/// <summary>Local cube (64-bit).</summary>
	LocalCube64,
	/// <summary>SQL Server Business Intelligence Edition (32-bit).</summary>
	BusinessIntelligence,
	/// <summary>SQL Server Business Intelligence Edition (64-bit).</summary>
	BusinessIntelligence64,
	/// <summary>SQL Server Enterprise Core Edition (32-bit).</summary>
	EnterpriseCore,
	/// <summary>SQL Server Enterprise Core Edition (64-bit).</summary>
	EnterpriseCore64,
	/// <summary>An edition the server reports that none of the above names (030's AmoServerDataManager); appended.</summary>
	Unknown,
	/// <summary>Editions the server reports by these names (065's enterprise edition judge); appended.</summary>
	AnalysisServicesEnterprise, AzureAnalysisServicesEnterprise, AzureAnalysisServicesBackup, AzureAnalysisServicesBackupV2,
	PowerBiPremium, PowerBiPremiumPerUser, Fabric, SqlServer2022Enterprise, SqlServer2025Enterprise
}
