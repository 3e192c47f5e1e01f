/*
 * Lists users, groups or both in a DevExpress grid for selection. The radio filter picks which
 * principal kinds are shown. MemberVisibility and Organization decide whether the list is the
 * organization's own members or a directory-wide search driven by the grid's filter text.
 * Page_Load trims the radio choices to MemberType and binds the grid. OnPreRender applies display
 * settings and rebinds when the search text has changed since the last bind. SelectedMembers
 * returns checked rows, or the focused row when no rows are checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.UserGroupSelector
{
	using GarmeFen.Core.Security;

	public class UserGroupSearch : BaseControl
	{
		/// <summary>
		/// This is set in the constructor, while _urlResolver is set in OnInit. OnPreRender uses
		/// the resolver, so it relies on OnInit having run first.
		/// </summary>
		private IMembershipCache _membershipCache;
		private IContentUrlResolver _urlResolver;
		/// <summary>
		/// Holds the search term used for the last bind, which lets OnPreRender skip a rebind when
		/// the term has not changed.
		/// </summary>
		private string _lastPopulatedFilterExpression;
		private int _verticalScrollableHeight = 400;
		private bool _allowMultiSelection = true;
		private int _pageSize = 500;
		private MemberVisibility _memberVisibility = MemberVisibility.Organization;
		private MemberType _memberType = MemberType.Both;

		protected RadioButtonList UserGroupFilter;
		protected ImageButton RefreshButton;
		protected global::DevExpress.Web.ASPxGridView.ASPxGridView UserGroupGridView;

		public UserGroupSearch()
		{
			FakeInjection.Construct.With<IMembershipCache>(membershipCache => { _membershipCache = membershipCache; });
		}

		public int VerticalScrollableHeight
		{
			get { return _verticalScrollableHeight; }
			set { _verticalScrollableHeight = value; }
		}

		public bool AllowMultiSelection
		{
			get { return _allowMultiSelection; }
			set { _allowMultiSelection = value; }
		}

		public int PageSize
		{
			get { return _pageSize; }
			set { _pageSize = value; }
		}

		public MemberVisibility MemberVisibility
		{
			get { return _memberVisibility; }
			set { _memberVisibility = value; }
		}

		public MemberType MemberType
		{
			get { return _memberType; }
			set { _memberType = value; }
		}

		public Organization Organization { get; set; }

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			FakeInjection.Construct.With<IContentUrlResolver>(urlResolver => { _urlResolver = urlResolver; });
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			// Only Users and Groups trim the radio list. For Both, all three items stay and the
			// current selection is kept.
			if (MemberType == MemberType.Users)
			{
				UserGroupFilter.Items.Remove(UserGroupSearchText.Label_Both);
				UserGroupFilter.Items.Remove(UserGroupSearchText.Label_Groups);
				UserGroupFilter.SelectedValue = UserGroupSearchText.Label_Users;
			}
			else if (MemberType == MemberType.Groups)
			{
				UserGroupFilter.Items.Remove(UserGroupSearchText.Label_Both);
				UserGroupFilter.Items.Remove(UserGroupSearchText.Label_Users);
				UserGroupFilter.SelectedValue = UserGroupSearchText.Label_Groups;
			}
			PopulateMembersGrid();
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// The selection is cleared on every render, so SelectedMembers has to be read while
			// postback events are handled, before pre-render.
			UserGroupGridView.Selection.UnselectAll();
			SetSearchColumnCaption();

			UserGroupGridView.Settings.VerticalScrollableHeight = VerticalScrollableHeight;
			UserGroupGridView.SettingsText.EmptyDataRow = UserGroupSearchText.Label_NoMembersFound;
			// In multi-selection mode, clicking a row selects it. In single-selection mode the
			// grid tracks a focused row instead, and SelectedMembers falls back to that row.
			UserGroupGridView.SettingsBehavior.AllowSelectByRowClick = AllowMultiSelection;
			UserGroupGridView.SettingsBehavior.AllowFocusedRow = !AllowMultiSelection;
			UserGroupGridView.SettingsPager.PageSize = PageSize;
			RefreshButton.ImageUrl = _urlResolver.Create(PortalContent.Pages_Images_Refresh_svg);
			RefreshButton.Width = RefreshButton.Height = 16;
			// In organization mode the search text is ignored, so a changed filter does not
			// require a rebind.
			if (!ShowOrganizationMembersOnly && _lastPopulatedFilterExpression != FilterExpression)
			{
				PopulateMembersGrid();
			}
		}

		private void SetSearchColumnCaption()
		{
			if (AreUsersFiltered)
			{
				UserGroupGridView.Columns[0].Caption = UserGroupSearchText.Label_Users;
			}
			else if (AreGroupsFiltered)
			{
				UserGroupGridView.Columns[0].Caption = UserGroupSearchText.Label_Groups;
			}
			else
			{
				UserGroupGridView.Columns[0].Caption = ModalPopupText.Label_UsersAndGroups;
			}
		}

		protected void UserGroupFilter_SelectionChanged(object sender, EventArgs e)
		{
			this.RequestUpdate();
		}

		protected void RefreshButton_Click(object sender, EventArgs e)
		{
			_membershipCache.Clear();
			PopulateMembersGrid();
		}

		private void PopulateMembersGrid()
		{
			UserGroupGridView.DataSource = GetMembers();
			UserGroupGridView.DataBind();
			_lastPopulatedFilterExpression = FilterExpression;
		}

		private IEnumerable<SecurityPrincipal> GetMembers()
		{
			var members = new List<SecurityPrincipal>();

			// With Both, groups are added before users. Distinct then drops repeated principals
			// according to their own equality.
			if (AreBothUsersAndGroupsFiltered || AreGroupsFiltered)
			{
				members.AddRange(GetGroups());
			}

			if (AreBothUsersAndGroupsFiltered || AreUsersFiltered)
			{
				members.AddRange(GetUsers());
			}

			return members.Distinct();
		}

		private bool AreBothUsersAndGroupsFiltered
		{
			get { return UserGroupFilter.SelectedValue == UserGroupSearchText.Label_Both; }
		}

		private bool AreUsersFiltered
		{
			get { return UserGroupFilter.SelectedValue == UserGroupSearchText.Label_Users; }
		}

		private bool AreGroupsFiltered
		{
			get { return UserGroupFilter.SelectedValue == UserGroupSearchText.Label_Groups; }
		}

		private IEnumerable<SecurityPrincipal> GetUsers()
		{
			if (ShowOrganizationMembersOnly)
			{
				return Organization.AllUsers;
			}
			else
			{
				// An empty search term lists every user rather than none.
				return FilterExpression.IsNotEmpty()
					? User.FindUsers(FilterExpression)
					: User.GetAllUsers();
			}
		}

		private IEnumerable<SecurityPrincipal> GetGroups()
		{
			if (ShowOrganizationMembersOnly)
			{
				return Organization.AllGroups;
			}
			else
			{
				return FilterExpression.IsNotEmpty()
					? Group.FindGroups(FilterExpression)
					: Group.GetAllGroups();
			}
		}

		private bool ShowOrganizationMembersOnly
		{
			get
			{
				// && binds tighter than ||, so the result is Organization, or
				// OrganizationIfFiltered only when the organization has a group filter. Both of
				// these cases read Organization.
				return MemberVisibility == MemberVisibility.Organization
				       || MemberVisibility == MemberVisibility.OrganizationIfFiltered && Organization.GroupFilter != null;
			}
		}

		private string FilterExpression
		{
			get
			{
				// For example, a grid filter of [Name] Like '%smith%' becomes %smith% after the
				// regex and smith after the % signs are removed. An empty filter does not match
				// and stays empty.
				return ExtractDevExSearchTerm.Replace((string)UserGroupGridView.FilterExpression, DevExSearchTermOnly)
					.Replace("%", string.Empty);
			}
		}

		/// <summary>
		/// The text before the opening quote and the quotes themselves are dropped; the quoted
		/// content is captured as "search".
		/// </summary>
		private static readonly Regex ExtractDevExSearchTerm =
			new Regex(@".*'(?<search>.*)'", RegexOptions.IgnoreCase | RegexOptions.Compiled);

		private const string DevExSearchTermOnly = "${search}";

		public IEnumerable<SecurityPrincipal> SelectedMembers
		{
			get
			{
				// Only rows visible under the current filter are checked, and each selected row
				// object is cast to SecurityPrincipal.
				var members =
					Enumerable.Range(0, UserGroupGridView.VisibleRowCount)
						.Where(UserGroupGridView.Selection.IsRowSelected)
						.Select(UserGroupGridView.GetRow)
						.Cast<SecurityPrincipal>().ToList();

				// When no rows are checked, the focused row is used. The as-cast gives null if
				// that row is not a principal.
				if (members.None() && UserGroupGridView.FocusedRowIndex >= 0)
				{
					members.Add(UserGroupGridView.GetRow(UserGroupGridView.FocusedRowIndex) as SecurityPrincipal);
				}

				return members;
			}
		}
	}
}
