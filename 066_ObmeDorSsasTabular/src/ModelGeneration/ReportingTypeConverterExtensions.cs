/*
 * Extension methods that map pipeline and analytics reporting types onto the tabular model's table
 * and column data categories.
 */
using System;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Ssas.Tabular.DomainModels;
using Pelvazo.Text;

namespace ObmeDor.Ssas.Tabular.ModelGeneration
{
	public static class ReportingTypeConverterExtensions
	{

		public static TableDataCategory ToTableDataCategory(this PipelineReportingType reportingType)
		{
			switch (reportingType)
			{
				case PipelineReportingType.Regular:
					return TableDataCategory.Regular;
				case PipelineReportingType.Date:
					// Date pipelines become time tables, so this method only ever yields the
					// Regular or Time category.
					return TableDataCategory.Time;
				default:
					// Any other value, including an undefined cast, throws instead of falling back
					// to a default category.
					throw new ArgumentOutOfRangeException(nameof(reportingType), reportingType, null);
			}
		}

		public static ColumnDataCategory ToColumnDataCategory(this ReportingType reportingType)
		{
			ColumnDataCategory result;

			if (reportingType == ReportingType.Regular)
			{
				result = ColumnDataCategory.Regular;
			}
			else
			{
				// Every non-Regular value goes to EnumTypeHelper.ConvertByName, and its result or
				// any exception it throws passes through unchanged.
				result = EnumTypeHelper.ConvertByName<ColumnDataCategory>(reportingType);
			}

			return result;
		}

	}
}
