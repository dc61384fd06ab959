using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;

namespace PersianDateControls.Tests
{
    /// <summary>
    /// Serves example/Default.aspx through ASP.NET's own runtime in its own application domain.
    /// </summary>
    public sealed class Host : MarshalByRefObject
    {
        public string Get(string query)
        {
            using (StringWriter writer = new StringWriter())
            {
                HttpRuntime.ProcessRequest(new BrowserRequest("Default.aspx", query, writer));
                return writer.ToString();
            }
        }
    }

    /// <summary>
    /// A browser's User-Agent, so the validator renders its client-side (uplevel) form.
    /// </summary>
    sealed class BrowserRequest : SimpleWorkerRequest
    {
        public BrowserRequest(string page, string query, TextWriter output) : base(page, query, output) { }

        public override string GetKnownRequestHeader(int index)
        {
            return index == HeaderUserAgent
                ? "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0.0.0 Safari/537.36"
                : base.GetKnownRequestHeader(index);
        }
    }

    static class ExamplePage
    {
        private static readonly Lazy<Host> host = new Lazy<Host>(CreateHost);

        private static Host CreateHost()
        {
            DirectoryInfo folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(folder.FullName, "example", "Default.aspx")))
                folder = folder.Parent;

            string site = Path.Combine(Path.GetTempPath(), "PersianDateControls.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            File.Copy(Path.Combine(folder.FullName, "example", "Default.aspx"), Path.Combine(site, "Default.aspx"));
            foreach (Type type in new[] { typeof(Host), typeof(Convertor) })
                File.Copy(type.Assembly.Location, Path.Combine(site, "bin", Path.GetFileName(type.Assembly.Location)));
            return (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", site);
        }

        public static string Get()
        {
            return host.Value.Get(string.Empty);
        }

        /// <summary>
        /// Posts the page back with the given field names and values and a click of its button.
        /// </summary>
        public static string ClickButton(params string[] fields)
        {
            string page = Get();
            string query = "ShowButton=Show";
            foreach (string hidden in new[] { "__VIEWSTATE", "__EVENTVALIDATION" })
                query += "&" + hidden + "=" + HttpUtility.UrlEncode(Regex.Match(page, "id=\"" + hidden + "\" value=\"([^\"]*)\"").Groups[1].Value);
            for (int index = 0; index < fields.Length; index += 2)
                query += "&" + fields[index] + "=" + HttpUtility.UrlEncode(fields[index + 1]);
            return host.Value.Get(query);
        }
    }
}
