// The DOM of the browser engine stand-in (see WebBrowser.cs): HtmlAgilityPack's nodes behind the
// interfaces that Mono's HtmlDocument and HtmlElement call. Members that they don't call throw.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HtmlAgilityPack;
using Mono.WebBrowser.DOM;

#pragma warning disable 67

namespace Mono.WebKit
{
    public abstract class Node : INode
    {
        internal static NotSupportedException NotSupported => new NotSupportedException();

        internal readonly HtmlNode node;

        protected Node(HtmlNode node)
        {
            this.node = node;
        }

        public abstract IDocument Owner { get; }

        /// <summary>
        /// None of these events is ever raised, since nothing here dispatches input, whereas a
        /// browser's DOM nodes fire them on user actions.
        /// </summary>
        public event NodeEventHandler Click, DoubleClick, KeyDown, KeyPress, KeyUp, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseOver, MouseUp, OnBlur, OnFocus;

        public INode AppendChild(INode child) => throw NotSupported;
        public void AttachEventHandler(string eventName, Delegate handler) => throw NotSupported;
        public void AttachEventHandler(string eventName, EventHandler handler) => throw NotSupported;
        public void DetachEventHandler(string eventName, Delegate handler) => throw NotSupported;
        public void DetachEventHandler(string eventName, EventHandler handler) => throw NotSupported;
        public void FireEvent(string eventName) => throw NotSupported;
        public INode InsertBefore(INode newChild, INode refChild) => throw NotSupported;
        public INode RemoveChild(INode child) => throw NotSupported;
        public INode ReplaceChild(INode newChild, INode oldChild) => throw NotSupported;
        public IntPtr AccessibleObject => throw NotSupported;
        public IAttributeCollection Attributes => throw NotSupported;
        public INodeList ChildNodes => throw NotSupported;
        public INode FirstChild => throw NotSupported;
        public INode LastChild => throw NotSupported;
        public string LocalName => throw NotSupported;
        public INode Next => throw NotSupported;
        public INode Parent => throw NotSupported;
        public INode Previous => throw NotSupported;
        public NodeType Type => throw NotSupported;
        public string Value { get => throw NotSupported; set => throw NotSupported; }
    }

    public class Document : Node, IDocument
    {
        internal readonly WebBrowser browser;
        internal readonly Uri url;
        internal Element active;

        static Document()
        {
            // By default HtmlAgilityPack leaves a form's inputs outside of it.
            HtmlNode.ElementsFlags.Remove("form");
        }

        internal Document(WebBrowser browser, Uri url, string html) : base(Parse(html))
        {
            this.browser = browser;
            this.url = url;
        }

        private static HtmlNode Parse(string html)
        {
            var document = new HtmlDocument();
            document.LoadHtml(html);
            return document.DocumentNode;
        }

        public override IDocument Owner => null;
        public string Url => url.AbsoluteUri;
        public IElementCollection Images => GetElementsByTagName("img");

        public IElement GetElementById(string id)
        {
            var found = node.Descendants().FirstOrDefault(n => n.Id == id);
            return found == null ? null : new Element(this, found);
        }

        public IElementCollection GetElementsByTagName(string name) => new Elements(node.Descendants(name).Select(n => new Element(this, n)));

        // Mono's HtmlElement.InvokeMember("click") sends this script without naming the element: it
        // is the one whose Owner was asked for last, which InvokeMember does right before.
        public string InvokeScript(string script)
        {
            // Only this exact text does anything and the result is always null, whereas a browser
            // engine runs whatever script it is given.
            if (script == "eval ('click()');")
                active?.PerformClick();
            return null;
        }

        public event EventHandler LoadStopped;

        public IAttribute CreateAttribute(string name) => throw NotSupported;
        public IElement CreateElement(string tagName) => throw NotSupported;
        public IElement GetElement(int x, int y) => throw NotSupported;
        public void Write(string text) => throw NotSupported;
        public IElement Active => throw NotSupported;
        public string ActiveLinkColor { get => throw NotSupported; set => throw NotSupported; }
        public IElementCollection Anchors => throw NotSupported;
        public IElementCollection Applets => throw NotSupported;
        public string BackColor { get => throw NotSupported; set => throw NotSupported; }
        public string Background { get => throw NotSupported; set => throw NotSupported; }
        public IElement Body => throw NotSupported;
        public string Charset { get => throw NotSupported; set => throw NotSupported; }
        public string Cookie { get => throw NotSupported; set => throw NotSupported; }
        public IDocumentType DocType => throw NotSupported;
        public IElement DocumentElement => throw NotSupported;
        public string Domain => throw NotSupported;
        public string ForeColor { get => throw NotSupported; set => throw NotSupported; }
        public IElementCollection Forms => throw NotSupported;
        public IDOMImplementation Implementation => throw NotSupported;
        public string LinkColor { get => throw NotSupported; set => throw NotSupported; }
        public IElementCollection Links => throw NotSupported;
        public IStylesheetList Stylesheets => throw NotSupported;
        public string Title { get => throw NotSupported; set => throw NotSupported; }
        public string VisitedLinkColor { get => throw NotSupported; set => throw NotSupported; }
        public IWindow Window => throw NotSupported;
    }

