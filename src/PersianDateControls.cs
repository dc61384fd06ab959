/*
 * Server-side controls for choosing and showing Persian (Solar Hijri) dates, converting to and
 * from DateTime through Convertor. PersianDateCalendar stores the chosen date as a yyyy/mm/dd
 * string in a hidden field. When rendered, it writes a frame div and a JavaScript block that draws
 * the month grid into that frame and writes clicked dates back into the field. Each generated
 * JavaScript name is prefixed with the control's ClientID plus '$', so the prefixed functions
 * share only their own prefixed globals. PersianDateLabel shows a DateTime as formatted Persian
 * text and keeps the DateTime in ViewState.
 */
#region Using

using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

#endregion

#region PersianDateCalendar WebControl

namespace PersianDateControls
{
    /// <summary>
    /// Supplies the design-surface preview for PersianDateCalendar.
    /// </summary>
    internal sealed class CalendarDesigner : System.Web.UI.Design.ControlDesigner
    {
        public override string GetDesignTimeHtml()
        {
            // Draws a solid box 7 day-widths wide and 9 day-heights tall; with the defaults of 50
            // and 18 that is 350px by 162px.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "<div style=\"width: {0}px; height: {1}px; BACKGROUND-COLOR: #0099ff;\" />",
                ((PersianDateCalendar)this.Component).CalendarDayWidth * 7, ((PersianDateCalendar)this.Component).CalendarDayHeight * 9);
        }
    }

    [Designer(typeof(CalendarDesigner))]
    [ToolboxData("<{0}:PersianDateCalendar runat=server></{0}:PersianDateCalendar>")]
    [ToolboxBitmap(typeof(System.Web.UI.WebControls.Calendar))]
    [Themeable(true)]
    public sealed class PersianDateCalendar : HiddenField
    {
        /// <summary>
        /// Spliced unquoted into a JavaScript array literal, so it must be comma-separated column
        /// indexes as IsForbiden compares them; null yields an empty array.
        /// </summary>
        private string forbidenWeekDays;
        /// <summary>
        /// Also spliced raw into an array literal and must read as [year,month,day] triples, where
        /// 0 in any position matches every value.
        /// </summary>
        private string forbidenDates;

        /// <summary>
        /// The CSS class names below are each wrapped in single quotes in the script, so a value
        /// containing a quote would end the JavaScript string early.
        /// </summary>
        private string frameCSS;
        private string headerCSS;
        private string footerCSS;
        private string calendarCSS;
        private string weekDayCSS;
        private string workDayCSS;
        private string forbidenCSS;
        private string selectedCSS;

        /// <summary>
        /// Pixel sizes of one day cell; they also set the popup frame width (7 cells) and the
        /// designer preview size.
        /// </summary>
        private int calendarDayWidth = 50;
        private int calendarDayHeight = 18;
        /// <summary>
        /// Inserted as-is between brackets to form the script's month-name array, so it must stay a
        /// comma-separated list of quoted strings, twelve of them, because the script indexes it by
        /// month minus 1.
        /// </summary>
        private string monthsName = "'فروردین','اردیبهشت','خرداد','تیر','مرداد','شهریور','مهر','آبان','آذر','دی','بهمن','اسفند'";
        private string weekDaysName = "'شنبه','یکشنبه','دوشنبه','سه شنبه','چهارشنبه','پنجشنبه','جمعه'";
        /// <summary>
        /// Rendered as a lowercase true/false literal; when true, picking a date submits the page
        /// form instead of redrawing the picker.
        /// </summary>
        private bool autoPostBack = false;

        [Category("Behavior")]
        [DefaultValue(false)]
        public bool AutoPostBack
        {
            get { return this.autoPostBack; }
            set { this.autoPostBack = value; }
        }

        public override string Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // Only values that Convertor.ToGregorianDate accepts are stored; any other
                // assignment is ignored and the previous value remains.
                if (Convertor.ToGregorianDate(value) != null)
                    base.Value = value;
            }
        }

        /// <summary>
        /// Exposes the stored string as the result of Convertor.ToGregorianDate.
        /// </summary>
        public object DateValue
        {
            get
            {
                return Convertor.ToGregorianDate(base.Value);
            }
            set
            {
                // A non-null value that is not a DateTime clears the field; null or a DateTime
                // goes through Convertor.ToPersianDate. This writes base.Value directly, so the
                // check in the Value setter is not applied.
                base.Value = (value != null && !(value is DateTime))
                    ? string.Empty : Convertor.ToPersianDate((DateTime?)value);
            }
        }

        [Category("Setting")]
        [DefaultValue(50)]
        public int CalendarDayWidth
        {
            get { return this.calendarDayWidth; }
            set { this.calendarDayWidth = value; }
        }

        [Category("Setting")]
        [DefaultValue(18)]
        public int CalendarDayHeight
        {
            get { return this.calendarDayHeight; }
            set { this.calendarDayHeight = value; }
        }

        [Category("Setting")]
        [DefaultValue("'فروردین','اردیبهشت','خرداد','تیر','مرداد','شهریور','مهر','آبان','آذر','دی','بهمن','اسفند'")]
        public string MonthsName
        {
            get { return this.monthsName; }
            set { this.monthsName = value; }
        }

        [Category("Setting")]
        [DefaultValue("'شنبه','یکشنبه','دوشنبه','سه شنبه','چهارشنبه','پنجشنبه','جمعه'")]
        public string WeekDaysName
        {
            get { return this.weekDaysName; }
            set { this.weekDaysName = value; }
        }

        [Category("Setting")]
        public string ForbidenWeekDays
        {
            get { return this.forbidenWeekDays; }
            set { this.forbidenWeekDays = value; }
        }

        [Category("Setting")]
        public string ForbidenDates
        {
            get { return this.forbidenDates; }
            set { this.forbidenDates = value; }
        }

        [Category("Appearance")]
        public string FrameCSS
        {
            get { return this.frameCSS; }
            set { this.frameCSS = value; }
        }

        [Category("Appearance")]
        public string HeaderCSS
        {
            get { return this.headerCSS; }
            set { this.headerCSS = value; }
        }

        [Category("Appearance")]
        public string FooterCSS
        {
            get { return this.footerCSS; }
            set { this.footerCSS = value; }
        }

        [Category("Appearance")]
        public string CalendarCSS
        {
            get { return this.calendarCSS; }
            set { this.calendarCSS = value; }
        }

        [Category("Appearance")]
        public string WeekDayCSS
        {
            get { return this.weekDayCSS; }
            set { this.weekDayCSS = value; }
        }

        [Category("Appearance")]
        public string WorkDayCSS
        {
            get { return this.workDayCSS; }
            set { this.workDayCSS = value; }
        }

        [Category("Appearance")]
        public string ForbidenCSS
        {
            get { return this.forbidenCSS; }
            set { this.forbidenCSS = value; }
        }

        [Category("Appearance")]
        public string SelectedCSS
        {
            get { return this.selectedCSS; }
            set { this.selectedCSS = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Writes the hidden input first, so its client id exists when the script at the end
            // looks it up with document.getElementById.
            base.Render(writer);

            // The picker frame id is ClientID plus '$Frame'; the script's final call passes this
            // id to ShowDatePicker.
            writer.Write("<div id=\"{0}$Frame\" />", this.ClientID);

            System.Globalization.PersianCalendar persianCalendar = new System.Globalization.PersianCalendar();

            string globalScriptBlock = "//Scripts generated by ASP.NET 2.0 Control: *Persian Date Controls*\n//Free Download Available on http://www.calendar-vendor.example\n";

            // Today's Persian year, month and day are taken from the server clock and seed three
            // sets of script variables: current (the month on display), selected (the highlighted
            // date) and this (today, used by the footer link).
            DateTime now = DateTime.Now;
            // Doubled braces leave a literal {0} in the text after formatting; the Replace call
            // below then turns each one into the ClientID prefix.
            globalScriptBlock += string.Format("var {{0}}currentYear = {0};"
                + "var {{0}}currentMonth = {1};"
                + "var {{0}}currentDay = {2};"
                + "var {{0}}selectedYear = {0};"
                + "var {{0}}selectedMonth = {1};"
                + "var {{0}}selectedDay = {2};"
                + "var {{0}}thisYear = {0};"
                + "var {{0}}thisMonth = {1};"
                + "var {{0}}thisDay = {2};",
                persianCalendar.GetYear(now), persianCalendar.GetMonth(now), persianCalendar.GetDayOfMonth(now));

            // Month and weekday names and the forbidden lists go between brackets without quoting,
            // so these properties must already be valid JavaScript list contents.
            globalScriptBlock += string.Format("var {{0}}monthName = [{0}];"
                + "var {{0}}weekDayName = [{1}];"
                + "var {{0}}forbidenDays = [{2}];"
                + "var {{0}}forbidenDates = [{3}];"
                + "var {{0}}dayWidth = {4};"
                + "var {{0}}dayHeight = {5};",
                this.monthsName, this.weekDaysName, this.forbidenWeekDays, this.forbidenDates, this.calendarDayWidth, this.calendarDayHeight);

            globalScriptBlock += string.Format("var {{0}}pickerCSS = '{0}';"
                + "var {{0}}headerCSS = '{1}';"
                + "var {{0}}footerCSS = '{2}';"
                + "var {{0}}calendarCSS = '{3}';"
                + "var {{0}}weekDayCSS = '{4}';"
                + "var {{0}}workDayCSS = '{5}';"
                + "var {{0}}forbidenCSS = '{6}';"
                + "var {{0}}selectedCSS = '{7}';",
                this.frameCSS, this.headerCSS, this.footerCSS, this.calendarCSS, this.weekDayCSS, this.workDayCSS, this.forbidenCSS, this.selectedCSS);

            // The two variables declared without values are set by ShowDatePicker to the input box
            // and frame elements.
            globalScriptBlock += string.Format("var {{0}}dateBox;var {{0}}datePickerFrame;var {{0}}autoPostBack = {0};", this.autoPostBack.ToString().ToLower());
            // Runs after all string.Format calls, because a literal {0} at format time would be
            // taken as a format placeholder.
            globalScriptBlock = globalScriptBlock.Replace("{0}", this.ClientID + "$");

            // Reads the box value if IsDateValid accepts it, otherwise uses today, then makes the
            // frame visible and draws it. A leading zero in month or day is dropped before
            // parseInt, so '07' is read from the character '7'.
            string scriptBlock = "function {0}ShowDatePicker(dateBoxID, datePickerFrameID) {"
            + " {0}dateBox = document.getElementById(dateBoxID);"
            + " {0}datePickerFrame = document.getElementById(datePickerFrameID);"
            + " if ({0}IsDateValid({0}dateBox.value))"
            + " {0}ChangeDate(parseInt({0}dateBox.value.substring(0, 4)), parseInt(({0}dateBox.value.substring(5, 6) != '0' ? {0}dateBox.value.substring(5, 7) : {0}dateBox.value.substring(6, 7)), 10), parseInt(({0}dateBox.value.substring(8, 9) != '0' ? {0}dateBox.value.substring(8, 10) : {0}dateBox.value.substring(9, 10)), 10));"
            + " else {0}ChangeDate({0}thisYear, {0}thisMonth, {0}thisDay);"
            + " {0}datePickerFrame.style.width = {0}dayWidth * 7;"
            + " {0}datePickerFrame.style.visibility = 'visible';"
            + " {0}RenderDatePicker();"
            + " } ";
            // Accepts only 10 characters with '/' at positions 4 and 7 and digits elsewhere, then
            // range-checks the parts, which JavaScript compares as numbers: year 1000–9999, month
            // 1–12, day 1–31, at most 30 from month 7 on, and day 30 of month 12 only when IsLeap
            // holds.
            scriptBlock += "function {0}IsDateValid(currentDate) {"
            + " if (currentDate.length != 10) return false;"
            + " for (var index = 0; index < currentDate.length; index++)"
            + " if ((currentDate.substring(index, index + 1) != '/' && (index == 4 || index == 7)) || ((index != 4 && index != 7) && isNaN(parseInt(currentDate.substring(index, index + 1))))) return false;"
            + " var year = (currentDate.substring(0, 4));"
            + " var month = (currentDate.substring(5, 7));"
            + " var day = (currentDate.substring(8, 10));"
            + " if ((year < 1000) || (year > 9999)) return false;"
            + " if ((month < 1) || (month > 12)) return false;"
            + " if ((day < 1) || (day > 31)) return false;"
            + " if ((month > 6) && (day > 30)) return false;"
            + " if ((!{0}IsLeap(year)) && (month == 12) && (day == 30)) return false;"
            + " return true; } ";
            // Rebuilds the whole picker each time: a header with year and month arrows and the
            // shown month name, the day grid, and a footer link that selects today. All of this
            // replaces the frame's innerHTML.
            scriptBlock += "function {0}RenderDatePicker() {"
            + " var footerHTML;"
            + " var headerHTML;"
            + " var calendarHTML;"
            + " headerHTML = '<table style=\"width:100%;\" class=\"' + {0}headerCSS + '\"><tr>';"
            + " headerHTML += '<td style=\"width:10px;\"><span title=\"سال بعد\" style=\"cursor:hand;\" onclick=\"{0}ChangeYear(+1);\">«</span></td>';"
            + " headerHTML += '<td style=\"width:10px;\"><span title=\"ماه بعد\" style=\"cursor:hand;\" onclick=\"{0}ChangeMonth(+1);\">‹</span></td>';"
            + " headerHTML += '<td><span title=\"ماه جاری\">' + {0}monthName[{0}currentMonth - 1] + ' - ' + {0}currentYear + '</span></td>';"
            + " headerHTML += '<td style=\"width:10px;\"><span title=\"ماه قبل\" style=\"cursor:hand;\" onclick=\"{0}ChangeMonth(-1);\">›</span></td>';"
            + " headerHTML += '<td style=\"width:10px;\"><span title=\"سال قبل\" style=\"cursor:hand;\" onclick=\"{0}ChangeYear(-1);\">»</span></td>';"
            + " headerHTML += '</tr></table>';";

            scriptBlock += " footerHTML = '<table style=\"width:100%;\" class=\"' + {0}footerCSS + '\"><tr>';"
            + " footerHTML += '<td><span title=\"انتخاب روز جاری\" style=\"cursor:hand;\" onclick=\"{0}ChangeSlectedDate(' + {0}thisYear + ', ' + {0}thisMonth + ', ' + {0}thisDay + ');\">امروز ' + {0}thisDay + ' ' + {0}monthName[{0}thisMonth - 1] + ' ' + {0}thisYear + '</span></td>';"
            + " footerHTML += '</tr></table>';"
            + " calendarHTML = '<table cellpadding=\"0\" cellspacing=\"0\">' + {0}RenderCalendar() + '</table>';"
            + " {0}datePickerFrame.innerHTML = '<table style=\"direction:ltr; text-align: center;\" class=\"' + {0}pickerCSS + '\"><tr><td>' + headerHTML + '</td></tr><tr><td>' + calendarHTML + '</td></tr><tr><td>' + footerHTML + '</td></tr></table>'; } ";

            // Each new cell is prepended to its row, so column 0 ends up rightmost and the grid
            // reads right to left. monthDayIndex stays 0 until the column equals
            // GetMonthStartDay's result, then counts up one per cell. Cells at 0 or past the
            // month's length are blank. A forbidden day gets forbidenCSS and no click handler;
            // otherwise the selected date gets selectedCSS and other days get workDayCSS. Once the
            // last day is written, weekIndex is advanced an extra step on top of the loop's own
            // increment.
            scriptBlock += "function {0}RenderCalendar() {"
            + " var result = '<tr>';"
            + " var weekResult = '';"
            + " var monthDayIndex = 0;"
            + " var monthStartDay = {0}GetMonthStartDay({0}currentYear, {0}currentMonth);"
            + " var monthDays = {0}GetMonthDays({0}currentYear, {0}currentMonth);"
            + " var isForbiden;"

            + " for (dayIndex = 0; dayIndex < 7; dayIndex++) weekResult = '<td class=\"' + {0}weekDayCSS + '\"><span>' + {0}weekDayName[dayIndex] + '</span></td>' + weekResult;"
            + " result += weekResult + '</tr>';"

            + " for (weekIndex = 0; weekIndex < 6; weekIndex++)"
            + " {"
            + " result += '<tr>';"
            + " weekResult = '';"

            + " for (dayIndex = 0; dayIndex < 7; dayIndex++)"
            + " {"
            + " if (monthDayIndex == 0) { if (monthStartDay == dayIndex) monthDayIndex++; } else monthDayIndex++;"

            + " if (monthDayIndex == 0 || monthDayIndex > monthDays)"
            + " weekResult = '<td class=\"' + {0}calendarCSS + '\" style=\"width:' + {0}dayWidth + 'px;height:' + {0}dayHeight + 'px;\" >&nbsp;</td>' + weekResult;"
            + " else"
            + " {"
            + " isForbiden = {0}IsForbiden({0}currentYear, {0}currentMonth, monthDayIndex, dayIndex);"
            + " weekResult = '<td class=\"' + (isForbiden ? {0}forbidenCSS : ({0}currentYear == {0}selectedYear && {0}currentMonth == {0}selectedMonth && monthDayIndex == {0}selectedDay ? {0}selectedCSS : {0}workDayCSS)) + '\" style=\"width:' + {0}dayWidth + 'px;height:' + {0}dayHeight + 'px;\">' + (monthDayIndex <= monthDays && monthDayIndex != 0 ? '<span title=\"' + {0}GetStringDate({0}currentYear, {0}currentMonth, monthDayIndex) + '\" ' + (isForbiden ? '' : 'style=\"cursor:hand;\" onclick=\"{0}ChangeSlectedDate(' + {0}currentYear + ', ' + {0}currentMonth + ', ' + monthDayIndex + ');\"') + '>' + monthDayIndex + '</span>' : '') + '</td>' + weekResult;"
            + " }"
            + " }"

            + " result += weekResult + '</tr>';"

            + " if (monthDayIndex >= monthDays) weekIndex++;"
            + " }"
            + " return result; } ";

            // Weekday rules are checked first, then date triples, where 0 matches anything; for
            // example [0,1,1] matches day 1 of month 1 in every year.
            scriptBlock += "function {0}IsForbiden(year, month, day, weekDay) {"
            + " for (var index = 0; index < {0}forbidenDays.length; index++)"
            + " if ({0}forbidenDays[index] == weekDay) return true;"

            + " for (index = 0; index < {0}forbidenDates.length; index++)"
            + " if ({0}forbidenDates[index][0] == year || {0}forbidenDates[index][0] == 0)"
            + " if ({0}forbidenDates[index][1] == month || {0}forbidenDates[index][1] == 0)"
            + " if ({0}forbidenDates[index][2] == day || {0}forbidenDates[index][2] == 0)"
            + " return true;"

            + " return false; } ";
            // Starts from 4, adds 2 for each leap year and 1 for each other year over year % 231
            // years, then adds the lengths of the earlier months, and reduces modulo 7 to a grid
            // column. For year 1, month 1: IsLeap(0) is false, giving 5, and 5 % 7 = 5.
            scriptBlock += "function {0}GetMonthStartDay(year, month) {"
            + " var yearStartDay = 4;"
            + " var yearIndex = year % 231;"
            + " for (index = 1; index <= yearIndex; index++)"
            + " yearStartDay += ({0}IsLeap(index - 1) ? 2 : 1);"
            + " for (index = 1; index < month; index++)"
            + " yearStartDay += {0}GetMonthDays(year, index);"
            + " return yearStartDay % 7; } ";

            // A year counts as leap when year % 33 is one of the eight listed remainders.
            // GetMonthDays, GetMonthStartDay and IsDateValid all use this test.
            scriptBlock += "function {0}IsLeap(year) {var yearIndex = year % 33;"
            + " return ((yearIndex == 1) || (yearIndex == 5) || (yearIndex == 9) || (yearIndex == 13) || (yearIndex == 17) || (yearIndex == 22) || (yearIndex == 26) || (yearIndex == 30)); } ";

            // The page form's name is written in as a bare script identifier that is sent
            // submit(). Page.Form must therefore be non-null when rendering. Without auto
            // post-back the picker is redrawn to show the new selection.
            scriptBlock += string.Format("function {{0}}HideDatePicker() {{ if ({{0}}autoPostBack) {0}.submit(); else {{0}}RenderDatePicker(); }} ", this.Page.Form.Name);

            // Months 1–6 have 31 days, 7–11 have 30, and month 12 has 29, or 30 in a leap year.
            scriptBlock += "function {0}GetMonthDays(year, month) { if (month >= 1 && month <= 6) return 31; if (month >= 7 && month <= 11) return 30; if (!{0}IsLeap(year)) return 29; return 30; } ";
            // A click sets both the displayed and selected date, writes the padded string into the
            // hidden input, then submits or redraws.
            scriptBlock += "function {0}ChangeSlectedDate(year, month, day) { {0}ChangeDate(year, month, day); {0}dateBox.value = {0}GetStringDate(year, month, day); {0}HideDatePicker(); } ";
            scriptBlock += "function {0}ChangeDate(year, month, day) { {0}currentYear = {0}selectedYear = year; {0}currentMonth = {0}selectedMonth = month; {0}currentDay = {0}selectedDay = day; } ";
            // Zero-pads month and day so the result matches IsDateValid's fixed layout; month 3,
            // day 9 give '03' and '09'.
            scriptBlock += "function {0}GetStringDate(year, month, day) { var result = ''; result += year + '/'; if (month >= 1 && month <= 9) result += '0'; result += month + '/'; if (day >= 1 && day <= 9) result += '0'; result += day; return result; } ";
            // Wraps around at 999 and 10000 to stay inside IsDateValid's 1000–9999 year range.
            scriptBlock += "function {0}ChangeYear(count) { {0}currentYear += count; if ({0}currentYear == 999) {0}currentYear = 9999; if ({0}currentYear == 10000) {0}currentYear = 1000; {0}RenderDatePicker(); } ";
            // Moving past month 12 or before month 1 carries into the year through ChangeYear and
            // resets the month to 1 or 12.
            scriptBlock += "function {0}ChangeMonth(count) { {0}currentMonth += count; if ({0}currentMonth == 13) { {0}ChangeYear(+1); {0}currentMonth = 1; } if ({0}currentMonth == 0) { {0}ChangeYear(-1); {0}currentMonth = 12; } {0}RenderDatePicker(); } ";
            // Opens the picker as soon as the script loads, passing the hidden input's id and the
            // frame id.
            scriptBlock += string.Format("{{0}}ShowDatePicker('{0}', '{0}$Frame');", this.ClientID);
            scriptBlock = scriptBlock.Replace("{0}", this.ClientID + "$");

            // Declarations are written before the functions and the opening call in one script
            // element, so every variable exists when ShowDatePicker runs.
            writer.Write(string.Format("\n<script type=\"text/javascript\" >\n{0}\n{1}\n</script>\n", globalScriptBlock, scriptBlock));

            writer.Write("</div>");
        }
    }
    #endregion

    [DefaultProperty("DateValue")]
    [ToolboxData("<{0}:PersianDateLabel runat=server></{0}:PersianDateLabel>")]
    [ToolboxBitmap(typeof(System.Web.UI.WebControls.Label))]
    public sealed class PersianDateLabel : Label
    {
        [Category("DateControl")]
        [DefaultValue(DateFormat.None)]
        public DateFormat DateFormat
        {
            // Unset means DateFormat.None; when FormatString is empty, DateValue uses this to get
            // a format through Convertor.GetFormatString.
            get { return this.ViewState["DateFormat"] == null ? DateFormat.None : (DateFormat)this.ViewState["DateFormat"]; }
            set { this.ViewState["DateFormat"] = value; }
        }

        public override string Text
        {
            get
            {
                // With no HttpContext (as on a design surface), an empty label shows its ID in
                // brackets so it stays visible.
                if (string.IsNullOrEmpty(base.Text) && this.Context == null)
                    return string.Format("[{0}]", this.ID);
                else
                    return base.Text;
            }
            set
            {
                // Only parseable dates or the empty string are accepted; anything else leaves Text
                // and DateValue unchanged.
                if (Convertor.ToGregorianDate(value) != null || value == string.Empty)
                {
                    base.Text = value;
                    // Keeps DateValue in step with Text by storing the parsed result; for an empty
                    // string this is whatever Convertor returns for it.
                    this.ViewState["DateValue"] = Convertor.ToGregorianDate(value);
                }
            }
        }

        [Category("DateControl")]
        public object DateValue
        {
            get { return this.ViewState["DateValue"]; }
            set
            {
                // An explicit FormatString takes priority over the one derived from DateFormat.
                string formatString = this.FormatString;
                if (formatString == string.Empty) formatString = Convertor.GetFormatString(this.DateFormat);

                // A non-null value that is not a DateTime blanks the text; null or a DateTime is
                // formatted through Convertor.ToPersianDate.
                base.Text = (value != null && !(value is DateTime))
                    ? string.Empty : Convertor.ToPersianDate((DateTime?)value, formatString);
                // The 'as' cast stores null for anything that is not a DateTime, so a rejected
                // value also clears DateValue.
                this.ViewState["DateValue"] = value as DateTime?;
            }
        }

        [Category("DateControl")]
        public string FormatString
        {
            // Unset reads as the empty string, which makes DateValue fall back to DateFormat.
            get { return this.ViewState["FormatString"] == null ? string.Empty : (string)this.ViewState["FormatString"]; }
            set { this.ViewState["FormatString"] = value; }
        }
    }
}
