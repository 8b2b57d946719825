// Stands in for the browser engine, which is Internet Explorer on Windows. Mono's WebBrowser loads
// it as the assembly "mono-webkit" when MONO_BROWSER_ENGINE=webkit. It draws nothing: it fetches
// pages over HTTP with the cookies of the WinINet stand-in (../wininet), parses them into a DOM with
// HtmlAgilityPack and raises the load events. A load is complete when Go returns; a form that a
// click sends is loaded once the code that clicked has returned, unless another load starts first.
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;
using static Mono.WebKit.Node;

#pragma warning disable 67

namespace Mono.WebKit
{
    public class WebBrowser : IWebBrowser, INavigation
    {
        private const int INTERNET_COOKIE_HTTPONLY = 0x2000;

        [DllImport("wininet.dll", CharSet = CharSet.Ansi)]
        private static extern bool InternetGetCookieEx(string url, string name, StringBuilder data, ref uint size, int flags, IntPtr reserved);

        [DllImport("wininet.dll", CharSet = CharSet.Ansi)]
        private static extern int InternetSetCookieEx(string url, string name, string data, int flags, IntPtr reserved);

        private Document document;
        private int loads;

        public IDocument Document => document;
        public bool Initialized { get; private set; }
        public INavigation Navigation => this;

        public event LoadStartedEventHandler LoadStarted;
        public event LoadCommitedEventHandler LoadCommited;
        public event LoadFinishedEventHandler LoadFinished;
        public event AlertEventHandler Alert;
        public event ContextMenuEventHandler ContextMenuShown;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event EventHandler Focus;
        public event NodeEventHandler KeyDown, KeyPress, KeyUp, MouseClick, MouseDoubleClick, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseUp;
        public event NavigationRequestedEventHandler NavigationRequested;
        public event ProgressChangedEventHandler ProgressChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event StatusChangedEventHandler StatusChanged;

        public bool Load(IntPtr handle, int width, int height) => Initialized = true;
        public void Resize(int width, int height) { }
        public void Activate() { }
        public void Deactivate() { }
        public void FocusIn(FocusOption focus) { }
        public void FocusOut() { }
        public void Shutdown() { }

        public void Go(string url) => Open(new Uri(url), null);

        // Mono's WebBrowser reloads whenever its form is enabled or disabled, around each modal dialog.
        public void Reload(ReloadOption option)
        {
            if (document != null)
                Open(document.url, null);
        }

        // As a browser does, the form is sent after the click's script has returned, on the UI thread.
        internal void Submit(Uri url, string form)
        {
            var load = loads;
            SynchronizationContext.Current.Post(state => { if (load == loads) Open(url, form); }, null);
        }

        // Requests the url (a POST of form when it is given), follows redirects, and shows the answer:
        // the page, the error status's page, or an error page when nothing answers.
        internal void Open(Uri url, string form)
        {
            loads++;
            LoadStarted?.Invoke(this, new LoadStartedEventArgs(url.AbsoluteUri, null));
            string html;
            try
            {
                for (var redirects = 0; ; redirects++)
                {
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    request.AllowAutoRedirect = false;
                    var cookies = new StringBuilder(0x2000);
                    var size = (uint)cookies.Capacity;
                    if (InternetGetCookieEx(url.AbsoluteUri, null, cookies, ref size, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero))
                        request.Headers[HttpRequestHeader.Cookie] = cookies.ToString();
                    if (form != null)
                    {
                        request.Method = "POST";
                        request.ContentType = "application/x-www-form-urlencoded";
                        using (var writer = new StreamWriter(request.GetRequestStream()))
                            writer.Write(form);
                    }

                    HttpWebResponse response;
                    try { response = (HttpWebResponse)request.GetResponse(); }
                    catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
                    using (response)
                    {
                        foreach (var cookie in response.Headers.GetValues("Set-Cookie") ?? new string[0])
                            InternetSetCookieEx(url.AbsoluteUri, null, cookie, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero);
                        var location = response.Headers[HttpResponseHeader.Location];
                        if (location == null || redirects == 20)
                        {
                            html = new StreamReader(response.GetResponseStream()).ReadToEnd();
                            break;
                        }

                        url = new Uri(url, location);
                        form = null;
                    }
                }
            }
            catch (System.Exception e)
            {
                html = "<html><body><h1>No se puede mostrar esta página</h1><p>" + WebUtility.HtmlEncode(e.Message) + "</p></body></html>";
            }

            document = new Document(this, url, html);
            LoadCommited?.Invoke(this, new LoadCommitedEventArgs(url.AbsoluteUri));
            LoadFinished?.Invoke(this, new LoadFinishedEventArgs(url.AbsoluteUri));
        }

        public bool Offline { get => throw NotSupported; set => throw NotSupported; }
        public IWindow Window => throw NotSupported;
        public void ExecuteScript(string script) => throw NotSupported;
        public void Render(byte[] data) => throw NotSupported;
        public void Render(string html) => throw NotSupported;
        public void Render(string html, string uri, string contentType) => throw NotSupported;
        public bool CanGoBack => throw NotSupported;
        public bool CanGoForward => throw NotSupported;
        public int HistoryCount => throw NotSupported;
        public bool Back() => throw NotSupported;
        public bool Forward() => throw NotSupported;
        public void Go(int index) => throw NotSupported;
        public void Go(int index, bool relative) => throw NotSupported;
        public void Go(string url, LoadFlags flags) => throw NotSupported;
        public void Home() => throw NotSupported;
        public void Reload() => throw NotSupported;
        public void Stop() => throw NotSupported;
    }
}