    public class Element : Node, IElement
    {
        private readonly Document document;

        internal Element(Document document, HtmlNode node) : base(node)
        {
            this.document = document;
        }

        public override IDocument Owner
        {
            get
            {
                document.active = this;
                return document;
            }
        }

        public string GetAttribute(string name) => node.Attributes[name]?.DeEntitizeValue ?? "";
        public void SetAttribute(string name, string value) => node.SetAttributeValue(name, value);
        public string OuterHTML { get => node.OuterHtml; set => throw NotSupported; }

        // A submit input sends its form; a radio or checkbox is checked.
        internal void PerformClick()
        {
            var type = GetAttribute("type").ToLowerInvariant();
            if (type == "radio" || type == "checkbox")
                SetAttribute("checked", "checked");
            var form = node.Ancestors("form").FirstOrDefault();
            if (type != "submit" || form == null)
                return;
            // Only input elements are gathered, while a browser also sends the chosen options of
            // select fields and the text of textarea fields.
            var fields = form.Descendants("input").Select(n => new Element(document, n)).Where(input => input.GetAttribute("name") != "" && (input.node == node || Sent(input)));
            // Spaces become %20 here, whereas a browser encodes them as + in form data.
            var data = string.Join("&", fields.Select(input => Uri.EscapeDataString(input.GetAttribute("name")) + "=" + Uri.EscapeDataString(input.GetAttribute("value"))));
            var action = new Uri(document.url, HtmlEntity.DeEntitize(form.GetAttributeValue("action", "")));
            // The form's enctype is ignored and a post always carries URL-encoded fields, whereas
            // a browser sends multipart/form-data when the form asks for it.
            if (form.GetAttributeValue("method", "get").ToLowerInvariant() == "post")
                document.browser.Submit(action, data);
            else
                document.browser.Submit(new UriBuilder(action) { Query = data }.Uri, null);
        }

        private static bool Sent(Element input)
        {
            var type = input.GetAttribute("type").ToLowerInvariant();
            if (type == "radio" || type == "checkbox")
                return input.node.Attributes["checked"] != null;
            return type != "submit" && type != "button" && type != "reset" && type != "image";
        }

        public IElement AppendChild(IElement child) => throw NotSupported;
        public void Blur() => throw NotSupported;
        public void Focus() => throw NotSupported;
        public IElementCollection GetElementsByTagName(string id) => throw NotSupported;
        public bool HasAttribute(string name) => throw NotSupported;
        public void ScrollIntoView(bool alignWithTop) => throw NotSupported;
        public IElementCollection All => throw NotSupported;
        public IElementCollection Children => throw NotSupported;
        public int ClientHeight => throw NotSupported;
        public int ClientWidth => throw NotSupported;
        public Stream ContentStream => throw NotSupported;
        public bool Disabled { get => throw NotSupported; set => throw NotSupported; }
        public string InnerHTML { get => throw NotSupported; set => throw NotSupported; }
        public string InnerText { get => throw NotSupported; set => throw NotSupported; }
        public int OffsetHeight => throw NotSupported;
        public int OffsetLeft => throw NotSupported;
        public IElement OffsetParent => throw NotSupported;
        public int OffsetTop => throw NotSupported;
        public int OffsetWidth => throw NotSupported;
        public string OuterText { get => throw NotSupported; set => throw NotSupported; }
        public int ScrollHeight => throw NotSupported;
        public int ScrollLeft { get => throw NotSupported; set => throw NotSupported; }
        public int ScrollTop { get => throw NotSupported; set => throw NotSupported; }
        public int ScrollWidth => throw NotSupported;
        public string Style { get => throw NotSupported; set => throw NotSupported; }
        public int TabIndex { get => throw NotSupported; set => throw NotSupported; }
        public string TagName => throw NotSupported;
    }

    public class Elements : ArrayList, IElementCollection
    {
        internal Elements(IEnumerable<Element> elements) : base(elements.ToList())
        {
        }

        public new IElement this[int index] { get => (IElement)base[index]; set => base[index] = value; }
        INode INodeList.this[int index] { get => this[index]; set => base[index] = value; }
    }
}
