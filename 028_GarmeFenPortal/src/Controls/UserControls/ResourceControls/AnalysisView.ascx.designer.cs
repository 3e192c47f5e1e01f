namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	
	
	public partial class AnalysisView
	{
		
		/// <remarks>
		/// Field 'topPlaceholdersOuter' declaration.
		/// </remarks>
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl topPlaceholdersOuter;
		
		/// <remarks>
		/// Field 'cellCalculationsDiv' declaration.
		/// </remarks>
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl cellCalculationsDiv;
		
		/// <remarks>
		/// Field 'cellCalculationsPlaceholder' declaration.
		/// </remarks>
		protected global::GarmeFen.Portal.Controls.QueryPlaceholder cellCalculationsPlaceholder;
		
		/// <remarks>
		/// Field 'conditionalFormattingDiv' declaration.
		/// </remarks>
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl conditionalFormattingDiv;
		
		/// <remarks>
		/// Field 'conditionalFormattingPlaceholder' declaration.
		/// </remarks>
		protected global::GarmeFen.Portal.Controls.QueryPlaceholder conditionalFormattingPlaceholder;
		
		/// <remarks>
		/// Field 'drillTargetsDiv' declaration.
		/// </remarks>
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl drillTargetsDiv;
		
		/// <remarks>
		/// Field 'drillTargetsImage' declaration.
		/// </remarks>
		protected global::System.Web.UI.HtmlControls.HtmlImage drillTargetsImage;
		
		/// <remarks>
		/// Field 'drillTargetsPlaceholder' declaration.
		/// </remarks>
		protected global::GarmeFen.Portal.Controls.ResourcePlaceholder drillTargetsPlaceholder;
		
		/// <remarks>
		/// Field 'queryPlaceholderBin' declaration.
		/// </remarks>
		protected global::GarmeFen.Portal.Controls.DesignPlaceholderBin queryPlaceholderBin;
		
		/// <remarks>
		/// Field 'sidePlaceholderOuter' declaration.
		/// </remarks>
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl sidePlaceholderOuter;
		
		/// <remarks>
		/// Field 'axis1Placeholder' declaration.
		/// </remarks>
		protected global::GarmeFen.Portal.Controls.QueryPlaceholder axis1Placeholder;
		
		/// <remarks>
		/// Field 'chartPanel' declaration.
		/// </remarks>
		protected global::GarmeFen.Portal.Controls.PelvazoUpdatePanel chartPanel;
		
		/// <remarks>
		/// Field 'pivotTablePanel' declaration.
		/// </remarks>
		protected global::GarmeFen.Portal.Controls.PelvazoUpdatePanel pivotTablePanel;
		
		/// <remarks>
		/// Field 'noViewsPanel' declaration.
		/// </remarks>
		protected global::GarmeFen.Portal.Controls.PelvazoUpdatePanel noViewsPanel;
	}
}
