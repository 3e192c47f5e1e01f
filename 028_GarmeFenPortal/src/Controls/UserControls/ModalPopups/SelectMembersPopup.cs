/*
 * Runs a popup for editing a list of security principals. On first load it copies the members,
 * grid caption, visibility and organization from SelectMembersDisplayArgs into StatePocket. On
 * every init it hands the stored visibility and organization to the search control. Add appends
 * principals selected in the search that aren't already listed, Remove drops the rows selected in
 * the grid by full name, and OnPreRender binds the grid to the list each request. OK closes with
 * the list; Cancel closes with the Cancel action and no members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.UserGroupSelector;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
  public class SelectMembersPopup : ModalPopupBase, ICanHasStatePocket, IProvidesStatePocketKeys
  {
    private const string _currentMembers = "CurrentMembers";
    private const string _memberVisibility = "MemberVisibility";
    private const string OrganizationKey = "Organization";

    protected UserGroupSearch UserGroupSearcher;
    protected Button ButtonAddSelection;
    protected Button ButtonRemoveSelection;
    protected DevExpress.Web.ASPxGridView.ASPxGridView MembersGridView;
    protected Button Ok;
    protected Button Cancel;

    private SelectMembersDisplayArgs DisplayArgs { get; set; }

    /// <summary>
    /// Creates the list in StatePocket on first access and then always returns that same instance,
    /// so changes made through it last across postbacks.
    /// </summary>
    public List<SecurityPrincipal> CurrentMembers
    {
      get
      {
        if (StatePocket[_currentMembers] == null)
        {
          StatePocket[_currentMembers] = new List<SecurityPrincipal>();
        }
        return (List<SecurityPrincipal>)StatePocket[_currentMembers];
      }
    }

    private MemberVisibility MemberVisibility
    {
      // The unboxing cast throws if nothing is stored, so the value must be set on first load
      // before it is read.
      get { return (MemberVisibility)StatePocket[_memberVisibility]; }
      set { StatePocket[_memberVisibility] = value; }
    }

    private Organization Organization
    {
      get
      {
        return (Organization)StatePocket[OrganizationKey];
      }
      set
      {
        StatePocket[OrganizationKey] = value;
      }
    }

    protected override void OnInit(EventArgs e)
    {
      base.OnInit(e);

      if (FirstTimeLoaded)
      {
        // Cleared first so that members left from an earlier display aren't kept.
        CurrentMembers.Clear();
        CurrentMembers.AddRange(DisplayArgs.CurrentMembers);
        MembersGridView.Columns[0].Caption = DisplayArgs.MembersTitle;
        MemberVisibility = DisplayArgs.MemberVisibility;
        Organization = DisplayArgs.Organization;
      }

      // Set on every init from the stored values, not only on first load.
      UserGroupSearcher.MemberVisibility = MemberVisibility;
      UserGroupSearcher.Organization = Organization;

      ButtonAddSelection.Click += ButtonAddSelection_Click;
      ButtonRemoveSelection.Click += ButtonRemoveSelection_Click;

      MembersGridView.SettingsText.EmptyDataRow = ModalPopupText.Label_NoMembersAdded;

      this.RequestUpdate();
    }

    protected override void OnPreRender(EventArgs e)
    {
      base.OnPreRender(e);
      PopulateMembersGridView();
    }

    protected void ButtonAddSelection_Click(object sender, EventArgs e)
    {
      // Skips principals that List.Contains already finds, so adding the same person twice has no
      // effect.
      CurrentMembers.AddRange(UserGroupSearcher.SelectedMembers.Where(p => !CurrentMembers.Contains(p)));
      this.RequestUpdate();
    }

    protected void ButtonRemoveSelection_Click(object sender, EventArgs e)
    {
      foreach (string name in MembersGridView.GetSelectedFieldValues("FullName"))
      {
        // For each selected name the first principal with that FullName is removed; when none
        // matches, Find returns null and Remove does nothing.
        CurrentMembers.Remove(CurrentMembers.Find(p => p.FullName == name));
      }
      this.RequestUpdate();
    }

    protected void CustomOk_Click(object sender, EventArgs e)
    {
      // Hands over the state-pocket list itself rather than a copy.
      InvokeClosed(new MembersSelectedEventArgs { Action = MembersSelectedEventArgs.MembersSelectedAction, Members = CurrentMembers });
    }

    protected void CustomCancel_Click(object sender, EventArgs e)
    {
      InvokeClosed(new MembersSelectedEventArgs { Action = ModalPopupClosedEventArgs.CommonActions.Cancel });
    }

    public override void Prepare(ModalPopupDisplayArgs displayArgs)
    {
      if (displayArgs == null)
      {
        throw new ArgumentNullException("displayArgs");
      }

      SelectMembersDisplayArgs args = (SelectMembersDisplayArgs)displayArgs;
      DisplayArgs = args;
    }

    public void PopulateMembersGridView()
    {
      MembersGridView.DataSource = CurrentMembers;
      MembersGridView.DataBind();
    }
  }

  [Serializable]
  public class MembersSelectedEventArgs : ModalPopupClosedEventArgs
  {
    public static string MembersSelectedAction { get { return "MembersSelected"; } }

    public List<SecurityPrincipal> Members { get; set; }
  }

  [Serializable]
  public class SelectMembersDisplayArgs : ModalPopupDisplayArgs
  {
    public List<SecurityPrincipal> CurrentMembers { get; set; }

    public string MembersTitle { get; set; }

    public GarmeFen.Core.Security.MemberVisibility MemberVisibility { get; set; }

    public GarmeFen.Core.Security.Organization Organization { get; set; }
  }
}
