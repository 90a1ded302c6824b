/*
 * Drives the running site over HTTP for the tests. Each instance owns one HttpClient with a cookie
 * container, so the session cookie from a sign-in through SignedIn carries into every later Get,
 * Post and Ajax call on that same instance. Every request goes through Send, which blocks on the
 * async call, and then through Read, which returns the body and turns a 500 response into an
 * exception. Static helpers build form fields, run SQL through the mariadb command-line client for
 * setup and checks, escape query text and make unique names for test data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Vacation.Tests
{
    /// <summary>
    /// A browser session against the started site (VACATION_URL, default http://127.0.0.1:8080).
    /// </summary>
    public class Site : IDisposable
    {
        public static readonly string BaseUrl = (Environment.GetEnvironmentVariable("VACATION_URL") ?? "http://127.0.0.1:8080").TrimEnd('/');
        public const string AdminLogin = "admin";
        public const string AdminPassword = "admin123";

        private readonly HttpClient _client;

        public Site()
        {
            // Redirects are followed, so a POST that answers with a redirect returns the final
            // page's body. The cookie container keeps the signed-in session across calls on this
            // instance.
            _client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true });
            // Past this timeout the send is cancelled and the blocking wait in Send throws.
            _client.Timeout = TimeSpan.FromMinutes(3);
        }

        public static Site SignedIn()
        {
            var site = new Site();
            var page = site.Post("/User/Login", new Dictionary<string, string> { { "Logincode", AdminLogin }, { "Password", AdminPassword } });
            // The menu element is taken as proof that the login reached the signed-in home page.
            // Otherwise the returned page goes into the exception to show what came back instead.
            if (!page.Contains("id=\"menu\""))
                throw new InvalidOperationException("sign-in failed: " + page);
            return site;
        }

        public HttpResponseMessage Send(HttpRequestMessage request)
        {
            // Task.Run starts the async call off the caller's context before blocking on Result,
            // so the continuation does not need that context to finish. Failures surface wrapped
            // in an AggregateException.
            return Task.Run(() => _client.SendAsync(request)).Result;
        }

        public string Get(string path)
        {
            return Read(Send(new HttpRequestMessage(HttpMethod.Get, BaseUrl + path)));
        }

        public string Post(string path, IDictionary<string, string> form)
        {
            return Read(Send(new HttpRequestMessage(HttpMethod.Post, BaseUrl + path) { Content = new FormUrlEncodedContent(form) }));
        }

        public string Post(string path, HttpContent content)
        {
            return Read(Send(new HttpRequestMessage(HttpMethod.Post, BaseUrl + path) { Content = content }));
        }

        public string Ajax(string path)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, BaseUrl + path);
            // This header is the only thing that sets Ajax apart from Get.
            request.Headers.Add("X-Requested-With", "XMLHttpRequest");
            return Read(Send(request));
        }

        private static string Read(HttpResponseMessage response)
        {
            var text = response.Content.ReadAsStringAsync().Result;
            // Only a 500 is turned into an exception; other statuses such as 404 return their body
            // as ordinary text. The message is the text after the first exceptionMessage"> in the
            // body, and it is empty when no such marker exists.
            if (response.StatusCode == HttpStatusCode.InternalServerError)
                throw new InvalidOperationException("server error: " + Regex.Match(text, "exceptionMessage\">([^<]*)").Groups[1].Value);
            return text;
        }

        /// <summary>Form fields from name, value pairs.</summary>
        public static Dictionary<string, string> Form(params string[] pairs)
        {
            var form = new Dictionary<string, string>();
            // Values are read two at a time as name, value. An odd-length array throws
            // IndexOutOfRangeException on its last name, and a repeated name keeps the later
            // value.
            for (int i = 0; i < pairs.Length; i += 2)
                form[pairs[i]] = pairs[i + 1];
            return form;
        }

        /// <summary>Runs SQL against the site's database (VACATION_DB_PORT) and returns what it prints.</summary>
        public static string Sql(string sql)
        {
            // -N drops column headers and -B gives batch output, so a query prints rows as lines
            // of tab-separated values. The tests compare these lines directly, for example "2\t1".
            var info = new ProcessStartInfo("mariadb", "-h127.0.0.1 -P" + (Environment.GetEnvironmentVariable("VACATION_DB_PORT") ?? "3306") + " -uvacation -pvacation -N -B vacation")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            using (var p = Process.Start(info))
            {
                p.StandardInput.WriteLine(sql);
                // Closing standard input ends the script, so the client can run it and exit.
                // ReadToEnd comes before WaitForExit so a full output pipe cannot stall the
                // client.
                p.StandardInput.Close();
                // Trim removes the trailing newline. Statements that print nothing yield an empty
                // string, and multi-row results stay joined by newlines.
                var output = p.StandardOutput.ReadToEnd().Trim();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>The text escaped for a query string.</summary>
        public static string Q(string text)
        {
            return Uri.EscapeDataString(text);
        }

        /// <summary>A unique text for test data.</summary>
        public static string Unique(string prefix)
        {
            // Eight hex digits of a new GUID are appended to the prefix. Account in the payment
            // tests relies on these last eight characters.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public void Dispose()
        {
            _client.Dispose();
        }
    }
}
