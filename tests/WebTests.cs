/*
 * Drives the static Web helpers through an HttpContext built by hand. Writing scripts needs only a
 * response that writes to a StringWriter; reading values needs a worker request that posts a form
 * body.
 */
using System.IO;
using System.Text;
using System.Web;
using System.Web.Hosting;
using Xunit;

namespace PRITATO.KaiFaPingTai.Base.Tests
{
    // Once a request is made, Mono reads web.config instead of Tests.dll.config: test.sh runs
    // these apart from the others.
    [Trait("Host", "Web")]
    public class WebTests
    {
        /// <summary> A posted form, as a web server hands it to ASP.NET. </summary>
        class PostRequest : SimpleWorkerRequest
        {
            readonly byte[] _Body;

            /// <summary>
            /// The response text goes to a StringWriter that nothing here reads.
            /// </summary>
            public PostRequest(string query, string body) : base("a.aspx", query, new StringWriter())
            {
                _Body = Encoding.UTF8.GetBytes(body);
            }

            public override string GetHttpVerbName()
            {
                return "POST";
            }

            public override string GetKnownRequestHeader(int index)
            {
                // Without the form content type and the body length, ASP.NET wouldn't parse the
                // body into Request.Form.
                if (index == HeaderContentType) return "application/x-www-form-urlencoded";
                if (index == HeaderContentLength) return _Body.Length.ToString();
                return base.GetKnownRequestHeader(index);
            }

            /// <summary>
            /// Returning the whole body as preloaded means ASP.NET needn't read any more from the
            /// request.
            /// </summary>
            public override byte[] GetPreloadedEntityBody()
            {
                return _Body;
            }
        }

        [Fact]
        public void Scripts_AreWrittenIntoTheResponse()
        {
            StringWriter page = new StringWriter();
            // Web writes through HttpContext.Current, so setting it sends every script into page.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/a.aspx", ""), new HttpResponse(page));
            Web.Alert("it's done");
            Web.openDialog("b.aspx?id=1", 400, 300, "win", 1);
            Web.OpenWebForm("c.aspx", false);
            Web.Back();
            // The output is buffered, so page stays empty until Flush.
            HttpContext.Current.Response.Flush();

            Assert.Equal("<Script language='JavaScript'>alert('it\\u0027s done');</Script>"
                + "<script language=javascript>var h = window.screen.availHeight;var w = window.screen.availWidth;"
                + "var objh = 315;var objw = 440;var Settop = (h-objh)/ 2;var Setleft = (w-objw)/ 2;"
                + "window.open('b.aspx?id=1','win','height=315,width=440,top='+Settop+',left='+Setleft+',status=no,resizable=no,scrollbars=yes');</script>"
                + "<Script language='JavaScript'>window.open('c.aspx','','height=0,width=0,top=0,left=0,location=no,menubar=no,resizable=yes,scrollbars=yes,status=yes,titlebar=no,toolbar=no,directories=no');</Script>"
                + "<script language='JavaScript'>window.history.go(-1);</script>", page.ToString());
        }

        [Fact]
        public void GetRequestValue_TakesAPostedValueBeforeTheQueryStrings_PassingOverBlanks()
        {
            // b is "+" in the form, which decodes to a space and is passed over for the query's
            // value.
            HttpContext.Current = new HttpContext(new PostRequest("a=q&b=q", "a=form&b=+&c=f"));
            Assert.Equal("form", Web.GetRequestValue("a"));
            Assert.Equal("q", Web.GetRequestValue("b"));
            Assert.Equal("f", Web.GetRequestValue("c"));
            // A key found nowhere gives "" rather than null.
            Assert.Equal("", Web.GetRequestValue("d"));
        }

        [Fact]
        public void ConvertToHTML_EscapesQuotesAndAngleBrackets()
        {
            // An existing "&amp;" isn't escaped a second time, and null passes through as null.
            Assert.Equal("&lt;a title=&quot;x&quot;&gt;&#39;&amp;", Web.ConvertToHTML("<a title=\"x\">'&amp;"));
            Assert.Null(Web.ConvertToHTML(null));
        }
    }
}
