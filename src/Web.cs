/*
 * Writes small client-side scripts straight into the current HTTP response to show an alert, open
 * a window or go back, and reads or escapes request text. Each script method builds a script
 * element as text and passes it to Response.Write, so it needs a current HttpContext. Text placed
 * inside script string literals goes through JavaScriptStringEncode.
 */
#region 头/自身引用
using System;
using System.Text;
using System.Web;
#endregion
namespace PRITATO.KaiFaPingTai.Base
{
    /// <summary>
    /// Web 的摘要说明。
    /// </summary>
    public class Web
    {
        public Web()
        {
        }
        /// <summary>
        /// 自定义WEB弹出框
        /// </summary>
        /// <param name="message"></param>
        public static void Alert(string message)
        {
            StringBuilder script = new StringBuilder();
            script.Append("<Script language='JavaScript'>");
            script.Append("alert('");
            // Encoding keeps quotes and line breaks in the message inside the alert literal.
            script.Append(HttpUtility.JavaScriptStringEncode(message));
            script.Append("');</Script>");

            HttpContext.Current.Response.Write(script);
        }
        /// <summary>
        /// 自定义WEB弹出框
        /// </summary>
        /// <param name="strURL"></param>
        /// <param name="aryParam"></param>
        public static void openDialog(string strURL, double intWidth, double intHeight, string aryParam, int style)
        {
            // Styles 1, 3, 5 and 7 enlarge the window by 10% in width and 5% in height, so 400 by
            // 300 becomes about 440 by 315. Other styles keep the size.
            if ((style == 1) || (style == 3) || (style == 5) || (style == 7))
            {
                intHeight *= 1.05;
                intWidth *= 1.1;
            }
            StringBuilder script = new StringBuilder();
            script.Append("<script language=javascript>");
            script.Append("var h = window.screen.availHeight;");
            script.Append("var w = window.screen.availWidth;");
            // The size is written with the invariant culture, so the script has a decimal point
            // whatever the server culture.
            script.Append("var objh = " + intHeight.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";");
            script.Append("var objw = " + intWidth.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";");
            // Centres the window in the available screen area: a screen 1080 high and a height of
            // 315 put the top at 382.5.
            script.Append("var Settop = (h-objh)/ 2;");
            script.Append("var Setleft = (w-objw)/ 2;");
            script.Append("window.open('");
            script.Append(HttpUtility.JavaScriptStringEncode(strURL));
            script.Append("','");
            script.Append(HttpUtility.JavaScriptStringEncode(aryParam));
            script.Append("',");
            script.Append("'height=");
            script.Append(intHeight.ToString(System.Globalization.CultureInfo.InvariantCulture));
            script.Append(",width=");
            script.Append(intWidth.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // The feature string literal is closed and reopened here so that the browser fills in
            // top and left from Settop and Setleft when the script runs.
            script.Append(",top='+Settop+'");
            script.Append(",left='+Setleft+'");
            script.Append(",status=no,resizable=no,scrollbars=yes');");
            script.Append("</script>");

            HttpContext.Current.Response.Write(script);
        }

        public static void OpenWebForm(string url, bool isFullScreen)
        {
            string script = "<Script language='JavaScript'>";
            // The URL is escaped once here and used in both branches.
            url = HttpUtility.JavaScriptStringEncode(url);
            if (isFullScreen)
            {
                script += "var iWidth = 0;";
                script += "var iHeight = 0;";
                // In full-screen mode the window takes the available screen less 10 pixels of
                // width and 50 of height, placed at the top left.
                script += "iWidth=window.screen.availWidth-10;";
                script += "iHeight=window.screen.availHeight-50;";
                script += "var szFeatures ='width=' + iWidth + ',height=' + iHeight + ',top=0,left=0,location=no,menubar=no,resizable=yes,scrollbars=yes,status=yes,titlebar=no,toolbar=no,directories=no';";
                script += "window.open('" + url + "','',szFeatures);";
            }
            else
            {
                // The other branch asks for zero width and height.
                script += "window.open('" + url + "','','height=0,width=0,top=0,left=0,location=no,menubar=no,resizable=yes,scrollbars=yes,status=yes,titlebar=no,toolbar=no,directories=no');";
            }
            script += "</Script>";

            HttpContext.Current.Response.Write(script);
        }

        /// <summary>
        ///返回
        /// </summary>
        public static void Back()
        {
            StringBuilder script = new StringBuilder();
            script.Append("<script language='JavaScript'>");
            script.Append("window.history.go(-1);");
            script.Append("</script>");
            HttpContext.Current.Response.Write(script);
        }

        public static string GetRequestValue(string asName)
        {
            string strReturn = "";
            // Form wins over the query string. A value of only whitespace counts as missing, so
            // Form "  " with a query value "5" gives "5". A value that is used comes back
            // untrimmed, and "" comes back when neither source has one.
            if ((HttpContext.Current.Request.Form.Get(asName) != null) && (HttpContext.Current.Request.Form.Get(asName).Trim() != ""))
            {
                return HttpContext.Current.Request.Form.Get(asName);
            }
            else if ((HttpContext.Current.Request.QueryString.Get(asName) != null) && (HttpContext.Current.Request.QueryString.Get(asName).Trim() != ""))
            {
                return HttpContext.Current.Request.QueryString.Get(asName);
            }
            return strReturn;
        }

        public static string ConvertToHTML(string strSourValue)
        {
            try
            {
                string strReturnValue = "";
                strReturnValue = strSourValue;

                // Escapes double quotes, angle brackets and single quotes. A null input throws
                // inside the try, and the catch returns it, so null comes back as null.
                strReturnValue = strReturnValue.Replace("\"", "&quot;");
                strReturnValue = strReturnValue.Replace("<", "&lt;");
                strReturnValue = strReturnValue.Replace(">", "&gt;");
                strReturnValue = strReturnValue.Replace("'", "&#39;");
                return strReturnValue;
            }
            catch
            {
                return strSourValue;
            }
        }
    }
}
