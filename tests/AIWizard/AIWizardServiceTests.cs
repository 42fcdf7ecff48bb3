using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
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

            using (var server = new ChatServer("<p>Hello World</p>"))
            {
                var provider = new SignedInProvider(server.Port);
                AddInHost.WhenFormOpens<AIWizardForm>(form =>
                {
                    var source = form.Controls.Find("SourceText", true).Single();
                    var result = form.Controls.Find("ResultText", true).Single();
                    bool sent = false;
                    var deadline = DateTime.Now.AddSeconds(20);
                    var timer = new System.Windows.Forms.Timer { Interval = 50 };
                    // Once the selected text is shown the prompt is sent; once the answer is shown it is accepted.
                    timer.Tick += (s, e) =>
                    {
                        if (!sent && source.Text.Contains("hello world"))
                        {
                            sent = true;
                            form.Controls.Find("PromptMemo", true).OfType<MemoEdit>().Single().Text = "Capitalize";
                            form.Controls.Find("ProcessPromptButton", true).OfType<SimpleButton>().Single().PerformClick();
                        }
                        var accept = form.Controls.Find("AcceptButton", true).OfType<SimpleButton>().Single();
                        bool answered = result.Text.Contains("Hello World") && accept.Enabled;
                        if (answered || DateTime.Now > deadline)
                        {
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

                Assert.Equal("/openai/deployments/dep/chat/completions?api-version=2024-10-21", server.PathAndQuery);
                Assert.Equal("Bearer token", server.Authorization);
                Assert.Contains("Capitalize", server.Body);
                Assert.Contains("hello world", server.Body);
            }
            Assert.Equal("Hello World", box.TextFrame.TextRange.Text);
        }

        /// <summary>
        /// The Azure provider with the chat client that one &lt;wizard&gt; entry of AI.xml gives
        /// (as InitProvider builds it), with an HttpClient that sends to 127.0.0.1.
        /// </summary>
        private class SignedInProvider : AIAzureProvider
        {
            public SignedInProvider(int port)
                : base(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()))
            {
                var doc = new XmlDocument();
                doc.LoadXml("<wizard resourceName=\"res\" modelDeploymentName=\"dep\" api=\"chat\" apiVersion=\"2024-10-21\" client=\"http\" />");
                var client = new AIAzureWizardChatHttpBufferedClient(new HttpClient(new LoopbackHandler(port)), new SignedIn(), new AIWizardSettings("system", doc.DocumentElement));
                WizardClients.Add(client);
                CurrentWizardClient = client;
                IsWizardInitialized = true;
            }
        }

        private class SignedIn : Authenticator
        {
            public SignedIn() { Token = "token"; }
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
                request.RequestUri = new Uri($"http://127.0.0.1:{port}{request.RequestUri.PathAndQuery}");
                return base.SendAsync(request, cancellationToken);
            }
        }

        /// <summary>
        /// Answers one chat completions request with one choice holding the given content.
        /// </summary>
        internal class ChatServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            private readonly Thread thread;

            public int Port { get; }
            public string PathAndQuery { get; private set; }
            public string Authorization { get; private set; }
            public string Body { get; private set; }

            public ChatServer(string content)
            {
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
                        listener.Prefixes.Clear();
                    }
                }
                thread = new Thread(() =>
                {
                    try
                    {
                        var context = listener.GetContext();
                        PathAndQuery = context.Request.Url.PathAndQuery;
                        Authorization = context.Request.Headers["Authorization"];
                        using (var reader = new StreamReader(context.Request.InputStream))
                        {
                            Body = reader.ReadToEnd();
                        }
                        var reply = System.Text.Encoding.UTF8.GetBytes("{\"choices\":[{\"index\":0,\"message\":{\"role\":\"assistant\",\"content\":\"" + content.Replace("\"", "\\\"") + "\"}}]}");
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(reply, 0, reply.Length);
                        context.Response.Close();
                    }
                    catch (HttpListenerException) { }
                    catch (ObjectDisposedException) { }
                });
                thread.Start();
            }

            public void Dispose()
            {
                listener.Close();
                thread.Join(5000);
            }
        }
    }
}
