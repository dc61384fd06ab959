/*
 * Supplies the design-surface placeholder for PersianDateScriptManager, which renders only script
 * and so has nothing visible of its own to show.
 */
using System.Globalization;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace PersianDateControls
{
    sealed class ScriptManagerDesigner : ControlDesigner
    {
        /// <summary>
        /// Shows one grey-gradient cell labelled with the type name and the control's ID; the
        /// gradient uses an Internet Explorer filter style.
        /// </summary>
        public override string GetDesignTimeHtml()
        {
            return string.Format(CultureInfo.InvariantCulture,
                @"<table cellpadding=""0"" cellspacing=""0""> " + 
                @"<tr> " +
	            @"<td style=""FONT-SIZE: 10pt; COLOR: black; FONT-FAMILY: tahoma; padding-right: 5px; padding-left: 5px; padding-bottom: 5px; padding-top: 5px; FILTER: progid:dximagetransform.microsoft.gradient(startcolorstr= '#D3D3D3' , endcolorstr= '#FFFFFF' , gradienttype= '0' )"">PersianDateScriptManager - {0}</td> " +
                @"</tr> " +
                @"</table>",
                ((PersianDateScriptManager)this.Component).ID);
        }
    }
}
