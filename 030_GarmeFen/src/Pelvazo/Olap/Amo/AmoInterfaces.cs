using System;
using System.Collections.Generic;
using Microsoft.AnalysisServices;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Olap.Amo
{
	public interface IAmoCubeInfo
	{
		string GetDimensionName(string id);
		string GetMeasureGroupName(string id);
		/// <summary>
		/// Each name is a dimension linked to the given measure group; lookups are by id, not by
		/// display name.
		/// </summary>
		IEnumerable<string> GetMeasureGroupDimensionNames(string id);
	}

	/// <summary>
	/// Reads metadata and annotations from the Analysis Services database behind one cube
	/// connection.
	/// </summary>
	public interface IAmoDataManager
	{
		string DatabaseCaption { get; }

		IDatabaseConnectionInfo DatabaseConnectionInfo { get; }
		
		/// <summary>
		/// If cube connection uses default credentials, returned connection
		/// info will store CurrentUser as ServerUser.
		/// </summary>
		ICubeConnectionInfo CubeConnectionInfo { get; }

		DateTime FetchCubeLastUpdated();

		ISecurityAnnotationInfo FetchSecurityAnnotationInfo();
		
		/// <summary>
		/// Same result as FetchSecurityAnnotationInfo, for callers that must not write log entries.
		/// </summary>
		ISecurityAnnotationInfo FetchSecurityAnnotationInfoNoLogging();
		
		IWholeModelAnnotationInfo FetchModelAnnotationInfo();
		
		DateTime FetchLastDatabaseUpdate();
		string FetchPublishedDatabaseVersion();

		/// <summary>
		/// Returns a dictionary of role name to a collection
		/// of string security member unique name and
		/// dimension unique name pairs. Roles that do
		/// not have dimension security produce an empty
		/// collection. Dimension unique name is not
		/// enclosed in square brackets.
		/// </summary>
		IDictionary<string, IEnumerable<string>> FetchDatabaseSecurityMembers();

		/// <summary>
		/// Key attributes that define the grain of the named measure group.
		/// </summary>
		IReadOnlyList<string> FetchMeasureGroupKeyAttributes(string measureGroupName);

		/// <summary>
		/// Keyed by measure group; each list holds names related to that group.
		/// </summary>
		IReadOnlyDictionary<string, IReadOnlyList<string>> FetchMeasureGroupRelationships();

		/// <summary>
		/// returns a readonly dictionary of dimension names and their ids. as the ids can contain white spaces, the character used to substitute these white spaces are  _x0020_.
		/// </summary>
		IReadOnlyDictionary<string, string> FetchAllDimensionIds();

		/// <summary>
		/// Will return a Guid if this model originated from Prism.
		/// </summary>
		Guid? FetchPelvazoCreatedByModelAnnotation();

		/// <summary>
		/// Call after the server model may have changed so later fetches read fresh metadata.
		/// </summary>
		void RefreshConnection();

		IPelvazoHierarchy GetAttribute(string attributeUniqueName);

		string GetDimensionKeyAttribute(string dimensionUniqueName);

		string GetMeasureGroupId(string measureGroupUniqueName);

		string GetDimensionId(string dimensionName);

		PowerBIModelInformation GetPowerBIModelInformation();

		AttributeType GetAttributeTypeForAttribute(string attributeUniqueName);

		string GetDefaultDimensionForDimensionType(string dimensionType);		
		
		string GetDefaultHierarchyForDimensionType(string dimensionType);

		string GetHierarchyLevelForTimeAttributeType(string hierarchyUniqueName, TimeAttributeType attributeType);
		
		IReadOnlyList<string> GetAttributeRelationshipsForAttribute(string attributeUniqueName);
		
		string GetSourceAttributeForLevel(IPelvazoLevel pelvazoLevel);

		bool ValidateHierarchyForDimensionType(string uniqueName, string dimensionType);

		/// <summary>
		/// Retrieves the "Parent Member" attribute from the hierarchy that belongs to the role type instance
		/// and returns the unique name. If not found null is returned.
		/// </summary>
		string GetParentMemberForHierarchy(string hierarchyUniqueName);

		/// <summary>
		/// Retrieves the "AllMemberName" attribute from the hierarchy that belongs to the role type instance
		/// and returns the unique name. If not found null is returned.
		/// </summary>
		string GetAllMemberUniqueName(string hierarchyUniqueName);

		/// <summary>
		/// Tells whether unknown members are visible or hidden for the named dimension, which
		/// changes which members a query returns.
		/// </summary>
		UnknownMemberBehavior DimensionUnknownMemberBehavior(string dimensionName);

		bool ProcessedWithUnhealthyWarehouse();
		
		IReadOnlyList<string> GetKeyAttributesForLevel(IPelvazoLevel pelvazoLevel);
		
		IReadOnlyList<string> GetKeyAttributesForAttribute(string attributeUniqueName);

		IReadOnlyDictionary<string, LinkAttributeAnnotation> GetLinkAttributeAnnotation(string dimensionName);
		
		bool IsAttributeKeyDateTyped(string attributeUniqueName);
	}

	/// <summary>
	/// Builds annotation views from role and module summaries; the time zone is optional and stays
	/// empty when absent.
	/// </summary>
	public interface IAnnotationInfoFactory
	{
		ISecurityAnnotationInfo Create(IEnumerable<IRoleSummary> roles);

		/// <summary>
		/// The cube argument resolves the ids in module definitions to dimension and measure group
		/// names.
		/// </summary>
		IWholeModelAnnotationInfo Create(IEnumerable<ModuleSummary> modules, IReadOnlyCollection<IRoleSummary> roles, IAmoCubeInfo cube, Maybe<BclTimeZoneId> timeZone);
	}

	public interface IModuleAnnotationInfo
	{
		string Name { get; }
		
		bool ShowInDimensionBrowser { get; }
		
		bool HasDimension(string dimension);
		
		bool HasMeasureGroup(string measureGroup);
		
		bool HasMeasureGroupDimension(string dimension);
	}
	
	/// <summary>
	/// Adds module-scoped access checks to the membership view of a role.
	/// </summary>
	public interface IRoleAnnotationInfo : IRoleAnnotationMembershipInfo
	{
		IReadOnlyCollection<IModuleAnnotationInfo> Modules { get; }

		bool CanAccessDimension(string dimension);
		
		bool CanAccessMeasureGroup(string measureGroup);
	}

	public interface IRoleAnnotationMembershipInfo
	{
		string Name { get; }
		
		/// <summary>
		/// When true, the members a role can see depend on the querying user, not only on fixed
		/// membership.
		/// </summary>
		bool HasDynamicPermissions { get; }
		
		bool HasUser(string userName);
	}

	public interface ISecurityAnnotationInfo
	{
		/// <summary>
		/// When false, no security annotations are defined for the model.
		/// </summary>
		bool SecurityAnnotationExists { get; }

		IEnumerable<IRoleAnnotationMembershipInfo> UserRoles(QueryUser queryUser);
	}

	/// <summary>
	/// Annotation access for one user, merged across the roles that user holds.
	/// </summary>
	public interface IUserModelAnnotationInfo
	{
		bool HasAnnotations { get; }

		bool CanAccessDimension(string dimensionName);
		
		bool CanAccessMeasureGroup(string measureGroupName);

		IEnumerable<IUserModuleAnnotationInfo> Modules { get; }
	}

	public interface IUserModuleAnnotationInfo
	{
		string Name { get; }
		bool ShowInDimensionBrowser { get; }
		bool CanAccessDimension(string dimensionName);
		bool CanAccessMeasureGroup(string measureGroupName);
	}

	public interface IWholeModelAnnotationInfo
	{
		bool HasAnnotations { get; }

		IEnumerable<IRoleAnnotationInfo> AllRoles { get; }
		/// <summary>
		/// Takes the user name as a plain string, unlike ISecurityAnnotationInfo.UserRoles, which
		/// takes a QueryUser.
		/// </summary>
		IEnumerable<IRoleAnnotationInfo> UserRoles(string queryUser);

		/// <summary>
		/// Empty when no time zone is stored on the model.
		/// </summary>
		Maybe<NodaTime.DateTimeZone> TimeZone { get; }
	}
}
