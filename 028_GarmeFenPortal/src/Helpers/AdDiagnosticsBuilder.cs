/*
 * Runs Active Directory checks for a user, a group, or a user's membership in a group, and gathers
 * the results into one ADDiagnostic model. Diagnose makes a new sink and a new runner on every
 * call, so no state carries over between calls even though the builder itself is a single
 * instance. RunDiagnostics then fills only the sections whose inputs pass IsNotEmptyOrWhiteSpace.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using GarmeFen.Core.Security;
using GarmeFen.Core.Security.Diagnostics;
using GarmeFen.Portal.Models.Diagnostics;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers
{
	[SingleInstance]
	public class AdDiagnosticsBuilder
	{
		ActiveDirectoryServiceOptions _options;

		public AdDiagnosticsBuilder(ActiveDirectoryServiceOptions options)
		{
			_options = options;
		}

		public async Task<ADDiagnostic> Diagnose(string userName, string groupName = "")
		{
			var diagnosticsSink = new ADDiagnosticsSink();
			return await RunDiagnostics(new AdDiagnosticRunner(_options, diagnosticsSink), userName, groupName).ConfigureAwait(false);
		}

		static async Task<ADDiagnostic> RunDiagnostics(AdDiagnosticRunner diagnosticRunner, string userName, string groupName)
		{
			var model = new ADDiagnostic();
			if (userName.IsNotEmptyOrWhiteSpace())
			{
				model.User = diagnosticRunner.DiagnoseUser(userName);
			}
			if (groupName.IsNotEmptyOrWhiteSpace())
			{
				model.Group = await diagnosticRunner.DiagnoseGroup(groupName).ConfigureAwait(false);
			}
			// The membership check runs only when both names pass the check. Any section left
			// unfilled keeps whatever new ADDiagnostic() gave it.
			if (userName.IsNotEmptyOrWhiteSpace() && groupName.IsNotEmptyOrWhiteSpace())
			{
				model.UserGroup = await diagnosticRunner.DiagnoseUserInGroup(userName, groupName).ConfigureAwait(false);
			}
			return model;
		}

		sealed class ADDiagnosticsSink : ILogEventSink
		{
			/// <summary>
			/// Stores the message template text, not the rendered message, so property values are
			/// not substituted into it.
			/// </summary>
			public List<string> Messages { get; } = new List<string>();

			public List<Exception> Exceptions { get; } = new List<Exception>();

			public void Emit(LogEvent logEvent)
			{
				Messages.Add(logEvent.MessageTemplate.ToString());
				if (logEvent.Exception != null)
				{
					Exceptions.Add(logEvent.Exception);
				}
			}
		}
	}
}
