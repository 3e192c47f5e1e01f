/*
 * Defines the scorecard kind of design placeholder and its tabs. Each tab draws a 16-pixel image
 * followed by a text span. It also exposes a ScorecardTabInfo, built from its scorecard tree node,
 * as extended info. The image URL comes from a resolver obtained in OnInit, so CreateContents
 * depends on OnInit having run first.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.Scorecards;
using Pelvazo.Collections.Trees;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls
{
	public class ScorecardPlaceholder : DesignPlaceholder
	{
		public override ScriptControlDescriptor ScriptControlDescriptor => new ExtractableScriptControlDescriptor(typeof(ScorecardPlaceholder).FullName, this.ClientID);
	}

	public class ScorecardPlaceholderTab : DesignPlaceholderTab
	{
		private readonly NTreeNode<ScorecardItemNodeInfo> _node;
		private IContentUrlResolver _urlResolver;

		public ScorecardPlaceholderTab(string text, string description, Guid tabId, Guid parentPlaceholderId, ContentPath imagePath, NTreeNode<ScorecardItemNodeInfo> node) 
			: base (text, description, tabId, parentPlaceholderId)
		{
			_node = node;
			this.ImagePath = imagePath;
		}

		protected ContentPath ImagePath { get; set; }

		#region Overrides of Control

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// _urlResolver is assigned only inside this callback, and CreateContents uses it
			// without a null check.
			FakeInjection.Construct.With((IContentUrlResolver urlResolver) => { _urlResolver = urlResolver; });
		}

		#endregion

		protected override string TabClass => base.TabClass + " ScorecardTab";

		protected override void CreateContents()
		{
			var imageElement = new HtmlImage { Src = _urlResolver.Create(ImagePath), Width = 16, Height = 16 };
			this.Controls.Add(imageElement);
			var labelControl = new HtmlGenericControl("span") { InnerText = this.Text };
			labelControl.Attributes["class"] = "TabContentText ScorecardTabText";
			this.Controls.Add(labelControl);
		}

		protected override object ExtendedInfo
		{
			get { return new ScorecardTabInfo(_node); }
		}
	}

	[Serializable]
	public class ScorecardTabInfo
	{
		[ForXmlSerializationOnly]
		public ScorecardTabInfo(){}

		public ScorecardTabInfo(NTreeNode<ScorecardItemNodeInfo> node)
		{
			// A snapshot of the node taken at construction: whether it is a group, whether values
			// are shown, and its rollup type, which may be null.
			this.IsGroup = node.IsGroup();
			this.ShowValues = node.NodeValue.Appearance.ShowValues;
			this.RollupType = node.NodeValue.RollupType;
		}

		public bool IsGroup { get; set; }

		public bool ShowValues { get; set; }

		public ScorecardRollupType? RollupType { get; set; }
	}
}
