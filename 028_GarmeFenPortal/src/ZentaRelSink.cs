/*
 * Writes Serilog events to the ApplicationLog table in bulk, letting the batching base class emit
 * up to 50 events per batch about once a second. Each batch becomes a DataTable whose rows carry a
 * template hash code, the level, the rendered message, the timestamp, and the properties plus
 * exception as one JSON object. A portal switch can turn database writing off.
 */
using System.Data;
using System.Data.SqlClient;

using GarmeFen.Core.Persistence;
using GarmeFen.Portal.Helpers;
using Pelvazo.Cryptography;
using Pelvazo.Time.Formatting;

using Serilog.Events;
using Serilog.Formatting.Json;
using Serilog.Sinks.PeriodicBatching;

namespace GarmeFen.Portal;

public class ZentaRelSink(DatabaseConfiguration databaseConfiguration) : PeriodicBatchingSink(DefaultBatchSizeLimit, DefaultPeriod)
{
	private const int DefaultBatchSizeLimit = 50;
	private readonly CancellationTokenSource _token = new();
	private readonly JsonValueFormatter _jsonValueFormatter = new();
	private static readonly TimeSpan DefaultPeriod = TimeSpan.FromSeconds(1);

	protected override async Task EmitBatchAsync(IEnumerable<LogEvent> events)
	{
		// Returning normally while the switch is on means this batch is dropped rather than
		// retried.
		if (PortalSwitch.DisableLoggingToDatabase.Enabled)
			return;

		using var dataTable = CreateDatatable();
		FillDataTable(dataTable, events);

		// Each batch opens its own connection and closes it when the method ends.
		using var connection = new SqlConnection(databaseConfiguration.DbConnectionString);
		// The token is cancelled on Dispose, after the final batch has been written.
		await connection.OpenAsync(_token.Token);
		using var copy = new SqlBulkCopy(connection);
		// Without column mappings SqlBulkCopy matches columns by position, so the column order in
		// CreateDatatable must match the table.
		copy.DestinationTableName = dataTable.TableName;
		await copy.WriteToServerAsync(dataTable, _token.Token);
	}

	protected override void Dispose(bool disposing)
	{
		// The base flushes the buffered events through EmitBatchAsync, which still needs the token.
		base.Dispose(disposing);

		if (!_token.IsCancellationRequested)
			_token.Cancel();

		_token.Dispose();
	}

	private void FillDataTable(DataTable dataTable, IEnumerable<LogEvent> events)
	{
		foreach (var log in events)
		{
			var row = dataTable.NewRow();
			// The code is the template text's hash reduced modulo 65535, so events from the same
			// template share a code.
			row["Code"] = log.MessageTemplate.Text.GetHashCodeFromString() % 65535u;
			row["Severity"] = log.Level.ToString();
			row["Message"] = log.RenderMessage();
			row["DateTime"] = log.Timestamp;
			row["Details"] = Properties(log);
			// Each row gets a fresh id.
			row["Id"] = Guid.NewGuid();
			row["MessageTemplate"] = log.MessageTemplate;

			dataTable.Rows.Add(row);
		}
		dataTable.AcceptChanges();
	}
	private string Properties(LogEvent logEvent)
	{
		var valueWriter = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
		valueWriter.Write("{");

		// Prefix stays null until the first property is written, so commas appear only between
		// entries.
		char? prefix = null;
		foreach (var property in logEvent.Properties)
		{
			if (prefix != null)
				valueWriter.Write(prefix.Value);
			else
				prefix = ',';

			JsonValueFormatter.WriteQuotedJsonString(property.Key, valueWriter);
			valueWriter.Write(':');
			_jsonValueFormatter.Format(property.Value, valueWriter);
		}

		if (logEvent.Exception != null)
		{
			// The exception is appended last, after a comma only if properties came before, giving
			// for example {"A":1,"Exception":"..."} or {"Exception":"..."}.
			if (prefix != null)
				valueWriter.Write(prefix.Value);
			valueWriter.Write("\"Exception\":");
			JsonValueFormatter.WriteQuotedJsonString(logEvent.Exception.ToString(), valueWriter);
		}

		valueWriter.Write('}');
		return valueWriter.ToString();
	}

	private static DataTable CreateDatatable()
	{
		// The bracketed name doubles as the bulk copy destination table.
		return new("[dbo].[ApplicationLog]")
		{
			Locale = System.Globalization.CultureInfo.InvariantCulture,
			Columns =
			{
				new DataColumn("Code", typeof(int)),
				new DataColumn("Severity", typeof(string)),
				new DataColumn("Message", typeof(string)),
				new DataColumn("DateTime", typeof(DateTimeOffset)),
				new DataColumn("Details", typeof(string)),
				new DataColumn("Id", typeof(Guid)),
				new DataColumn("MessageTemplate", typeof(string))
			}
		};
	}
}
