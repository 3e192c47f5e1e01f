/*
 * Converts a column attribute's analytics settings between the domain IAttributeAnalytics and
 * SAttributeAnalytics. Display type, reporting type and ordering go through dedicated converters.
 * Every column reference, whether name, ordering, property-of, additional key or link attribute,
 * goes through one local column reference converter. The serialized AttributeType field carries
 * the domain ReportingType.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

namespace ObmeDor.Serialization.Converters
{
	[SingleInstance( As = new[] { typeof( IAttributeAnalyticsConverter ) } )]
	public class AttributeAnalyticsConverter : ReferenceTypeConverter<IAttributeAnalytics, SAttributeAnalytics>, IAttributeAnalyticsConverter
	{
		private readonly IReportingTypeConverter m_ReportingTypeConverter;
		private readonly IAttributeDisplayTypeConverter m_AttributeDisplayTypeConverter;
		private readonly ILocalColumnReferenceConverter m_ColumnReferenceConverter;
		private readonly IOrderByConverter m_OrderByConverter;

		public AttributeAnalyticsConverter(
			IReportingTypeConverter reportingTypeConverter,
			IAttributeDisplayTypeConverter attributeDisplayTypeConverter,
			ILocalColumnReferenceConverter columnReferenceConverter,
			IOrderByConverter orderByConverter
		)
		{
			m_ReportingTypeConverter = reportingTypeConverter;
			m_AttributeDisplayTypeConverter = attributeDisplayTypeConverter;
			m_ColumnReferenceConverter = columnReferenceConverter;
			m_OrderByConverter = orderByConverter;
		}

		// AdditionalKeyColumns is copied into an array at once. The link format attributes are
		// passed as a deferred Select of (TokenName, ColumnReference) tuples, so their column
		// references are converted only when that sequence is enumerated. Select throws
		// ArgumentNullException if either collection is null. The link template string is wrapped
		// in a ParameterName via Safe.
		protected override IAttributeAnalytics ToDomainModelWhenNotNull( SAttributeAnalytics serializationModel ) =>
			new AttributeAnalytics(
				serializationModel.Enabled,
				m_ColumnReferenceConverter.ToDomainModel( serializationModel.NameColumn ),
				m_AttributeDisplayTypeConverter.ToDomainModel( serializationModel.AttributeDisplayType ),
				m_ReportingTypeConverter.ToDomainModel( serializationModel.AttributeType ),
				m_OrderByConverter.ToDomainModel( serializationModel.OrderBy ),
				m_ColumnReferenceConverter.ToDomainModel( serializationModel.OrderByAttribute ),
				serializationModel.AdditionalKeyColumns.Select( c => m_ColumnReferenceConverter.ToDomainModel( c ) ).ToArray(),
				m_ColumnReferenceConverter.ToDomainModel( serializationModel.PropertyOf ),
				serializationModel.LinkTemplate.Safe( s => new ParameterName( s ) ),
				serializationModel.CustomLinkTemplate,
				serializationModel.LinkFormatAttributes.Select( la => (la.TokenName, ColumnReference: m_ColumnReferenceConverter.ToDomainModel( la.ColumnReference ))  )
			);

		// Link format attributes are read as key/value pairs, with the key becoming the token
		// name, and both lists are materialized with ToList. A missing LinkTemplate is written as
		// null through ?.Value, and CustomLinkTemplate is copied as plain text.
		protected override SAttributeAnalytics ToSerializationModelWhenNotNull( IAttributeAnalytics domainModel ) =>
			new()
			{
				Enabled = domainModel.Enabled,
				NameColumn = m_ColumnReferenceConverter.ToSerializationModel( domainModel.NameColumn ),
				AttributeDisplayType = m_AttributeDisplayTypeConverter.ToSerializationModel( domainModel.AttributeDisplayType ),
				AttributeType = m_ReportingTypeConverter.ToSerializationModel( domainModel.ReportingType ),
				OrderBy = m_OrderByConverter.ToSerializationModel( domainModel.OrderBy ),
				OrderByAttribute = m_ColumnReferenceConverter.ToSerializationModel( domainModel.OrderByAttribute ),
				PropertyOf = m_ColumnReferenceConverter.ToSerializationModel( domainModel.PropertyOf ),
				AdditionalKeyColumns = domainModel.AdditionalKeyColumns.Select( m_ColumnReferenceConverter.ToSerializationModel ).ToList(),
				LinkTemplate = domainModel.LinkTemplate?.Value,
				CustomLinkTemplate = domainModel.CustomLinkTemplate,
				LinkFormatAttributes = domainModel.LinkFormatAttributes.Select( kvp => new SLinkFormatAttribute( kvp.Key, m_ColumnReferenceConverter.ToSerializationModel( kvp.Value ) ) ).ToList(),
			};
	}
}
