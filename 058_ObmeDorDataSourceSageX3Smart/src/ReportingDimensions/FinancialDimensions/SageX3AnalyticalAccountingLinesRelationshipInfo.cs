using System.Collections.Generic;

using Pelvazo.DataSource.SageX3.Api;

using static Pelvazo.DataSource.SageX3.Api.SageX3LegacySchema;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions;

/// <summary>
/// Describes how the Analytic Accounting Lines for a particular table relate to the 
/// lines of a particular Sage X3 document.
/// </summary>
/// <param name="TableAbbreviation">
/// The short table name (from TABBREV)
/// </param>
/// <param name="OrderNumberColumn">
/// The column name in the Sage X3 table for the order number
/// </param>
/// <param name="LineNumberColumn">
/// The column name in the Sage X3 table for the line number
/// </param>
public record SageX3AnalyticalAccountingLinesRelationshipInfo(
	string TableAbbreviation,
	DomainColumnName OrderNumberColumn,
	DomainColumnName LineNumberColumn)
{
	/// <summary>
	/// Some documents have a sequence number, which we store in this column.
	/// </summary>
	public DomainColumnName SequenceNumberColumn { get; init; }

	/// <summary>
	/// Sometimes there might be another dimension used in the line key, and we need to
	/// filter it. Can't be specified together with <see cref="KeyComplementLiteral"/>.
	/// </summary>
	public DomainColumnName KeyComplementColumn { get; init; }

	/// <summary>
	/// Sometimes we want to filter the key with a constant. Can't be specified 
	/// together with <see cref="KeyComplementColumn"/>.
	/// </summary>
	public string KeyComplementLiteral { get; init; }

	/// <summary>
	/// The tables whose analytical lines need a lookup relationship with the document lines
	/// for their analytical dimension values to be evaluated.
	/// </summary>
	public static readonly IReadOnlyDictionary<string, SageX3AnalyticalAccountingLinesRelationshipInfo> TablesRequiringLookups =
		new Dictionary<string, SageX3AnalyticalAccountingLinesRelationshipInfo>
		{
			["PINVOICED"] = new(
				"PID",
				PurchaseInvoiceDetail.Columns.DocumentNumber,
				PurchaseInvoiceDetail.Columns.Line),

			["PORDERP"] = new(
				"POP",
				PurchaseOrderPrice.Columns.OrderNumber,
				PurchaseOrderPrice.Columns.Line)
			{
				SequenceNumberColumn = PurchaseOrderPrice.Columns.SequenceNumber
			},

			["SDELIVERYD"] = new(
				"SDD",
				DeliveryDetail.Columns.DeliveryNumber,
				DeliveryDetail.Columns.DeliveryLine),

			["SINVOICED"] = new(
				"SID",
				BillOfSaleDetail.Columns.DocumentNumber,
				BillOfSaleDetail.Columns.Line),

			["SORDERP"] = new(
				"SOP",
				SalesOrdersPrice.Columns.OrderNumber,
				SalesOrdersPrice.Columns.Line)
			{
				SequenceNumberColumn = SalesOrdersPrice.Columns.SequenceNumber
			},

			["PRECEIPTD"] = new(
				"PTD",
				PurchaseDetailReceipts.Columns.ReceiptNumber,
				PurchaseDetailReceipts.Columns.Line)
			{
				SequenceNumberColumn = PurchaseDetailReceipts.Columns.SequenceNumber
			},

			["PRETURND"] = new(
				"PND",
				PurchaseReturnDetail.Columns.ReturnNumber,
				PurchaseReturnDetail.Columns.Line),

			["MFGITM"] = new(
				"MFI",
				WorkOrdersProducts.Columns.OrderNumber,
				WorkOrdersProducts.Columns.Line)
			{
				SequenceNumberColumn = WorkOrdersProducts.Columns.SequenceNumber
			},

			["MFGMAT"] = new(
				"MFM",
				WorkOrderMaterials.Columns.OrderNumber,
				WorkOrderMaterials.Columns.Line)
			{
				SequenceNumberColumn = WorkOrderMaterials.Columns.SequenceNumber,

				// The Work Order Materials analytical lines are keyed on the line
				// and the product together.
				KeyComplementColumn = WorkOrderMaterials.Columns.Product
			},

			["MFGOPE"] = new(
				"MFO",
				WorkOrderOperations.Columns.OrderNumber,
				WorkOrderOperations.Columns.Operation)
			{
				SequenceNumberColumn = WorkOrderOperations.Columns.OperationSplit,

				KeyComplementLiteral = "EXTWST"
			},

			["SRETURND"] = new(
				"SRD",
				SalesReturnDetail.Columns.ReturnNumber,
				SalesReturnDetail.Columns.Line),
		};
}
