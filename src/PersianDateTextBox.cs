/*
 * Provides a single-line text box that holds a Persian date string and exposes it as a Gregorian
 * value, with optional client-side picker wiring. Text, DefaultDate and DateValue go through
 * Convertor, and text it cannot convert is dropped. At render time the control adds JavaScript
 * handlers that open the picker or fill in the default date on the chosen client events. It then
 * wraps the input in a one-row right-to-left table with an optional icon and a hidden frame div
 * whose id is the client id plus "$Frame".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace PersianDateControls
{
    /// <summary>
    /// رویدادهای ماوس یا کیبرد قابل استفاده در این کنترل
    /// </summary>
    public enum ClientEvent
    {
        /// <summary>
        /// هیچ
        /// </summary>
        None,
        /// <summary>
        /// رخ داد کلیک
        /// </summary>
        OnClick,
        /// <summary>
        /// رخ داد دوبارکلیک
        /// شد
        /// </summary>
        OnDoubleClick,
        /// <summary>
        /// یک کلید صفحه کلید فشار داده
        /// شد
        /// </summary>
        OnKeyPress,
        /// <summary>
        /// این کنترل متمرکز
        /// میگردد
        /// </summary>
        OnFocus,
        /// <summary>
        /// کلیک سمت راست ماوس رخ داده است
        /// </summary>
        OnRightClick
    }

    /// <summary>
    /// موقعیت نمایش تقویم را تعیین میکند
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// به سمت راست
        /// </summary>
        ToRight,
        /// <summary>
        /// به سمت چپ
        /// </summary>
        ToLeft
    }

    //فرمت های متدوال تاریخ
    public enum DateFormat { None, Default, LongDate, LongTime, ShortDate, ShortTime, FullDateTime }

    /// <summary>
    /// امکان انتخاب و ورود تاریخ شمسی و تبدیل آن به تاریخ میلادی را فراهم می نماید
    /// </summary>
    [Designer(@"PersianDateControls.TextBoxDesigner")]
    [ToolboxData("<{0}:PersianDateTextBox runat=server ></{0}:PersianDateTextBox>")]
    [ToolboxBitmap(typeof(TextBox))]
    [DefaultProperty("DateValue")]
    public sealed class PersianDateTextBox : TextBox
    {
        #region Property

        /// <summary>
        /// تاریخ میلادی انتخاب شده همراه با اطلاعات زمان
        /// </summary>
        [Category("DateControl")]
        public object DateValue
        {
            // Converts the current Persian text on every read; nothing is cached.
            get
            {
                return Convertor.ToGregorianDate(base.Text);
            }
            set
            {
                // Any value that is not a DateTime, including null, clears the text. A DateTime is
                // written through base.Text, so it skips the check in the Text override.
                base.Text = !(value is DateTime) ?
                            string.Empty : Convertor.ToPersianDate((DateTime)value);
            }
        }

        /// <summary>
        /// تاریخ پیش فرض به ازای فشار دادن دکمه تاریخ پیش فرض
        /// </summary>
        [Category("DateControl")]
        public string DefaultDate
        {
            get { return (ViewState["DefaultDate"] == null) ? string.Empty : (string)ViewState["DefaultDate"]; }
            // A string that Convertor cannot turn into a date is ignored and the previous default
            // stays. The stored string is later placed into client handlers as this.value.
            set { if (Convertor.ToGregorianDate(value).HasValue) ViewState["DefaultDate"] = value; }
        }

        /// <summary>
        /// مقدار "  غیر فعال" برای این ویژگی تعیین شده است
        /// </summary>
        [DefaultValue(AutoCompleteType.Disabled)]
        public override AutoCompleteType AutoCompleteType
        {
            // Overridden only to carry the Disabled DefaultValue; the constructor assigns that
            // value.
            get { return base.AutoCompleteType; }
            set { base.AutoCompleteType = value; }
        }

        /// <summary>
        /// فقط مقدار  "فقط تک خط" در این ویژگی پذیرفته می شود
        /// </summary>
        public override TextBoxMode TextMode
        {
            get { return base.TextMode; }
            // Ignores the assigned value and always stores SingleLine.
            set { base.TextMode = TextBoxMode.SingleLine; }
        }

        /// <summary>
        /// فقط مقدار و فرمت تاریخ شمسی در این ویژگی پذیرفته می گردد
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            // Accepts only convertible Persian dates or an empty string; anything else is silently
            // discarded and the previous text stays.
            set { if (Convertor.ToGregorianDate(value).HasValue || value == string.Empty) base.Text = value; }
        }

        /// <summary>
        /// حداکثر طول تاریخ شمسی به تعداد 10 کاراکتر تنظیم گردیده است
        /// </summary>
        [DefaultValue(10)]
        public override int MaxLength
        {
            get { return base.MaxLength; }
            // Always stores 10, whatever is assigned.
            set { base.MaxLength = 10; }
        }

        /// <summary>
        /// مشخص کردن استفاده یا عدم استفاده از تقویم بازشو
        /// </summary>
        [DefaultValue(true)]
        [Category("Appearance")]
        public bool UseDatePicker
        {
            // A missing ViewState entry counts as true.
            get { return ViewState["UseDatePicker"] == null || (bool)ViewState["UseDatePicker"]; }
            set { ViewState["UseDatePicker"] = value; }
        }

        /// <summary>
        /// مشخص کردن نمایش نشان تقویم در کنار تقویم بازشو
        /// </summary>
        [DefaultValue(true)]
        [Category("Appearance")]
        public bool ShowIcon
        {
            // Also true when unset. When it is false and no show event is chosen, right click
            // opens the picker instead (see Render).
            get { return ViewState["ShowIcon"] == null || (bool)ViewState["ShowIcon"]; }
            set { ViewState["ShowIcon"] = value; }
        }

        /// <summary>
        /// مشخص کردن آدرس نشان تقویم
        /// </summary>
        [DefaultValue("")]
        [Category("Appearance")]
        [UrlProperty]
        [Bindable(true)]
        [Editor("System.Web.UI.Design.ImageUrlEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public string IconUrl
        {
            // Turned into an application-relative URL by GetImageAddress when the icon is
            // rendered.
            get { return (ViewState["IconUrl"] == null) ? string.Empty : (string)ViewState["IconUrl"]; }
            set { ViewState["IconUrl"] = value; }
        }

        /// <summary>
        /// موقعیت نمایش تقویم را تعیین می نماید
        /// </summary>
        [DefaultValue(Direction.ToLeft)]
        [Category("Appearance")]
        public Direction PickerDirection
        {
            // ToLeft when unset. Render turns it into the frame cell's text direction and the
            // frame's alignment.
            get { return (ViewState["PickerDirection"] == null) ? Direction.ToLeft : (Direction)ViewState["PickerDirection"]; }
            set { ViewState["PickerDirection"] = value; }
        }

        /// <summary>
        /// مشخص کردن نمایش تقویم بالاتر از سایر عناصر صفحه
        /// </summary>
        [DefaultValue(false)]
        [Category("Appearance")]
        public bool ShowPickerOnTop
        {
            // When true, Render adds alwaysOnTop="true" to the input for the client script.
            get { return (ViewState["ShowPickerOnTop"] == null) ? false : (bool)ViewState["ShowPickerOnTop"]; }
            set { ViewState["ShowPickerOnTop"] = value; }
        }

        /// <summary>
        /// رویداد ماوس یا کیبرد که تقویم را نمایش می دهد
        /// </summary>
        [DefaultValue(ClientEvent.OnRightClick)]
        [Category("Appearance")]
        public ClientEvent ShowPickerOnEvent
        {
            // Keeps this event apart from SetDefaultDateOnEvent: choosing the event the other
            // already uses resets the other to None. Example: with SetDefaultDateOnEvent =
            // OnClick, setting this to OnClick leaves SetDefaultDateOnEvent at None.
            get { return (ViewState["ShowPickerOnEvent"] == null) ? ClientEvent.OnRightClick : (ClientEvent)ViewState["ShowPickerOnEvent"]; }
            set
            {
                if (value == this.SetDefaultDateOnEvent && this.SetDefaultDateOnEvent != ClientEvent.None)
                    this.SetDefaultDateOnEvent = ClientEvent.None;
                ViewState["ShowPickerOnEvent"] = value;
            }
        }

        /// <summary>
        /// رویداد ماوس یا کیبرد که تاریخ پیش فرض را در کنترل قرار می دهد
        /// </summary>
        [DefaultValue(ClientEvent.None)]
        [Category("Appearance")]
        public ClientEvent SetDefaultDateOnEvent
        {
            get { return (ViewState["SetDefaultDateOnEvent"] == null) ? ClientEvent.None : (ClientEvent)ViewState["SetDefaultDateOnEvent"]; }
            set
            {
                // Mirror rule. Since ShowPickerOnEvent defaults to OnRightClick, setting this to
                // OnRightClick clears the picker trigger to None. The nested setter assigns None,
                // so it never reaches back into this setter.
                if (value == this.ShowPickerOnEvent && ShowPickerOnEvent != ClientEvent.None)
                    ShowPickerOnEvent = ClientEvent.None;
                ViewState["SetDefaultDateOnEvent"] = value;
            }
        }

        #endregion

        #region Control Setting

        /// <summary>
        /// Sets both through the overrides so the stored values match their DefaultValue
        /// attributes.
        /// </summary>
        public PersianDateTextBox()
        {
            this.AutoCompleteType = AutoCompleteType.Disabled;
            this.MaxLength = 10;
        }

        /// <summary>
        /// Adds client attributes and handlers, then writes the input, wrapped in layout markup
        /// when the picker is on. Any exception replaces the whole output with a plain error
        /// message.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            try
            {
                // Tells the client script whether the picker may act: false for read-only or
                // disabled boxes, even though the handlers below are still attached.
                this.Attributes.Add("usedatepicker", ((this.ReadOnly) || (!this.Enabled)) ? "false" : "true");

                if (this.UseDatePicker)
                {
                    bool defaultPickerMode = false;

                    // autoPostBack and alwaysOnTop are flags for the client script and are added
                    // only when true.
                    if (this.AutoPostBack)
                        this.Attributes.Add("autoPostBack", "true");

                    if (this.ShowPickerOnTop)
                        this.Attributes.Add("alwaysOnTop", "true");

                    #region ShowPickerOnEvent Trigger

                    // Each case appends to any handler already in Attributes rather than replacing
                    // it, passing the input's client id and the frame div's id.
                    switch (this.ShowPickerOnEvent)
                    {
                        case ClientEvent.OnClick:
                            this.Attributes["onclick"] +=
                                string.Format(@"ShowDatePicker('{0}', '{0}$Frame');", this.ClientID);
                            break;
                        case ClientEvent.OnDoubleClick:
                            this.Attributes["ondblclick"] +=
                                string.Format(@"ShowDatePicker('{0}', '{0}$Frame');", this.ClientID);
                            break;
                        case ClientEvent.OnKeyPress:
                            this.Attributes["onkeypress"] +=
                                string.Format(@"ShowDatePicker('{0}', '{0}$Frame');", this.ClientID);
                            break;
                        case ClientEvent.OnFocus:
                            this.Attributes["onfocus"] +=
                                string.Format(@"ShowDatePicker('{0}', '{0}$Frame');", this.ClientID);
                            break;
                        // The handler returns false so the browser's own context menu does not
                        // open.
                        case ClientEvent.OnRightClick:
                            this.Attributes["oncontextmenu"] +=
                                string.Format(@"ShowDatePicker('{0}', '{0}$Frame'); return false;", this.ClientID);
                            break;
                        // Reached for None, where the picker opens only from the icon. If the icon
                        // is hidden, right click opens the picker so it stays reachable, and
                        // defaultPickerMode records this.
                        default:
                            if (!this.ShowIcon)
                            {
                                defaultPickerMode = true;
                                this.Attributes["oncontextmenu"] +=
                                  string.Format(@"ShowDatePicker('{0}', '{0}$Frame'); return false;", this.ClientID);
                            }
                            break;
                    }

                    #endregion

                    #region SetDefaultValueOnEvent Trigger

                    // Writes DefaultDate into the box on the chosen event; an unset DefaultDate
                    // writes an empty string. None adds nothing.
                    switch (this.SetDefaultDateOnEvent)
                    {
                        case ClientEvent.OnClick:
                            this.Attributes["onclick"] +=
                                string.Format(@"this.value = '{0}';", this.DefaultDate);
                            break;
                        case ClientEvent.OnDoubleClick:
                            this.Attributes["ondblclick"] +=
                                string.Format(@"this.value = '{0}';", this.DefaultDate);
                            break;
                        case ClientEvent.OnKeyPress:
                            this.Attributes["onkeypress"] +=
                                string.Format(@"this.value = '{0}';", this.DefaultDate);
                            break;
                        case ClientEvent.OnFocus:
                            this.Attributes["onfocus"] +=
                                string.Format(@"this.value = '{0}';", this.DefaultDate);
                            break;
                        case ClientEvent.OnRightClick:
                            // Skipped when right click already opens the picker, so one click does
                            // not both show the picker and overwrite the value.
                            if (!defaultPickerMode)
                                this.Attributes["oncontextmenu"] +=
                                  string.Format(@"this.value = '{0}'; return false;", this.DefaultDate);
                            break;
                    }
                    #endregion

                    // The frame cell holds an absolutely positioned, hidden div. ToLeft gives rtl
                    // direction with right alignment, and ToRight gives ltr with left alignment.
                    string frameTDTag = string.Format(@"<td style=""vertical-align: baseline; width: 5px; direction: {0};"">" +
                                                      @"<div id=""{1}$Frame"" style=""text-align: {2}; position: absolute; visibility: hidden"" /></td>",
                                                      (this.PickerDirection == Direction.ToLeft) ? "rtl" : "ltr",
                                                      this.ClientID,
                                                      (this.PickerDirection == Direction.ToLeft) ? "Right" : "Left");

                    if (this.ShowIcon)
                    {
                        // A width above 80 loses 20px to make room for the 5px gap and 15px icon,
                        // and anything else becomes 80. For example 200 becomes 180, 90 becomes
                        // 70, and 60 or an unset width becomes 80.
                        this.Width = Convert.ToInt32((this.Width.Value > 80) ? this.Width.Value - 20 : 80);
                        writer.Write(string.Format(@"<table style=""direction: rtl"" " +
                                    @"cellpadding=""0"" cellspacing=""0"">" +
                                    @"<tr><td style=""width: {0}px;"">", this.Width.Value));
                        // The input itself renders inside the first cell with the adjusted width.
                        base.Render(writer);
                        // Clicking the icon opens the same picker as the event triggers; if the
                        // path lookup fails, src is empty.
                        writer.Write(string.Format(@"</td>" +
                                      @"<td style=""width: 5px;""/><td style=""width: 15px;"">" +
                                      @"<img onclick=""ShowDatePicker('{0}', '{0}$Frame');"" alt=""انتخاب تاریخ"" height=""15"" width=""15"" src=""{1}""/>",
                                      this.ClientID, GetImageAddress()) + frameTDTag);
                        writer.Write(@"</tr></table>");
                    }
                    else
                    {
                        // Without the icon the width is written as it stands, with no adjustment.
                        writer.Write(string.Format(@"<table style=""direction: rtl"" " +
                                   @"cellpadding=""0"" cellspacing=""0"">" +
                                   @"<tr><td style=""width: {0}px;"">", this.Width.Value));
                        base.Render(writer);
                        writer.Write(@"</td>");
                        writer.Write(frameTDTag);
                        writer.Write(@"</tr></table>");
                    }
                }
                else
                    base.Render(writer);
            }
            catch
            {
                // Any exception during rendering lands here, so the page still loads with this
                // text in place of the box.
                writer.Write(@"Error Loading Persian Date TextBox");
            }
        }

        /// <summary>
        /// Maps IconUrl to a physical path, cuts off the application's physical root, turns
        /// backslashes into slashes, and prefixes the application path. Example: application path
        /// /app and IconUrl ~/img/cal.gif map to a path ending \img\cal.gif, which is trimmed to
        /// img/cal.gif, giving /app/img/cal.gif. Any exception returns an empty string.
        /// </summary>
        private string GetImageAddress()
        {
            try
            {
                return VirtualPathUtility.AppendTrailingSlash(this.Context.Request.ApplicationPath) +
                       this.Context.Server.MapPath(this.IconUrl).Substring(this.Context.Server.MapPath("~").Length).Replace(@"\", @"/").TrimStart('/');
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion
    }
}
