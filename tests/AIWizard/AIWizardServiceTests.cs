using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using talraNex.Graph;
using talraNex.Authenticators;
using telteZo.Core;
using telteZo.Modules.AIWizard;
using Tests.Start;
using Xunit;

namespace Tests.AIWizard
{
    /// <summary>
    /// The wizard with the provider's chat client as AI.xml sets it up, signed in already (the
    /// sign-in itself needs Azure AD), its requests sent to a server on 127.0.0.1 that answers as
    /// the chat completions service does.
    /// </summary>
    [Collection("AddIn")]
    public class AIWizardServiceTests
    {
        private readonly AddInHost host;

        public AIWizardServiceTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        [Fact]
        public void TheWizardSendsThePromptWithTheSelectedTextAndTheAcceptedAnswerReplacesIt()
        {
            var pres = host.App.Presentations.Add();
            var slide = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]);
            var box = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 200, 50);
            box.TextFrame.TextRange.Text = "hello world";
            box.TextFrame.TextRange.Select();

            // Every request gets one chat completion whose content is the HTML paragraph "Hello
            // World".
            using (var server = new Server(body => "{\"choices\":[{\"index\":0,\"message\":{\"role\":\"assistant\",\"content\":\"<p>Hello World</p>\"}}]}"))
            {
                var provider = new SignedInProvider(server.Port);
                // ShowDialog below blocks, so the handler is registered first and drives the form
                // from a WinForms timer on the UI thread.
                AddInHost.WhenFormOpens<AIWizardForm>(form =>
                {
                    var source = form.Controls.Find("SourceText", true).Single();
                    var result = form.Controls.Find("ResultText", true).Single();
                    bool sent = false;
                    // After 60 s the form is closed without an answer, so ShowDialog returns and
                    // the asserts fail instead of the test hanging.
                    var deadline = DateTime.Now.AddSeconds(60);
                    var timer = new System.Windows.Forms.Timer { Interval = 50 };
                    // Once the selected text is shown the prompt is sent; once the answer is shown it is accepted.
                    timer.Tick += (s, e) =>
                    {
                        // The flag makes sure the prompt is clicked once; later ticks only wait
                        // for the answer.
                        if (!sent && source.Text.Contains("hello world"))
                        {
                            sent = true;
                            form.Controls.Find("PromptMemo", true).OfType<MemoEdit>().Single().Text = "Capitalize";
                            form.Controls.Find("ProcessPromptButton", true).OfType<SimpleButton>().Single().PerformClick();
                        }
                        var accept = form.Controls.Find("AcceptButton", true).OfType<SimpleButton>().Single();
                        // The answer counts only once it is shown and Accept is enabled as well.
                        bool answered = result.Text.Contains("Hello World") && accept.Enabled;
                        if (answered || DateTime.Now > deadline)
                        {
                            // The timer is disposed first so that no further tick runs while
                            // accepting and closing.
                            timer.Dispose();
                            try
                            {
                                if (answered)
                                {
                                    // Accepting asks for the style (for its indents) when none is chosen yet.
                                    AddInHost.WhenFormOpens<telteZo.Styles.SelectStyleForm>(styles => styles.DialogResult = System.Windows.Forms.DialogResult.Cancel);
                                    accept.PerformClick();
                                }
                            }
                            finally
                            {
                                // In finally, so the form closes and ShowDialog returns even if
                                // accepting throws.
                                form.Close();
                            }
                        }
                    };
                    timer.Start();
                });
                using (var form = new AIWizardForm(provider, false, true, true, false))
                {
                    form.ShowDialog();
                }

                // Exactly one request. Its path comes from the <wizard> entry (deployment "dep"
                // and its apiVersion); only the host was changed by LoopbackHandler. The token
                // comes from SignedIn.
                Assert.Equal("/openai/deployments/dep/chat/completions?api-version=2024-10-21", server.Requests.Single().PathAndQuery);
                Assert.Equal("Bearer token", server.Requests.Single().Authorization);
                Assert.Contains("Capitalize", server.Requests.Single().Body);
                Assert.Contains("hello world", server.Requests.Single().Body);
            }
            // Checked after the server is disposed: the accepted answer has replaced the selected
            // text.
            Assert.Equal("Hello World", box.TextFrame.TextRange.Text);
        }

        [Fact]
        public void TheDeckIsTranslatedIntoSlideCopiesBeforeTheirSources()
        {
            var pres = host.App.Presentations.Add();
            foreach (var text in new[] { "hello one", "hello two" })
            {
                pres.Slides.AddSlide(pres.Slides.Count + 1, pres.SlideMaster.CustomLayouts[1]).Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 200, 50).TextFrame.TextRange.Text = text;
            }
            pres.Slides[1].Select();
            // The translator service's answer: each text sent, with "hello" translated.
            using (var server = new Server(body => "[" + string.Join(",", Regex.Matches(body, "\"Text\":(\"(?:[^\"\\\\]|\\\\.)*\")").Cast<Match>()
                .Select(m => "{\"translations\":[{\"text\":" + m.Groups[1].Value.Replace("hello", "hallo") + ",\"to\":\"de\"}]}")) + "]"))
            {
                var provider = new SignedInProvider(server.Port);
                var guard = new System.Windows.Forms.Timer { Interval = 60000 };
                // A stuck translation or message box is closed after 60 s, so ShowDialog returns.
                guard.Tick += (s, e) => { guard.Dispose(); foreach (var f in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f is AITranslationProgressForm || f.GetType().Name == "MessageBoxForm").ToList()) f.Close(); };
                guard.Start();
                using (var form = new AITranslationProgressForm(provider, new TranslationSettings(null), provider.Translators[0], "en", "de", EScope.EntirePresentation, ETarget.SlideCopy, PpViewType.ppViewNormal, false, true))
                {
                    form.ShowDialog();
                }
                // Disposed once ShowDialog returns, so it cannot fire during a later test.
                guard.Dispose();
                Assert.NotEmpty(server.Requests);
                // Every request reaches the service path with the languages in its query; Loopback
                // rewrote only the host.
                Assert.All(server.Requests, r => Assert.Equal("/translate?api-version=3.0&from=en&to=de", r.PathAndQuery));
            }
            var slides = pres.Slides.Cast<Slide>().ToList();
            // The textbox is the last shape on each slide. Each source slide stays first, tagged
            // "source", and its translated copy follows it, tagged "de".
            Assert.Equal(new[] { "hello one", "hallo one", "hello two", "hallo two" }, slides.Select(s => s.Shapes[s.Shapes.Count].TextFrame.TextRange.Text));
            Assert.Equal(new[] { "source", "de", "source", "de" }, slides.Select(s => s.Tags["RENDAVO_TRANSLATION_LANGUAGE"]));
        }

        [Fact]
        public void ATermAddedToTheDictionaryIsSavedAsAPredefinedTranslationOfTheUser()
        {
            host.App.Presentations.Add();
            // The translator's language list, read to offer the languages of the terms.
            using (var server = new Server(body => "{\"translation\":{\"de\":{\"name\":\"German\",\"nativeName\":\"Deutsch\",\"dir\":\"ltr\"}}}"))
            {
                var provider = new SignedInProvider(server.Port);
                AddInHost.WhenFormOpens<AITranslationDictionaryForm>(form =>
                {
                    var grid = form.Controls.Find("TranslationDictionaryGrid", true).OfType<DevExpress.XtraGrid.GridControl>().Single();
                    // Mono's DataGridView fails on a row added to its bound list under its new-item row.
                    grid.AllowUserToAddRows = false;
                    form.Controls.Find("AddButton", true).OfType<SimpleButton>().Single().PerformClick();
                    // The term is written into the bound list rather than typed through the grid's
                    // editor.
                    var terms = (System.ComponentModel.BindingList<PredefinedTranslation>)grid.DataSource;
                    terms[0].SourceText = "deck";
                    terms[0].TargetText = "Foliensatz";
                    form.Controls.Find("OkButton", true).OfType<SimpleButton>().Single().PerformClick();
                });
                using (var form = new AITranslationDictionaryForm(new TranslationSettings(provider)))
                {
                    form.ShowDialog();
                }
                // The only request is the language list; the term itself is stored locally, not
                // sent.
                Assert.Equal("/languages?api-version=3.0", server.Requests.Single().PathAndQuery);
            }
            var doc = new XmlDocument();
            doc.Load(Path.Combine(telteZo.Core.Paths.User, "AI.xml"));
            var term = (XmlElement)doc.SelectSingleNode("/rendavo/translations/translation[@sourceText='deck']");
            // The term is saved into AI.xml in the user folder, under /rendavo/translations.
            Assert.Equal("Foliensatz", term.GetAttribute("targetText"));
        }

        [Fact]
        public void TextsAreSentInChunksOfTheChunkSizeWithPredefinedTermsAsDictionaryEntries()
        {
            var pres = host.App.Presentations.Add();
            var box = pres.Slides.AddSlide(1, pres.SlideMaster.CustomLayouts[1]).Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 200, 50);
            box.TextFrame.TextRange.Text = "x";
            var findings = Enumerable.Range(1, 5).Select(i => new telteZo.Modules.AIWizard.Findings.TextRangeFinding(1, new telteZo.Modules.AIWizard.Model.OfficeTextRange(box.TextFrame2.TextRange)) { SourceTextHtml = $"<p>hello deck {i}</p>" }).ToList();
            var deck = new PredefinedTranslation("deck", "*", "Foliensatz", "de", true, PredefinedTranslation.TrafficLightState.Off);
            using (var server = new Server(body => "[" + string.Join(",", Regex.Matches(body, "\"Text\":(\"(?:[^\"\\\\]|\\\\.)*\")").Cast<Match>()
                .Select(m => "{\"translations\":[{\"text\":" + m.Groups[1].Value.Replace("hello", "hallo") + ",\"to\":\"de\"}]}")) + "]"))
            {
                // With a chunk size of 2, the 5 texts go out as requests of 2, 2 and 1.
                var provider = new SignedInProvider(server.Port, 2);
                var results = Task.Run(() => provider.TranslationAsync(CancellationToken.None, provider.Translators[0], findings, "en", new[] { "de" }, ETextFormat.Html, new[] { deck })).Result;

                // Sorted because the queue gives requests in arrival order, which need not follow
                // the chunks. Each "Text": key is one text.
                Assert.Equal(new[] { 2, 2, 1 }, server.Requests.Select(r => Regex.Matches(r.Body, "\"Text\":").Count).OrderByDescending(n => n));
                // Unescaped because the JSON body escapes the quotes inside the dictionary markup.
                Assert.All(server.Requests, r => Assert.Contains("mstrans:dictionary translation=", Regex.Unescape(r.Body)));
                // The server replaces only "hello", so the term's markup comes back as sent.
                // Results follow the order of the findings.
                Assert.Equal(Enumerable.Range(1, 5).Select(i => $"<p>hallo <mstrans:dictionary translation=\"Foliensatz\">deck</mstrans:dictionary> {i}</p>"), results.Select(r => r.Translations.Single().Text));
            }
        }

        /// <summary>
        /// The Azure provider with the chat client that one &lt;wizard&gt; entry of AI.xml gives
        /// (as InitProvider builds it), with an HttpClient that sends to 127.0.0.1.
        /// </summary>
        private class SignedInProvider : AIAzureProvider
        {
            public SignedInProvider(int port, int chunkSize = 1)
                : base(1, chunkSize, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()))
            {
                var doc = new XmlDocument();
                doc.LoadXml("<wizard resourceName=\"res\" modelDeploymentName=\"dep\" api=\"chat\" apiVersion=\"2024-10-21\" client=\"http\" />");
                var client = new AIAzureWizardChatHttpBufferedClient(new HttpClient(new LoopbackHandler(port)), new SignedIn(), new AIWizardSettings("system", doc.DocumentElement));
                WizardClients.Add(client);
                CurrentWizardClient = client;
                // These flags mark the provider as set up without the sign-in that would normally
                // do it.
                IsWizardInitialized = true;

                // A translator entry of AI.xml; the provider calls it through its REST client.
                doc.LoadXml("<translator name=\"t\" type=\"Azure\" region=\"westeurope\" resourceId=\"r\" />");
                Translators.Add(new Translator(doc.DocumentElement));
                IsTranslationInitialized = true;
                // A private field set by reflection. If the name stops matching, GetField returns
                // null and SetValue throws.
                typeof(AIAzureProvider).GetField("graphClient", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, new GraphClient(new SignedIn(), "test"));
                // The port is static, so the last provider created wins. Tests of the "AddIn"
                // collection run one at a time.
                Loopback.Port = port;
            }
        }

        /// <summary>
        /// Sends the REST client's requests for the translator service to 127.0.0.1 instead.
        /// </summary>
        private class Loopback : IWebRequestCreate
        {
            public static int Port;

            static Loopback()
            {
                // The static constructor runs once, when Port is first set. The prefix then
                // applies process-wide to every WebRequest.Create for the translator host.
                WebRequest.RegisterPrefix("https://api.cognitive.microsofttranslator.com/", new Loopback());
            }

            /// <summary>
            /// Path and query are kept, so the asserts see what the client asked for.
            /// </summary>
            public WebRequest Create(Uri uri) => WebRequest.Create($"http://127.0.0.1:{Port}{uri.PathAndQuery}");
        }

        private class SignedIn : Authenticator
        {
            public SignedIn() { Token = "token"; }
            /// <summary>
            /// Returns itself, so the token stays "token".
            /// </summary>
            public override Authenticator Reauthenticate() => this;
            public override string GetCurrentUsername() => "user";
        }

        /// <summary>
        /// Sends each request to the same path on 127.0.0.1 instead of the service's host.
        /// </summary>
        private class LoopbackHandler : HttpClientHandler
        {
            private readonly int port;

            public LoopbackHandler(int port) { this.port = port; }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // Only scheme, host and port change; the path and query reach the server as sent.
                request.RequestUri = new Uri($"http://127.0.0.1:{port}{request.RequestUri.PathAndQuery}");
                return base.SendAsync(request, cancellationToken);
            }
        }

        /// <summary>
        /// Answers every request on 127.0.0.1 with what the given function makes of its body.
        /// </summary>
        internal class Server : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            private readonly Thread thread;

            public int Port { get; }
            public System.Collections.Concurrent.ConcurrentQueue<(string PathAndQuery, string Authorization, string Body)> Requests { get; } = new System.Collections.Concurrent.ConcurrentQueue<(string, string, string)>();

            public Server(Func<string, string> answer)
            {
                // Starts at a random port from 17000 to 18999 and moves to the next port while
                // binding fails. The loop has no upper bound.
                for (Port = 17000 + new Random().Next(2000); ; Port++)
                {
                    try
                    {
                        listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
                        listener.Start();
                        break;
                    }
                    catch (HttpListenerException)
                    {
                        // The failed prefix is cleared so the listener starts only on the next
                        // one.
                        listener.Prefixes.Clear();
                    }
                }
                thread = new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            // Blocks until a request comes. Closing the listener in Dispose makes
                            // it throw, and the catches below end the thread.
                            var context = listener.GetContext();
                            string body;
                            using (var reader = new StreamReader(context.Request.InputStream))
                            {
                                body = reader.ReadToEnd();
                            }
                            // Queued before the answer is written, so the request is recorded by
                            // the time the client has its response.
                            Requests.Enqueue((context.Request.Url.PathAndQuery, context.Request.Headers["Authorization"], body));
                            var reply = System.Text.Encoding.UTF8.GetBytes(answer(body));
                            context.Response.ContentType = "application/json";
                            context.Response.OutputStream.Write(reply, 0, reply.Length);
                            context.Response.Close();
                        }
                    }
                    catch (HttpListenerException) { }
                    catch (ObjectDisposedException) { }
                    catch (InvalidOperationException) { }
                });
                thread.Start();
            }

            public void Dispose()
            {
                listener.Close();
                // The wait for the thread is capped at 5 s.
                thread.Join(5000);
            }
        }
    }
}
