/*
 * Builds the key attribute of a dimension from the pipeline's key columns, using one of two
 * strategies. In lite mode, caption, description, ordering, display and type are fixed values, and
 * the first key column serves as the name column. In normal mode they are read from the primary
 * key column's analytics, translations and descriptions. Both strategies feed one shared assembly
 * method in an abstract base, which fills the attribute from overridable hooks. A generator object
 * is created for each call, and null comes back whenever key columns or the required primary key
 * are absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.CubeModel;
using Pelvazo.Utilities;
using AttributeDisplayType = ObmeDor.CubeModel.AttributeDisplayType;
using OrderBy = ObmeDor.CubeModel.OrderBy;
using AnalyticsDimensionType = ObmeDor.Core.Analytics.AnalyticsDimensionType;

namespace ObmeDor.CubeModelBuilders
{
	[SingleInstance(As = new[] { typeof(IDimensionKeyAttributeGenerator) })]
	public partial class DimensionKeyAttributeGenerator : IDimensionKeyAttributeGenerator
	{
		private readonly ICubeModelIdentifiersGenerator _identifiersGenerator;
		private readonly IAttributeNameColumnProvider _attributeNameColumnProvider;
		private readonly IAttributeKeyColumnsProvider _keyColumnProvider;
		private readonly IColumnGenerator _columnGenerator;
		private readonly ILocalizedStringGenerator _localizedStringGenerator;

		// The collaborators are only stored here and handed on to the per-call generator objects
		// created in Generate.
		public DimensionKeyAttributeGenerator(
			ICubeModelIdentifiersGenerator identifiersGenerator,
			IAttributeNameColumnProvider attributeNameColumnProvider,
			IAttributeKeyColumnsProvider keyColumnProvider,
			IColumnGenerator columnGenerator,
			ILocalizedStringGenerator localizedStringGenerator
		) {
			_identifiersGenerator = identifiersGenerator;
			_attributeNameColumnProvider = attributeNameColumnProvider;
			_keyColumnProvider = keyColumnProvider;
			_columnGenerator = columnGenerator;
			_localizedStringGenerator = localizedStringGenerator;
		}

		// Lite mode is decided first and returns before any primary key check, so a lite-mode
		// dimension needs key columns but no primary key.
		public DimensionAttribute Generate(
			IPipeline pipeline,
			IPipelineTableSchema pipelineSchema,
			IDerivedColumnTranslations derivedColumnTranslations
		) 
		{
			// Key columns are fetched once and used by both modes. An empty list makes either mode
			// return null.
			IReadOnlyList<WarehouseTableColumn> keyColumns =
				_keyColumnProvider.GetKeyAttributeKeyColumns(pipeline, pipelineSchema);
			
			// Declared up front but assigned only on the normal path, after every null check has
			// passed.
			NormalModeKeyAttributeGenerator normalModeKeyAttributeGenerator;
			
			if (pipeline.Analytics.DimensionAnalytics.LiteMode)
			{
				// With no key columns there is nothing to build the attribute's key columns or its
				// lite-mode name column from.
				if (keyColumns.None())
				{
					return null;
				}
				
				var liteModeKeyAttributeGenerator = new LiteModeKeyAttributeGenerator(
					_identifiersGenerator,
					_attributeNameColumnProvider,
					keyColumns,
					pipeline,
					pipelineSchema,
					_columnGenerator
				);

				// No primary key is read on this path. Only a Date dimension's value column looks
				// it up later, inside the base class.
				return liteModeKeyAttributeGenerator.GenerateDimensionAttribute();
			}
			
			// Normal mode needs a primary key id set in analytics and a matching column in the
			// schema. Each missing piece returns null instead of throwing.
			ColumnId primaryKeyColumnId = pipeline.Analytics.PrimaryKeyColumnId;
			
			if (primaryKeyColumnId == null)
			{
				return null;
			}
			
			IColumn primaryKey = pipelineSchema[primaryKeyColumnId];
			
			if (primaryKey == null || keyColumns.None())
			{
				return null;
			}
			
			// A fresh generator is built for each call because it captures this pipeline, schema,
			// primary key and translations in readonly fields.
			normalModeKeyAttributeGenerator = 
				new NormalModeKeyAttributeGenerator(
					_identifiersGenerator,
					_attributeNameColumnProvider,
					keyColumns,
					pipeline,
					pipelineSchema,
					primaryKey,
					_columnGenerator,
					_localizedStringGenerator,
					derivedColumnTranslations
				);

			return normalModeKeyAttributeGenerator.GenerateDimensionAttribute();
		}

		private abstract partial class KeyAttributeGenerator
		{
			/// <summary>
			/// These stay private because only the shared assembly and value-column logic use them.
			/// Subclasses reach the name provider, pipeline and key columns through the protected
			/// fields below.
			/// </summary>
			private readonly ICubeModelIdentifiersGenerator _identifiersGenerator;
			private readonly IPipelineTableSchema _pipelineSchema;
			private readonly IColumnGenerator _columnGenerator;
			
			protected readonly IAttributeNameColumnProvider AttributeNameColumnProvider;
			protected readonly IPipeline Pipeline;
			protected readonly IReadOnlyList<WarehouseTableColumn> KeyColumns;

			/// <summary>
			/// Hooks that each mode overrides to supply its own parts of the attribute. The shared
			/// assembly below reads them while building the result.
			/// </summary>
			protected abstract AttributeDisplayType GetDisplayType();
			protected abstract CLocalizedString GenerateCaption();
			protected abstract CLocalizedString GenerateDescription();
			protected abstract OrderBy GetOrderBy();
			protected abstract IColumn GetOrderByColumn();
			protected abstract bool GetIsOrdered();
			
			protected abstract AttributeType GetAttributeType();
			
			protected abstract WarehouseTableColumn GetNameColumn();
        
			protected KeyAttributeGenerator(
				ICubeModelIdentifiersGenerator identifiersGenerator,
				IAttributeNameColumnProvider attributeNameColumnProvider,
				IReadOnlyList<WarehouseTableColumn> keyColumns,
				IPipeline pipeline,
				IPipelineTableSchema pipelineSchema,
				IColumnGenerator columnGenerator
			)
			{
				_identifiersGenerator = identifiersGenerator;
				_pipelineSchema = pipelineSchema;
				_columnGenerator = columnGenerator;
				AttributeNameColumnProvider = attributeNameColumnProvider;
				Pipeline = pipeline;
				KeyColumns = keyColumns;
			}

			/// <summary>
			/// The id and name depend only on the pipeline, so both modes give the same key
			/// attribute id for a pipeline. Every key column becomes an attribute column in list
			/// order, and Translate is always true. The hooks are evaluated in argument order.
			/// </summary>
			public DimensionAttribute GenerateDimensionAttribute() => new(
				_identifiersGenerator.GenerateKeyAttributeId(Pipeline),
				_identifiersGenerator.GenerateKeyAttributeName(Pipeline),
				GenerateCaption(),
				GenerateDescription(),
				GetOrderBy(),
				GetDisplayType(),
				KeyColumns
					.Select(
						c =>
							_columnGenerator.Generate(
								Pipeline,
								c,
								ColumnType.Attribute
							)
					)
					.ToArray(),
				GenerateNameColumn(),
				GetValueColumn(),
				GetAttributeType(),
				OrderByAttribute: GenerateOrderByAttributeId(),
				Translate: true,
				IsHierarchyOrdered: GetIsOrdered()
			);

			/// <summary>
			/// Only time dimensions get a value column, built from the primary key. For every other
			/// dimension type, or when the primary key is unset or not in the schema, it is null.
			/// </summary>
			private CColumn GetValueColumn()
			{
				if (Pipeline.Analytics.DimensionType == AnalyticsDimensionType.Date)
				{
					// The normal path has already checked PrimaryKeyColumnId, but lite mode for a
					// time dimension has not, so it is checked here.
					IColumn primaryKey = Pipeline.Analytics.PrimaryKeyColumnId == null
						? null
						: _pipelineSchema[Pipeline.Analytics.PrimaryKeyColumnId];
					
					if (primaryKey == null)
					{
						return null;
					}
					
					// The primary key schema column is converted directly, whereas the key columns
					// and the name column are converted from WarehouseTableColumn values.
					return _columnGenerator.Generate(
						Pipeline,
						primaryKey,
						ColumnType.Attribute
					);
				}
				
				return null;
			}

			/// <summary>
			/// The name column's source depends on the mode: the name column provider in normal
			/// mode, the first key column in lite mode. Either way it is converted as an attribute
			/// column, just like the key columns.
			/// </summary>
			private CColumn GenerateNameColumn()
			{
				WarehouseTableColumn nameColumn = GetNameColumn();

				return _columnGenerator.Generate(
					Pipeline,
					nameColumn,
					ColumnType.Attribute
				);
			}
		}
		
		// Reads ordering, display, type, caption and description from the primary key column. Its
		// analytics are looked up once in the constructor.
		private class NormalModeKeyAttributeGenerator : KeyAttributeGenerator
		{
			private readonly IPipelineTableSchema _pipelineSchema;
			private readonly IColumn _primaryKey;
			private readonly IColumnAnalytics _primaryKeyAnalytics;
			private readonly ILocalizedStringGenerator _localizedStringGenerator;
			private readonly IDerivedColumnTranslations _derivedColumnTranslations;

			public NormalModeKeyAttributeGenerator(
				ICubeModelIdentifiersGenerator identifiersGenerator,
				IAttributeNameColumnProvider attributeNameColumnProvider,
				IReadOnlyList<WarehouseTableColumn> keyColumns,
				IPipeline pipeline,
				IPipelineTableSchema pipelineSchema,
				IColumn primaryKey,
				IColumnGenerator columnGenerator,
				ILocalizedStringGenerator localizedStringGenerator,
				IDerivedColumnTranslations derivedColumnTranslations)
				: base(
					identifiersGenerator, 
					attributeNameColumnProvider, 
					keyColumns, 
					pipeline, 
					pipelineSchema,
					columnGenerator
				)
			{
				// The base keeps its schema field private, so this class stores the schema again
				// for its name-column and order-by lookups.
				_pipelineSchema = pipelineSchema;
				_primaryKey = primaryKey;
				_localizedStringGenerator = localizedStringGenerator;
				_derivedColumnTranslations = derivedColumnTranslations;
				// The base constructor has already set Pipeline by this point. Every hook below
				// reads this one analytics object.
				_primaryKeyAnalytics = Pipeline.Analytics[_primaryKey.Id];
			}

			/// <summary>
			/// The description is the pipeline's column description for the primary key, then
			/// localized.
			/// </summary>
			protected override CLocalizedString GenerateDescription()=> 
				_localizedStringGenerator.Generate(Pipeline.ColumnDescriptions.Get(_primaryKey.Id));

			/// <summary>
			/// ConvertByText maps the analytics OrderBy to the cube-model OrderBy. The fully
			/// qualified names tell apart the two enums that share this name.
			/// </summary>
			protected override OrderBy GetOrderBy()=>
				_primaryKeyAnalytics.AttributeAnalytics.OrderBy.ConvertByText<global::ObmeDor.Core.Analytics.OrderBy, global::ObmeDor.CubeModel.OrderBy>();

			protected override IColumn GetOrderByColumn() => 
				_primaryKeyAnalytics.AttributeAnalytics.OrderByAttribute.Safe(r => r.Resolve(_pipelineSchema));

			/// <summary>
			/// A MemberProperty display type gives false, and every other display type gives true.
			/// </summary>
			protected override bool GetIsOrdered()
			{
				return _primaryKeyAnalytics.AttributeAnalytics.AttributeDisplayType !=
					   Core.Analytics.AttributeDisplayType.MemberProperty;
			}
			
			/// <summary>
			/// A Date dimension returns Date before the switch is consulted. Otherwise the primary
			/// key's reporting type picks a time attribute type, but only while
			/// TimeKeyImpliesTimeDimension is enabled. For example, ReportingType.Quarters gives
			/// AttributeType.Quarters. Unlisted reporting types, or a disabled switch, fall through
			/// to Regular.
			/// </summary>
			protected override AttributeType GetAttributeType()
			{
				if (Pipeline.Analytics.DimensionType == AnalyticsDimensionType.Date)
				{
					return AttributeType.Date;
				}
				
				if (ModellerCoreSwitch.TimeKeyImpliesTimeDimension.Enabled)
				{
					switch (_primaryKeyAnalytics.AttributeAnalytics.ReportingType)
					{
						case ReportingType.Date:
							return AttributeType.Date;
						case ReportingType.DateTime:
							return AttributeType.DateTime;
						case ReportingType.Months:
							return AttributeType.Months;
						case ReportingType.Time:
							return AttributeType.Time;
						case ReportingType.Years:
							return AttributeType.Years;
						case ReportingType.Day:
							return AttributeType.Day;
						case ReportingType.Weeks:
							return AttributeType.Weeks;
						// DayMonth does not map to a same-named member; it becomes MonthOfYear.
						case ReportingType.DayMonth:
							return AttributeType.MonthOfYear;
						case ReportingType.DayOfWeek:
							return AttributeType.DayOfWeek;
						case ReportingType.Quarters:
							return AttributeType.Quarters;
						case ReportingType.MonthOfQuarter:
							return AttributeType.MonthOfQuarter;
						case ReportingType.Minute:
							return AttributeType.Minute;
					}
				}
				
				return AttributeType.Regular;
			}
			
			/// <summary>
			/// The provider chooses a schema column for the primary key's name, using the key's
			/// attribute analytics.
			/// </summary>
			protected override WarehouseTableColumn GetNameColumn()
			{
				IColumn nameColumn = AttributeNameColumnProvider.GetNameColumn(
					_pipelineSchema,
					_primaryKey,
					_primaryKeyAnalytics.AttributeAnalytics
				);
				
				// Only the chosen column's database name and its SQL data type are carried into
				// the warehouse column.
				return new WarehouseTableColumn(
					nameColumn.Name.Database,
					nameColumn.DataType.ToSqlDataType()
				);
			}

			/// <summary>
			/// The same cross-namespace conversion as GetOrderBy, applied to the primary key's
			/// display type.
			/// </summary>
			protected override AttributeDisplayType GetDisplayType() =>
				_primaryKeyAnalytics.AttributeAnalytics.AttributeDisplayType.ConvertByText<global::ObmeDor.Core.Analytics.AttributeDisplayType, global::ObmeDor.CubeModel.AttributeDisplayType>();

			/// <summary>
			/// The caption is the derived translation for the primary key column, then localized,
			/// so both normal-mode texts are keyed by the primary key id.
			/// </summary>
			protected override CLocalizedString GenerateCaption() =>
				_localizedStringGenerator.Generate(_derivedColumnTranslations.Get(_primaryKey.Id));
		}
		
		// Lite mode does no primary key or analytics lookups. Every hook returns a fixed value
		// except the name column, which is taken from the key columns.
		private class LiteModeKeyAttributeGenerator : KeyAttributeGenerator
		{
			public LiteModeKeyAttributeGenerator(
				ICubeModelIdentifiersGenerator identifiersGenerator, 
				IAttributeNameColumnProvider attributeNameColumnProvider, 
				IReadOnlyList<WarehouseTableColumn> keyColumns, 
				IPipeline pipeline,
				IPipelineTableSchema pipelineSchema,
				IColumnGenerator columnGenerator
			)
				: base(
					identifiersGenerator, 
					attributeNameColumnProvider, 
					keyColumns, 
					pipeline,
					pipelineSchema,
					columnGenerator
				) { }

			/// <summary>
			/// Always a text box, whatever the pipeline's analytics say.
			/// </summary>
			protected override AttributeDisplayType GetDisplayType() => AttributeDisplayType.TextBox;

			/// <summary>
			/// The caption and the description carry the same fixed text and an empty translation
			/// array, so neither is localized.
			/// </summary>
			protected override CLocalizedString GenerateCaption() => new(
				"Lite Mode Key Attribute", 
				Array.Empty<CTranslation>()
			);
			
			protected override CLocalizedString GenerateDescription() => new(
				"Lite Mode Key Attribute", 
				Array.Empty<CTranslation>()
			);

			/// <summary>
			/// Ordering is fixed: by name, with no order-by column, and not hierarchy-ordered.
			/// </summary>
			protected override OrderBy GetOrderBy() => OrderBy.Name;

			protected override IColumn GetOrderByColumn() => null;

			protected override bool GetIsOrdered()
			{
				return false;
			}

			/// <summary>
			/// Always Regular, so even a Date dimension in lite mode gets a regular key attribute
			/// type, although its value column is still built in the base class.
			/// </summary>
			protected override AttributeType GetAttributeType() => AttributeType.Regular;

			/// <summary>
			/// The first key column is used as the name column. The outer check rules out zero key
			/// columns.
			/// </summary>
			protected override WarehouseTableColumn GetNameColumn() => KeyColumns.First();
		}
	}
}
