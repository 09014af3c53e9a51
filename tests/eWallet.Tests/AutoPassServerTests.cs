/*
 * Test of the AutoPass server: opening a card's web address starts it on loopback, and an HTTP client
 * reads the page and the card's info (its address, title and source) from it.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The dialog drivers of two test classes would answer each other's dialogs: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace eWallet.Tests
{
    public class AutoPassServerTests
    {
        private static string Get(string url, out string contentType)
        {
            using (var response = (HttpWebResponse)WebRequest.Create(url).GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                contentType = response.ContentType;
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void AnHttpClientReadsThePageAndTheCardsInfo()
        {
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
            Type launcher = typeof(MainForm).Assembly.GetType("BrowserLaunch.BrowserLauncher");
            // Under Mono the browser can't be started: the error box that says so is closed.
            DialogDriver.Drive(() => launcher.GetMethod("Open", all).Invoke(null, new object[] { "https://bank.example/login", "Visa", "jane" }),
                form => form.Close());
            object server = launcher.GetField("server", all).GetValue(null);
            object sessions = server.GetType().GetField("Sessions", all).GetValue(server);
            IDictionary open = (IDictionary)sessions.GetType().GetField("sessions", all).GetValue(sessions);
            long id = open.Keys.Cast<long>().Single();
            string root = "http://127.0.0.1:" + server.GetType().GetMethod("GetPort").Invoke(server, null) + "/";

            Assert.Contains("<html", Get(root + "autopass.html", out string pageType), StringComparison.OrdinalIgnoreCase);
            Assert.Equal("text/html; charset=UTF-8", pageType);
            Get(root + "favicon.ico", out string iconType);
            Assert.StartsWith("image/png", iconType);
            Assert.Equal("https://bank.example/login\0Visa\0jane", Get(root + "getAutopassInfo/" + id.ToString("x"), out _));
            // The info is handed out once: the server forgets the session just after answering.
            for (int i = 0; i < 100 && open.Count > 0; i++)
                System.Threading.Thread.Sleep(50);
            Assert.Contains("expired=1", Get(root + "getAutopassInfo/" + id.ToString("x"), out _));
        }
    }
}
