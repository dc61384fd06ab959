using System;
using System.Globalization;
using Xunit;

namespace PersianDateControls.Tests
{
    public class ControlsTests
    {
        [Fact]
        public void TextBoxDateComesBackAsDateValueAndOpensThePicker()
        {
            string page = ExamplePage.ClickButton("DateTextBox", "1403/01/05");

            Assert.Contains("DateTextBox.DateValue: 2024-03-24", page);
            Assert.Contains("onclick=\"ShowDatePicker(&#39;DateTextBox&#39;, &#39;DateTextBox$Frame&#39;);\"", page);
            Assert.Contains("<img onclick=\"ShowDatePicker('DateTextBox', 'DateTextBox$Frame');\"", page);
        }

        [Fact]
        public void TextBoxDropsTextThatIsNoDate()
        {
            string page = ExamplePage.ClickButton("DateTextBox", "1402/12/30");

            Assert.Contains("DateTextBox.DateValue: <br />", page);
        }

        [Fact]
        public void CalendarDateComesBackAsDateValue()
        {
            string page = ExamplePage.ClickButton("DateCalendar", "1405/09/10");

            Assert.Contains("DateCalendar.DateValue: 2026-12-01", page);
            Assert.Contains("var DateCalendar$forbidenDays = [6];", page);
            Assert.Contains("DateCalendar$ShowDatePicker('DateCalendar', 'DateCalendar$Frame');", page);
        }

        [Fact]
        public void LabelShowsTodayByItsDateFormat()
        {
            PersianCalendar calendar = new PersianCalendar();
            string page = ExamplePage.Get();

            Assert.Matches(string.Format("<span id=\"TodayLabel\">\\S+ {0} \\S+ {1}</span>",
                calendar.GetDayOfMonth(DateTime.Now), calendar.GetYear(DateTime.Now)), page);
        }

        [Fact]
        public void LabelDateValueReadsBackWhatWasSet()
        {
            PersianDateLabel label = new PersianDateLabel();

            label.DateValue = new DateTime(2025, 3, 20);
            Assert.Equal(new DateTime(2025, 3, 20), label.DateValue);
            Assert.Equal("1403/12/30", label.Text);

            label.DateValue = "not a date";
            Assert.Null(label.DateValue);
        }

        [Fact]
        public void ValidatorChecksTheTextBoxOnTheClient()
        {
            string page = ExamplePage.Get();

            Assert.Contains("function DateValidator$PersianDateValidator(source, arguments)", page);
            Assert.Contains("DateValidator.controltovalidate = \"DateTextBox\";", page);
            Assert.Contains("DateValidator.clientvalidationfunction = \"DateValidator$PersianDateValidator\";", page);
        }

        [Fact]
        public void ScriptManagerWritesSettingsAndPickerFunctions()
        {
            string page = ExamplePage.Get();

            Assert.Contains("var maxAcceptedYear = 1499;", page);
            Assert.Contains("var forbidenDays = [6];", page);
            Assert.Contains("function ShowDatePicker(dateBoxID, datePickerFrameID)", page);
            Assert.Contains("function HideDatePicker()", page);
        }
    }
}
