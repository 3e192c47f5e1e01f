<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.ScheduledEvents.ScheduledEventView" %>
<%@ Register TagPrefix="uc" Namespace="GarmeFen.Portal.Controls.UserControls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="dxe" Namespace="DevExpress.Web.ASPxEditors" Assembly="DevExpress.Web.v10.2" %>
<%-- The scheduled event designer: the controls ScheduledEventView binds (the time zone, start time and date, the recurrence
     pattern, whose values GetRecurrenceEvent reads, and the end of the recurrence). --%>
<div id="TimeZoneWrapper" runat="server">
    <asp:DropDownList ID="TimeZone" runat="server" OnSelectedIndexChanged="TimeZone_OnSelectedIndexChanged" />
</div>
<div>
    <uc:SpinEdit ID="Hours" runat="server" />
    <uc:SpinEdit ID="Minutes" runat="server" />
    <asp:DropDownList ID="AmPm" runat="server" />
    <dxe:ASPxDateEdit ID="StartDate" runat="server" />
</div>
<asp:RadioButtonList ID="recurrenceType" runat="server">
    <asp:ListItem Value="daily" Selected="true" />
    <asp:ListItem Value="weekly" />
    <asp:ListItem Value="monthly" />
    <asp:ListItem Value="yearly" />
</asp:RadioButtonList>
<div>
    <asp:RadioButton ID="EveryNDays" runat="server" GroupName="daily" Checked="true" />
    <uc:SpinEdit ID="NDays" runat="server" />
    <asp:RadioButton ID="EveryWeekday" runat="server" GroupName="daily" />
</div>
<div>
    <uc:SpinEdit ID="NWeeks" runat="server" />
    <asp:CheckBoxList ID="DaysOfWeek" runat="server" />
</div>
<div>
    <asp:RadioButton ID="NDayNMonths" runat="server" GroupName="monthly" Checked="true" />
    <uc:SpinEdit ID="Day" runat="server" />
    <uc:SpinEdit ID="DayOfNMonths" runat="server" />
    <asp:RadioButton ID="WeeklyMonthly" runat="server" GroupName="monthly" />
    <asp:DropDownList ID="MonthlyOnWeek" runat="server" />
    <asp:DropDownList ID="MonthlyWeekdays" runat="server" />
    <uc:SpinEdit ID="NMonths" runat="server" />
</div>
<div>
    <asp:RadioButton ID="YearlyOnDate" runat="server" GroupName="yearly" Checked="true" />
    <asp:DropDownList ID="YearlyOnMonth" runat="server" />
    <uc:SpinEdit ID="DayOfMonth" runat="server" />
    <asp:RadioButton ID="YearlyOnThe" runat="server" GroupName="yearly" />
    <asp:DropDownList ID="YearlyOnWeek" runat="server" />
    <asp:DropDownList ID="YearlyWeekdays" runat="server" />
    <asp:DropDownList ID="YearlyOnTheMonth" runat="server" />
</div>
<div>
    <asp:RadioButton ID="NoEndDate" runat="server" GroupName="end" />
    <asp:RadioButton ID="OccurrenceCount" runat="server" GroupName="end" />
    <uc:SpinEdit ID="Occurrences" runat="server" />
    <asp:RadioButton ID="EndByDate" runat="server" GroupName="end" />
    <dxe:ASPxDateEdit ID="EndDate" runat="server" />
</div>
