using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Obsalin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obsalin.Tests
{
    /// <summary>The host's side of UpdateDataCount.</summary>
    public class Host
    {
        /// <summary>
        /// Filled from the plug-in's calls, in call order; the account passed in is not recorded.
        /// </summary>
        public readonly List<string> Counts = new List<string>();

        public void UpdateDataCount(Account account, string count) => Counts.Add(count);
    }

    /// <summary>One UI thread with a message loop for all tests, as a host program has.</summary>
    public static class Ui
    {
        /// <summary>
        /// Exceptions thrown on the UI thread, caught through Application.ThreadException. Reset
        /// clears them, so Assert.Empty only sees the current test's errors.
        /// </summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>
        /// Built on first use of Ui, so the UI thread starts before any test touches a form.
        /// </summary>
        private static readonly Control Invoker = Start();

        private static Control Start()
        {
            Control invoker = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                Application.ThreadException += (s, e) => Errors.Add(e.Exception);
                // The control is created on the UI thread, so BeginInvoke on it runs the delegate
                // on that thread. It must exist before ready is set.
                invoker = new Control();
                invoker.CreateControl();
                // Wakes the loop now and then, so that no call from a test waits on an idle loop.
                new System.Windows.Forms.Timer { Interval = 100, Enabled = true };
                // Set before Run: calls posted before the loop starts wait in the queue and run
                // once it does.
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            // WinForms and the embedded browser need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Blocks until invoker is assigned on the UI thread; returning earlier would hand back
            // null.
            ready.Wait();
            return invoker;
        }

        /// <summary>Runs func on the UI thread, posting again while it waits, so that a loop that missed the call wakes.</summary>
        public static T Call<T>(Func<T> func)
        {
            var call = Invoker.BeginInvoke(func);
            while (!call.AsyncWaitHandle.WaitOne(100))
                Post(() => { });
            // Only reached once the call has completed, so the cast sees func's own result.
            return (T)Invoker.EndInvoke(call);
        }

        /// <summary>
        /// Wraps the action so it shares the waiting and re-posting of Call&lt;T&gt;.
        /// </summary>
        public static void Call(Action action) => Call(() => { action(); return true; });

        /// <summary>
        /// Does not wait. Used where the call would block, such as a click that opens a dialog.
        /// </summary>
        public static void Post(Action action) => Invoker.BeginInvoke(action);

        /// <summary>
        /// The caller's line goes into the failure message, so a timeout names the Until that
        /// failed.
        /// </summary>
        public static void Until(Func<bool> condition, int seconds, [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            // The condition runs on the UI thread, so it may read controls directly.
            while (!Call(condition))
            {
                // The message carries every UI-thread exception, since a timeout is often caused
                // by one.
                Assert.True(DateTime.Now < end, $"timed out at line {line}; UI errors: " + string.Join("\n", Errors));
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Controls are private instance fields of the form, so name must match the field name
        /// exactly.
        /// </summary>
        public static T Get<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        /// <summary>
        /// A plug-in for a new account, on a saved session (changed by setup) when shown or set up. The
        /// session is left in some process, so that Continue shows once the shown form has loaded.
        /// </summary>
        public static AppPlugin Open(string code, Host host, Action<AppSession> setup = null, bool show = true)
        {
            // With neither setup nor show, nothing is written, and the plug-in loads whatever an
            // earlier Open saved. The reopen checks in the tests rely on this.
            if (setup != null || show)
            {
                var session = new AppSession(code, code, new AppSettings()) { LastProcess = "Opened" };
                setup?.Invoke(session);
                Directory.CreateDirectory("NeumBihCom");
                // The file name pairs code with Id 1, matching the account made below.
                File.WriteAllText($"NeumBihCom/{code}_1.json", JsonConvert.SerializeObject(session));
            }
            // Built on the UI thread, because the plug-in creates its forms here.
            var plugin = Call(() => new AppPlugin(new Account { Code = code, Id = 1 }, host));
            if (show)
            {
                Call(() => plugin.PluginForm().Show());
                // A visible Continue button marks that the form has loaded the saved session.
                Until(() => Get<Button>(plugin.FrmPlugin, "BtnContinue").Visible, 60);
            }
            return plugin;
        }

        public static void Reset()
        {
            // Removes every saved session and store file, so each test starts empty.
            if (Directory.Exists("NeumBihCom"))
                Directory.Delete("NeumBihCom", true);
            Errors.Clear();
        }

        /// <summary>
        /// An empty array while the store file does not exist yet, so Until can poll before the
        /// first row is written.
        /// </summary>
        public static string[] Rows(string type, string field) =>
            File.Exists($"NeumBihCom/{type}.json")
                ? JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(File.ReadAllText($"NeumBihCom/{type}.json")).ConvertAll(r => Convert.ToString(r[field])).ToArray()
                : new string[0];
    }

    /// <summary>The site over HTTPS on 127.0.0.1. A path answers its bodies in turn, then the last.</summary>
    public sealed class Site : IDisposable
    {
        public readonly List<string> Requests = new List<string>();
        private readonly Dictionary<string, Queue<string>> _pages = new Dictionary<string, Queue<string>>();
        /// <summary>
        /// Port 0 lets the system pick a free port, read back once the listener starts.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly X509Certificate2 _certificate = new X509Certificate2("site.pfx", "");

        public Site()
        {
            _listener.Start();
            int port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            // The browser reads this only as it starts, so a Site must exist before Ui.Open. It
            // sends the site's host name to this listener and accepts the test certificate.
            Environment.SetEnvironmentVariable("WEBVIEW2_ADDITIONAL_BROWSER_ARGUMENTS",
                $"--ignore-certificate-errors --host-resolver-rules=\"MAP www.spainhouses.net:443 127.0.0.1:{port}\"");
            new Thread(Accept) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Replaces any queue given earlier for the same path.
        /// </summary>
        public void Add(string path, params string[] bodies) => _pages[path] = new Queue<string>(bodies);

        public int Count(string path)
        {
            // Serve threads add requests concurrently, so reads take the same lock.
            lock (Requests)
                return Requests.FindAll(x => x == path).Count;
        }

        /// <summary>Listing ids of each result page; a listing opens in place of the list, calls the offers API, and Back shows the list again.</summary>
        public static string Results(string pages) => @"<html><head><meta name='csrf-token' content='tok'></head><body>
<div id='my-classio-results'><div class='row list'></div><a id='next' aria-label='Next page' rel='next' href='#'>Next</a></div>
<script>
document.cookie = 'listings=1';
var pages = " + pages + @", page = 0;
function render() {
  document.querySelector('.list').innerHTML = pages[page].map(function (id) { return ""<a class='title' href='/listing/"" + id + ""'>Listing "" + id + ""</a>""; }).join('');
  document.getElementById('next').className = page == pages.length - 1 ? 'disabled' : '';
}
document.getElementById('next').onclick = function (e) { e.preventDefault(); page++; render(); };
document.querySelector('.list').onclick = function (e) {
  e.preventDefault();
  history.pushState({}, '', e.target.getAttribute('href'));
  this.innerHTML = 'Detail';
  document.cookie = 'csrf=tok';
  fetch('/api/offers');
};
window.onpopstate = render;
render();
</script></body></html>";

        /// <summary>
        /// Ids must be single digits, since each one is appended to form the day of createAt.
        /// </summary>
        public static string Offers(params int[] ids) =>
            JsonConvert.SerializeObject(Array.ConvertAll(ids, id => new { offerId = id, title = "Offer " + id, createAt = "2026-12-0" + id + "T10:00:00" }));

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = _listener.AcceptTcpClient();
                    // One thread per connection, because the browser keeps several connections
                    // open at once.
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // Disposed.
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                Answer(client);
            }
            catch (Exception)
            {
                // A connection the browser opened and closed without a request.
            }
        }

        private void Answer(TcpClient client)
        {
            using (client)
            using (var ssl = new SslStream(client.GetStream()))
            {
                // TLS 1.2 only, with no client certificate and no revocation check.
                ssl.AuthenticateAsServer(_certificate, false, SslProtocols.Tls12, false);
                var reader = new StreamReader(ssl);
                // From "GET /api/offers HTTP/1.1" this takes "/api/offers". A query string stays
                // part of the path.
                string path = reader.ReadLine().Split(' ')[1];
                // Headers are skipped up to the blank line. Request bodies are never read.
                while (reader.ReadLine() != "")
                {
                }
                // Paths without added bodies get a plain listing page.
                string body = "<html><body>Listing</body></html>";
                lock (Requests)
                {
                    Requests.Add(path);
                    if (_pages.TryGetValue(path, out var bodies))
                        body = bodies.Count > 1 ? bodies.Dequeue() : bodies.Peek();
                }
                byte[] content = Encoding.UTF8.GetBytes(body);
                // A body starting with "[" is served as JSON. Connection: close means one request
                // per connection.
                byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: {(body.StartsWith("[") ? "application/json" : "text/html")}\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n");
                ssl.Write(head, 0, head.Length);
                ssl.Write(content, 0, content.Length);
            }
        }

        /// <summary>
        /// Stopping the listener makes AcceptTcpClient throw, which ends Accept.
        /// </summary>
        public void Dispose() => _listener.Stop();
    }
}
