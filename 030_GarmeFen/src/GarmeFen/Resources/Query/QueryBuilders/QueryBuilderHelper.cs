/*
 * Extension helpers that let query builders be set up in a chained style. Most wrappers call a
 * builder's indexed method with -1 and return the same builder. Template helpers create a template
 * instance from its id and nest one builder's instance inside another's default field. The
 * external filter helpers build a separate set list query and attach it to the target query as a
 * filter provider.
 */
using System;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.QueryBuilders {

	public static class QueryBuilderHelper {

		#region  AddToSetList

		/// <summary>
		/// The index -1 is passed through unchanged; its meaning is decided by the builder's own
		/// AddToSetList.
		/// </summary>
		public static TemplateInstanceQueryBuilder AddToSetList(this TemplateInstanceQueryBuilder templateInstanceQueryBuilder, string key, SetList sets) {
			templateInstanceQueryBuilder.AddToSetList(key, sets, -1);
			return templateInstanceQueryBuilder;
		}

		public static TemplateInstanceQueryBuilder AddToSetList(this TemplateInstanceQueryBuilder templateInstanceQueryBuilder, string key, ISet set) {
			templateInstanceQueryBuilder.AddToSetList(key, set, -1);
			return templateInstanceQueryBuilder;
		}

		#endregion

		#region  AddToDefaultSetList

		/// <summary>
		/// The components are wrapped into a single MemberSet, which is added to the template's
		/// default field.
		/// </summary>
		public static TemplateInstanceQueryBuilder AddToDefaultSetList(this TemplateInstanceQueryBuilder templateInstanceQueryBuilder, params ISetComponent[] setComponents) {
			templateInstanceQueryBuilder.AddToSetList(templateInstanceQueryBuilder.TemplateInstance.TemplateInstance.DefaultField, new MemberSet(setComponents), -1);
			return templateInstanceQueryBuilder;
		}

		public static TemplateInstanceQueryBuilder AddToDefaultSetList(this TemplateInstanceQueryBuilder templateInstanceQueryBuilder, ISet set) {
			templateInstanceQueryBuilder.AddToSetList(templateInstanceQueryBuilder.TemplateInstance.TemplateInstance.DefaultField, set, -1);
			return templateInstanceQueryBuilder;
		}

		#endregion

		#region  CreateTemplateBuilder

		/// <summary>
		/// The new builder shares the source builder's query and connection.
		/// </summary>
		public static TemplateInstanceQueryBuilder CreateTemplateBuilder(this QueryPartBuilder queryBuilder, Guid templateId) {
			return CreateTemplateBuilder(queryBuilder.Query, templateId, queryBuilder.Connection);
		}

		/// <summary>
		/// Each call creates a fresh template instance from the id, so two calls give two
		/// independent instances.
		/// </summary>
		public static TemplateInstanceQueryBuilder CreateTemplateBuilder(IMdxQuery query, Guid templateId, ICubeConnectionInfo connection) {
			var templateInstance = TemplateInstanceCreation.CreateTemplateInstance(templateId);
			return new TemplateInstanceQueryBuilder(query, templateInstance, connection);
		}
		#endregion

		#region  WrapInTemplate

		/// <summary>
		/// The outer builder is created on the same query and connection as the inner one. Inner's
		/// template instance is then placed into the outer template's default field: as a set when
		/// that field is a Set, or as a set component when it is a Formula. Any other field type
		/// throws NotImplementedException. The outer builder is returned, so further chained calls
		/// act on the wrapper and not on inner.
		/// </summary>
		public static TemplateInstanceQueryBuilder WrapInTemplate(this TemplateInstanceQueryBuilder inner, Guid templateId) {
			var builder = CreateTemplateBuilder(inner.Query, templateId, inner.Connection);
			var defaultFieldType = builder.TemplateInstance.TemplateInstance.DefaultFieldType;
			var defaultField = builder.TemplateInstance.TemplateInstance.DefaultField;
			switch (defaultFieldType) {
				case FieldType.Set:
					builder.AddToSetList(defaultField, inner.TemplateInstance.ToSet());
					break;
				case FieldType.Formula:
					builder.AddToFormula(defaultField, inner.TemplateInstance.ToSetComponent(), -1);
					break;
				default:
					throw new NotImplementedException();
			}
			return builder;
		}

		#endregion

		#region  CalculateDimensionality

		/// <summary>
		/// The work is delegated to MdxQuery.CalculateDimensionality on this builder's template
		/// instance, connection and query, with the final flag passed as false.
		/// </summary>
		public static TemplateInstanceQueryBuilder CalculateDimensionality(this TemplateInstanceQueryBuilder builder) {
			MdxQuery.CalculateDimensionality(builder.TemplateInstance, builder.Connection, builder.Query, false);
			return builder;
		}

		#endregion

		#region  AddToTuple

		public static TemplateInstanceQueryBuilder AddToTuple(this TemplateInstanceQueryBuilder templateInstanceQueryBuilder, string key, ISetComponent setComponent) {
			templateInstanceQueryBuilder.AddToTuple(key, setComponent, -1);
			return templateInstanceQueryBuilder;
		}

		#endregion

		#region AnalysisQueryBuilder
		#region Rows
		/// <summary>
		/// The row and column wrappers each pass -1 as the index and return the builder for
		/// chaining.
		/// </summary>
		public static AnalysisQueryBuilder AddRowSet(this AnalysisQueryBuilder analysisQueryBuilder, ISet set) {
			analysisQueryBuilder.AddRowSet(set, -1);
			return analysisQueryBuilder;
		}

		public static AnalysisQueryBuilder AddRowSet(this AnalysisQueryBuilder analysisQueryBuilder, params ISetComponent[] setComponents) {
			analysisQueryBuilder.AddRowSet(-1, setComponents);
			return analysisQueryBuilder;
		}

		public static AnalysisQueryBuilder AddRowSets(this AnalysisQueryBuilder analysisQueryBuilder, SetList sets) {
			analysisQueryBuilder.AddRowSets(sets, -1);
			return analysisQueryBuilder;
		}

		#endregion Rows

		#region Columns

		public static AnalysisQueryBuilder AddColumnSet(this AnalysisQueryBuilder analysisQueryBuilder, ISet set) {
			analysisQueryBuilder.AddColumnSet(set, -1);
			return analysisQueryBuilder;
		}

		public static AnalysisQueryBuilder AddColumnSet(this AnalysisQueryBuilder analysisQueryBuilder, params ISetComponent[] setComponents) {
			analysisQueryBuilder.AddColumnSet(-1, setComponents);
			return analysisQueryBuilder;
		}

		public static AnalysisQueryBuilder AddColumnSets(this AnalysisQueryBuilder analysisQueryBuilder, SetList sets) {
			analysisQueryBuilder.AddColumnSets(sets, -1);
			return analysisQueryBuilder;
		}

		#endregion Columns


		#endregion AnalysisQueryBuilder



		/// <summary>
		/// The components are turned into one set, and the ISet overload then does the work.
		/// </summary>
		public static T AddExternalFilterProvider<T>(this T queryBuilder, params ISetComponent[] setComponents) where T : QueryBuilder {
			return AddExternalFilterProvider(queryBuilder, QueryPartBuilder.CreateSetComponentsSet(setComponents));
		}

		/// <summary>
		/// A separate SetListQuery is created, keyed by the connection key, and filled through a
		/// plain SetListQueryBuilder. The filled set list is then registered on the target query's
		/// ExternalFilterProviders. The connection must implement IDatabaseConnectionInfo, or the
		/// cast throws InvalidCastException. T keeps the caller's builder type for chaining.
		/// </summary>
		public static T AddExternalFilterProvider<T>(this T queryBuilder, params ISet[] sets) where T : QueryBuilder {
			var query = new SetListQuery(new SetList(), queryBuilder.Connection.Key(), true);
			var setListQueryBuilder = new SetListQueryBuilder(query, queryBuilder.Connection);
			setListQueryBuilder.AddSetListSets(new SetList(sets), -1);
			queryBuilder.Query.ExternalFilterProviders.Add(new SetListFilterProvider(query.SetList, (IDatabaseConnectionInfo)queryBuilder.Connection));
			return queryBuilder;
		}

	}


}
