/*
 * Emits a client script block that configures and supplies a Persian-calendar date picker. Every
 * property is kept in ViewState and falls back to a fixed default when unset. Render turns today's
 * Persian date, the name lists, the forbidden days and dates, the cell size, the accepted year
 * range and the CSS class names into JavaScript global variables. It then appends the picker
 * function script read from the assembly's resources, so the picker script can read those globals.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.ComponentModel;
using System.Drawing;

namespace PersianDateControls
{
    /// <summary>
    /// کنترل مدیریت اسکریپت برای تقویم تاریخ شمسی
    /// </summary>
    [Themeable(true)]
    [Designer(@"PersianDateControls.ScriptManagerDesigner")]
    [ToolboxData("<{0}:PersianDateScriptManager runat=server></{0}:PersianDateScriptManager>")]
    [ToolboxBitmap(typeof(Literal))]
    public sealed class PersianDateScriptManager : Control
    {
        #region Main Settings
        /// <summary>
        /// Written as minAcceptedYear. An unset ViewState entry reads as 1300, the same as the
        /// DefaultValue attribute, so the designer treats it as unchanged.
        /// </summary>
        [Category("Setting")]
        [DefaultValue(1300)]
        public int MinAcceptedYear
        {
            get { return (ViewState["MinAcceptedYear"] == null) ? 1300 : (int)ViewState["MinAcceptedYear"]; }
            set { ViewState["MinAcceptedYear"] = value; }
        }

        /// <summary>
        /// Upper bound paired with MinAcceptedYear, 1400 when unset; nothing here compares the two
        /// bounds.
        /// </summary>
        [Category("Setting")]
        [DefaultValue(1400)]
        public int MaxAcceptedYear
        {
            get { return (ViewState["MaxAcceptedYear"] == null) ? 1400 : (int)ViewState["MaxAcceptedYear"]; }
            set { ViewState["MaxAcceptedYear"] = value; }
        }

        /// <summary>
        /// Written as dayWidth, 50 when unset.
        /// </summary>
        [Category("Setting")]
        [DefaultValue(50)]
        public int CalendarDayWidth
        {
            get { return (ViewState["CalendarDayWidth"] == null) ? 50 : (int)ViewState["CalendarDayWidth"]; }
            set { ViewState["CalendarDayWidth"] = value; }
        }

        /// <summary>
        /// Written as dayHeight, 18 when unset.
        /// </summary>
        [Category("Setting")]
        [DefaultValue(18)]
        public int CalendarDayHeight
        {
            get { return (ViewState["CalendarDayHeight"] == null) ? 18 : (int)ViewState["CalendarDayHeight"]; }
            set { ViewState["CalendarDayHeight"] = value; }
        }

        /// <summary>
        /// Inserted raw between the brackets of monthName, so the value must already be a
        /// comma-separated list of quoted JavaScript strings, as the twelve-entry default is.
        /// </summary>
        [Category("Setting")]
        [DefaultValue(@"'فروردین','اردیبهشت','خرداد','تیر','مرداد','شهریور','مهر','آبان','آذر','دی','بهمن','اسفند'")]
        public string MonthsName
        {
            get { return (ViewState["MonthsName"] == null) ? @"'فروردین','اردیبهشت','خرداد','تیر','مرداد','شهریور','مهر','آبان','آذر','دی','بهمن','اسفند'" : (string)ViewState["MonthsName"]; }
            set { ViewState["MonthsName"] = value; }
        }

        /// <summary>
        /// Inserted the same raw way into weekDayName; the default lists seven names beginning with
        /// Saturday.
        /// </summary>
        [Category("Setting")]
        [DefaultValue(@"'شنبه','یکشنبه','دوشنبه','سه شنبه','چهارشنبه','پنجشنبه','جمعه'")]
        public string WeekDaysName
        {
            get { return (ViewState["WeekDaysName"] == null) ? @"'شنبه','یکشنبه','دوشنبه','سه شنبه','چهارشنبه','پنجشنبه','جمعه'" : (string)ViewState["WeekDaysName"]; }
            set { ViewState["WeekDaysName"] = value; }
        }

        /// <summary>
        /// Inserted raw into forbidenDays with no default, so an unset or empty value produces an
        /// empty JavaScript array.
        /// </summary>
        [Category("Setting")]
        public string ForbidenWeekDays
        {
            get { return (ViewState["ForbidenWeekDays"] == null) ? string.Empty : (string)ViewState["ForbidenWeekDays"]; }
            set { ViewState["ForbidenWeekDays"] = value; }
        }

        /// <summary>
        /// Inserted raw into forbidenDates; unset gives an empty array as well.
        /// </summary>
        [Category("Setting")]
        public string ForbidenDates
        {
            get { return (ViewState["ForbidenDates"] == null) ? string.Empty : (string)ViewState["ForbidenDates"]; }
            set { ViewState["ForbidenDates"] = value; }
        }
        #endregion

        #region Appearance

        /// <summary>
        /// Written to the variable pickerCSS; this and the other class names go inside single
        /// quotes, and an unset value gives an empty quoted string.
        /// </summary>
        [Category("Appearance")]
        public string FrameCSS
        {
            get { return (ViewState["FrameCSS"] == null) ? string.Empty : (string)ViewState["FrameCSS"]; }
            set { ViewState["FrameCSS"] = value; }
        }

        [Category("Appearance")]
        public string HeaderCSS
        {
            get { return (ViewState["HeaderCSS"] == null) ? string.Empty : (string)ViewState["HeaderCSS"]; }
            set { ViewState["HeaderCSS"] = value; }
        }

        [Category("Appearance")]
        public string FooterCSS
        {
            get { return (ViewState["FooterCSS"] == null) ? string.Empty : (string)ViewState["FooterCSS"]; }
            set { ViewState["FooterCSS"] = value; }
        }

        [Category("Appearance")]
        public string CalendarCSS
        {
            get { return (ViewState["CalendarCSS"] == null) ? string.Empty : (string)ViewState["CalendarCSS"]; }
            set { ViewState["CalendarCSS"] = value; }
        }

        [Category("Appearance")]
        public string WeekDayCSS
        {
            get { return (ViewState["WeekDayCSS"] == null) ? string.Empty : (string)ViewState["WeekDayCSS"]; }
            set { ViewState["WeekDayCSS"] = value; }
        }

        [Category("Appearance")]
        public string WorkDayCSS
        {
            get { return (ViewState["WorkDayCSS"] == null) ? string.Empty : (string)ViewState["WorkDayCSS"]; }
            set { ViewState["WorkDayCSS"] = value; }
        }

        [Category("Appearance")]
        public string ForbidenCSS
        {
            get { return (ViewState["ForbidenCSS"] == null) ? string.Empty : (string)ViewState["ForbidenCSS"]; }
            set { ViewState["ForbidenCSS"] = value; }
        }

        [Category("Appearance")]
        public string SelectedCSS
        {
            get { return (ViewState["SelectedCSS"] == null) ? string.Empty : (string)ViewState["SelectedCSS"]; }
            set { ViewState["SelectedCSS"] = value; }
        }
        #endregion

        #region Control Setting

        /// <summary>
        /// Writes only the script element and never calls base rendering, so the control has no
        /// visible markup of its own.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            //Merge All Settings
            System.Globalization.PersianCalendar persianCalendar = new System.Globalization.PersianCalendar();

            // Two JavaScript comment lines head the generated block.
            string customSetting = "//Scripts generated by ASP.NET 2.0 Control: *Persian Date Controls*\n" +
                                   "//Free Download Available on http://www.datecontrols.example\n";

            // Server local clock, so the client's starting date is the server's Persian date at
            // render time; the current, selected and this-day variables all start equal.
            DateTime now = DateTime.Now;
            customSetting +=
                string.Format(@"var currentYear = {0};var currentMonth = {1};var currentDay = {2};var selectedYear = {0};var selectedMonth = {1};var selectedDay = {2};var thisYear = {0};var thisMonth = {1};var thisDay = {2};",
                persianCalendar.GetYear(now), persianCalendar.GetMonth(now), persianCalendar.GetDayOfMonth(now));

            // String properties go in as they are, integers as plain numbers.
            customSetting +=
                string.Format(@"var monthName = [{0}];var weekDayName = [{1}];var forbidenDays = [{2}];var forbidenDates = [{3}];var dayWidth = {4};var dayHeight = {5};",
                MonthsName, WeekDaysName, ForbidenWeekDays, ForbidenDates, CalendarDayWidth, CalendarDayHeight);

            customSetting +=
                string.Format(@"var minAcceptedYear = {0};var maxAcceptedYear = {1};", MinAcceptedYear, MaxAcceptedYear);

            customSetting +=
                string.Format(@"var pickerCSS = '{0}';var headerCSS = '{1}';var footerCSS = '{2}';var calendarCSS = '{3}';var weekDayCSS = '{4}';var workDayCSS = '{5}';var forbidenCSS = '{6}';var selectedCSS = '{7}';",
                FrameCSS, HeaderCSS, FooterCSS, CalendarCSS, WeekDayCSS, WorkDayCSS, ForbidenCSS, SelectedCSS);

            // Picker state starts hidden with no date box or frame assigned, and is reset on every
            // page render.
            customSetting +=
                @"var isPickerVisible = false;var dateBox;var datePickerFrame;";

            //Load Date Picker Scripts
            System.Resources.ResourceManager resourceManager =
                new System.Resources.ResourceManager(@"PersianDateControls.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());
            
            // The picker functions come from the resource entry ScriptManagerFunctions, looked up
            // by base name in the executing assembly, and are written after the settings in the
            // same script element.
            string dateControlScript = (string)resourceManager.GetObject("ScriptManagerFunctions");

            writer.Write(string.Format("\n<script type=\"text/javascript\" >\n{0}\n{1}\n</script>\n", customSetting, dateControlScript));
        }
        #endregion
    }
}
