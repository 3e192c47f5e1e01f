/*
 * Sets up the background tasks pane with a fixed template path, title and icon and no view state
 * key. It uses its own type name as the client control type and sends its parameters to the client
 * as JSON.
 */
using System;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using GarmeFen.Portal.OptionItemTypes.Tabs;
using GarmeFen.Portal.Pages;
using Pelvazo.JsonSerialization;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;

namespace GarmeFen.Portal.Controls
{
	internal class BackgroundTasksBootstrapPane : AngularBootstrapPane
	{
		/// <summary>
		/// The title is a property that is read again on each access, while the two icon values are
		/// fixed once, when the type is initialized.
		/// </summary>
		public static string BackgroundTasksTitle => WebCoreText.Label_ManageBackgroundTasks;
		public static readonly ContentPath BackgroundTasksIcon = WebCoreContent.Images_Settings_png;
		public static readonly IconName BackgroundTasksIconName = IconNames.Settings;

		public const string BackgroundTasksTemplatePath = "backgroundTasks";
		
		public BackgroundTasksBootstrapPane(BackgroundTaskPaneParameters parameters)
			: base(
				BackgroundTasksTemplatePath,
				BackgroundTasksTitle,
				BackgroundTasksIcon,
				BackgroundTasksIconName,
				null,
				parameters.PelvazoToClientJson(),
				typeof(BackgroundTasksBootstrapPane).FullName
			)
		{ }
	}

	[UsedInTypeScript]
	public class BackgroundTaskPaneParameters
	{
		/// <summary>
		/// Unless it is set, the time range is the last seven days, and ResourceId stays null.
		/// </summary>
		public TimeRangeOption TimeRange { get; set; } = TimeRangeOption.Last7Days;
		
		public Guid? ResourceId { get; set; }
	}
}
