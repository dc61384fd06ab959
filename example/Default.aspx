<%@ Page Language="C#" %>
<%@ Register Assembly="PersianDateControls" Namespace="PersianDateControls" TagPrefix="pdc" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack) TodayLabel.DateValue = DateTime.Now;
    }

    protected void ShowButton_Click(object sender, EventArgs e)
    {
        Result.Text = string.Format("DateTextBox.DateValue: {0:yyyy-MM-dd}<br />DateCalendar.DateValue: {1:yyyy-MM-dd}",
            DateTextBox.DateValue, DateCalendar.DateValue);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Persian Date Controls</title>
    <style>.picker { background: white; border: 1px solid gray; }</style>
</head>
<body dir="rtl">
    <form id="form1" runat="server">
        <pdc:PersianDateScriptManager ID="DateScriptManager" runat="server" MaxAcceptedYear="1499" ForbidenWeekDays="6" FrameCSS="picker" />
        <p>امروز: <pdc:PersianDateLabel ID="TodayLabel" runat="server" DateFormat="LongDate" /></p>
        <pdc:PersianDateTextBox ID="DateTextBox" runat="server" ShowPickerOnEvent="OnClick" IconUrl="~/icon.png" />
        <pdc:PersianDateValidator ID="DateValidator" runat="server" ControlToValidate="DateTextBox" />
        <pdc:PersianDateCalendar ID="DateCalendar" runat="server" ForbidenWeekDays="6" />
        <asp:Button ID="ShowButton" runat="server" Text="Show" OnClick="ShowButton_Click" />
        <p><asp:Literal ID="Result" runat="server" /></p>
    </form>
</body>
</html>
