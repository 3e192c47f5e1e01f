/*
 * Declares eleven asynchronous capability calls for Dynamics AX data sources, one method per
 * interface. Each method is tagged with a capability procedure name built by joining its interface
 * name and method name. Every call takes a DataSourceSettingCollection and a CancellationToken,
 * and the table-scoped calls also take a Dto.TableId first. No state is shared between the
 * interfaces, and the code imposes no call order.
 */
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using CustomCapability = Pelvazo.DataSource.Api.CustomCapability;

namespace Pelvazo.DataSource.DynamicsAx.Api.Capabilities
{
  /// <summary>
  /// Dimension lookups come in three separate interfaces for versions 5, 6 and 7, each returning
  /// its own DTO element type.
  /// </summary>
  public interface IDynamicsAx5DimensionsProxy
  {
    /// <summary>
    /// Renaming the interface or method leaves this attribute string unchanged, so the two can
    /// drift apart.
    /// </summary>
    [CustomCapability.CapabilityProcedureAttribute("IDynamicsAx5DimensionsProxyGetDimensions")]
    Task<System.Collections.Generic.IEnumerable<Dto.DynamicsAx5Dimension>> GetDimensions(DataSourceSettingCollection settings, System.Threading.CancellationToken cancellationToken);
  }

  /// <summary>
  /// Returns one DTO rather than a sequence, unlike the dimension, calendar and hierarchy calls.
  /// </summary>
  public interface IDynamicsAx5MasterCurrencyCompanyProxy
  {
    [CustomCapability.CapabilityProcedureAttribute("IDynamicsAx5MasterCurrencyCompanyProxyGetMasterCurrencyCompany")]
    Task<Dto.DynamicsAx5MasterCurrencyCompany> GetMasterCurrencyCompany(DataSourceSettingCollection settings, System.Threading.CancellationToken cancellationToken);
  }

  public interface IDynamicsAx6DimensionsProxy
  {
    [CustomCapability.CapabilityProcedureAttribute("IDynamicsAx6DimensionsProxyGetDimensions")]
    Task<System.Collections.Generic.IEnumerable<Dto.DynamicsAx6Dimension>> GetDimensions(DataSourceSettingCollection settings, System.Threading.CancellationToken cancellationToken);
  }

  public interface IDynamicsAx6VersionProxy
  {
    /// <summary>
    /// The enum result includes an Unknown member alongside RTM, R2 and R3, so callers should
    /// handle it.
    /// </summary>
    [CustomCapability.CapabilityProcedureAttribute("IDynamicsAx6VersionProxyGetVersion")]
    Task<Dto.DynamicsAx6Version> GetVersion(DataSourceSettingCollection settings, System.Threading.CancellationToken cancellationToken);
  }

  public interface IDynamicsAx7DimensionsProxy
  {
    [CustomCapability.CapabilityProcedureAttribute("IDynamicsAx7DimensionsProxyGetDimensions")]
    Task<System.Collections.Generic.IEnumerable<Dto.DynamicsAx7Dimension>> GetDimensions(DataSourceSettingCollection settings, System.Threading.CancellationToken cancellationToken);
  }

  public interface IDynamicsAxCalendarsProxy
  {
    [CustomCapability.CapabilityProcedureAttribute("IDynamicsAxCalendarsProxyGetCalendars")]
    Task<System.Collections.Generic.IEnumerable<Dto.DynamicsAxCalendar>> GetCalendars(DataSourceSettingCollection settings, System.Threading.CancellationToken cancellationToken);
  }

  public interface IDynamicsAxCurrencyInformationProxy
  {
    [CustomCapability.CapabilityProcedureAttribute("IDynamicsAxCurrencyInformationProxyGetCurrencyInformation")]
    Task<Dto.CurrencyInformation> GetCurrencyInformation(DataSourceSettingCollection settings, System.Threading.CancellationToken cancellationToken);
  }

  public interface IDynamicsAxOrgHierarchiesProxy
  {
    [CustomCapability.CapabilityProcedureAttribute("IDynamicsAxOrgHierarchiesProxyGetOrgHierarchies")]
    Task<System.Collections.Generic.IEnumerable<Dto.DynamicsAxOrgHierarchy>> GetOrgHierarchies(DataSourceSettingCollection settings, System.Threading.CancellationToken cancellationToken);
  }

  public interface IDynamicsAxTableCollectionsProxy
  {
    /// <summary>
    /// The table id comes before the settings and token; the parameter name marks it as a virtual
    /// table id.
    /// </summary>
    [CustomCapability.CapabilityProcedureAttribute("IDynamicsAxTableCollectionsProxyGetTableCollection")]
    Task< Dto.TableCollection> GetTableCollection(Dto.TableId virtualTableId, DataSourceSettingCollection settings, System.Threading.CancellationToken cancellationToken);
  }

  public interface IDynamicsAxVirtualCompanyLookupsProxy
  {
    /// <summary>
    /// Like GetTableCollection, this call is scoped by a Dto.TableId as well as by the settings.
    /// </summary>
    [CustomCapability.CapabilityProcedureAttribute("IDynamicsAxVirtualCompanyLookupsProxyGetVirtualCompanyLookups")]
    Task<System.Collections.Generic.IEnumerable<Dto.VirtualCompanyLookup>> GetVirtualCompanyLookups(Dto.TableId tableId, DataSourceSettingCollection settings, System.Threading.CancellationToken cancellationToken);
  }

  public interface ISourceConnectionInfoDetectorProxy
  {
    /// <summary>
    /// This procedure name follows the same interface-plus-method pattern even though the interface
    /// lacks the DynamicsAx prefix.
    /// </summary>
    [CustomCapability.CapabilityProcedureAttribute("ISourceConnectionInfoDetectorProxyDetectSourceConnectionInfo")]
    Task<Dto.DatabaseConnectionInfo> DetectSourceConnectionInfo(DataSourceSettingCollection settings, System.Threading.CancellationToken cancellationToken);
  }
}
