using System;
using Xunit;

namespace PersianDateControls.Tests
{
    public class ConvertorTests
    {
        [Fact]
        public void EsfandThirtiethIsADateOnlyInALeapYear()
        {
            Assert.Equal(new DateTime(2025, 3, 20), Convertor.ToGregorianDate("1403/12/30"));
            Assert.Null(Convertor.ToGregorianDate("1402/12/30"));
            Assert.Equal("1403/12/30", Convertor.ToPersianDate(new DateTime(2025, 3, 20)));
            Assert.Equal("1404/01/01", Convertor.ToPersianDate(new DateTime(2025, 3, 21)));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("1403/1/05")]
        [InlineData("1403-01-05")]
        [InlineData("14o3/01/05")]
        [InlineData("1403/13/01")]
        [InlineData("1403/07/31")]
        public void TextThatIsNoDateGivesNull(string text)
        {
            Assert.Null(Convertor.ToGregorianDate(text));
        }

        [Fact]
        public void NoDateGivesEmptyText()
        {
            Assert.Equal(string.Empty, Convertor.ToPersianDate(null));
            Assert.Equal(string.Empty, Convertor.ToPersianDate(null, Convertor.GetFormatString(DateFormat.LongDate)));
        }

        [Theory]
        [InlineData(DateFormat.None, "1405/09/22")]
        [InlineData(DateFormat.Default, "1405/09/22 15:04:05")]
        [InlineData(DateFormat.LongDate, "یکشنبه 22 آذر 1405")]
        [InlineData(DateFormat.LongTime, "15:04:05")]
        [InlineData(DateFormat.ShortDate, "1405/09/22")]
        [InlineData(DateFormat.ShortTime, "15:04")]
        [InlineData(DateFormat.FullDateTime, "یکشنبه 22 آذر 1405 15:04:05")]
        public void EachDateFormatHasItsForm(DateFormat format, string expected)
        {
            DateTime date = new DateTime(2026, 12, 13, 15, 4, 5);

            Assert.Equal(expected, Convertor.ToPersianDate(date, Convertor.GetFormatString(format)));
        }
    }
}
