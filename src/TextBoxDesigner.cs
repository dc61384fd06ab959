/*
 * Supplies the design-surface preview for PersianDateTextBox: a plain input beside a blue square
 * standing in for the calendar icon, in a right-to-left table like the runtime icon layout.
 */
using System.Globalization;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace PersianDateControls
{
    sealed class TextBoxDesigner : ControlDesigner
    {
        public override string GetDesignTimeHtml()
        {
            // Applies the same width rule as Render's icon branch: a width above 80 loses 20px,
            // and anything else becomes 80. An empty Width or Height adds no style rule at all.
            return string.Format(CultureInfo.InvariantCulture,
                @"<table cellpadding=""0"" cellspacing=""0"" style=""direction: rtl"">" +
                @"<tr>" +
                @"<td><input name=""{0}"" type=""text"" ID=""{0}"" style=""" + 
                @"{1}" +
                @"{2}"" /></td>" +
                @"<td style=""width: 5px"" />" +
                @"<td style=""width: 15px""><div style=""width: 15px; height: 15px; BACKGROUND-COLOR: #0099ff;"" /></td>" +
                @"</tr>" +
                @"</table>",
                ((PersianDateTextBox)this.Component).ID,
                (((PersianDateTextBox)this.Component).Width.IsEmpty) ?
                               string.Empty : string.Format("width:{0}px;",
                               (((PersianDateTextBox)this.Component).Width.Value > 80) ? ((PersianDateTextBox)this.Component).Width.Value - 20 : 80),
                (((PersianDateTextBox)this.Component).Height.IsEmpty) ?
                               string.Empty : string.Format("height:{0}px", ((PersianDateTextBox)this.Component).Height.Value));
        }
    }
}
