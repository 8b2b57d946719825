/*
 * Drives Form1 end to end against the portal that the static constructor starts once, on the port
 * taken from the PortalUrl setting. Each test builds and shows its own Form1, reaches its
 * non-public controls by reflection through Get, fills text boxes and clicks buttons. Click keeps
 * a timer running during the click, so the modal dialogs that a button opens are recorded and
 * dismissed and the click can return; the tests then assert on those dialog texts, on the controls
 * and on the files written. The expected counts and UUID file names depend on the portal's data
 * folder beside the tests.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace WindowsApplication1.Tests
{
    // What a user does, through Form1 as Program starts it, on the SAT portal stand-in that App.config names.
    public class Form1Tests
    {
        private const string Rfc = "MOPE800101AB1", Password = "Pedro.2026";

        static Form1Tests()
        {
            // A static constructor runs once, before the first test touches the class, so every
            // test shares one portal; only the port is read from the URL, because Start always
            // listens on 127.0.0.1.
            Portal.Program.Start(new Uri(ConfigurationManager.AppSettings["PortalUrl"]).Port);
        }

        /// <summary>
        /// Returns nonzero when the cookie is stored; the last test uses it to plant a cookie in
        /// the same store that GetGlobalCookies reads, without any page setting it.
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Ansi)]
        private static extern int InternetSetCookieEx(string url, string name, string data, int flags, IntPtr reserved);

        private static Form1 Start()
        {
            var form = new Form1();
            form.Show();
            return form;
        }

        /// <summary>
        /// Requires a non-public instance property of exactly this name, so a renamed control makes
        /// GetProperty return null and the call throw, and a control of another type fails the
        /// cast.
        /// </summary>
        private static T Get<T>(Form1 form, string name) => (T)typeof(Form1).GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        // Clicks the button while a timer answers OK to each dialog that opens; returns their texts.
        private static List<string> Click(Form1 form, string button)
        {
            var texts = new List<string>();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // The tick runs on the UI thread, and it fires while PerformClick is blocked
                    // because a modal dialog pumps messages. ToList takes a snapshot first, since
                    // closing a dialog changes Application.OpenForms during the loop.
                    foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible).ToList())
                    {
                        // Reads a private msgbox_text field when the dialog type has one, and
                        // otherwise falls back to the window's title.
                        texts.Add((string)dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(dialog) ?? dialog.Text);
                        // Controls searches nested containers too, and a dialog with no OK button
                        // is closed instead.
                        var ok = Controls(dialog).OfType<Button>().FirstOrDefault(b => b.Text == "OK");
                        if (ok != null)
                            ok.PerformClick();
                        else
                            dialog.Close();
                    }
                };
                timer.Start();
                // Returns only after every dialog that the click opened has been answered by the
                // timer.
                Get<Button>(form, button).PerformClick();
                // What the click left queued, such as a form's submission, runs now.
                Application.DoEvents();
            }

            return texts;
        }

        /// <summary>
        /// Flattens the tree depth first, each control ahead of its own descendants.
        /// </summary>
        private static IEnumerable<Control> Controls(Control control) => control.Controls.Cast<Control>().SelectMany(c => Controls(c).Prepend(c));

        private static List<string> LogIn(Form1 form, string password)
        {
            Get<TextBox>(form, "TextBox1").Text = Rfc;
            Get<TextBox>(form, "TextBox2").Text = password;
            return Click(form, "Button1");
        }

        [Fact]
        public void StartShowsTheLoginPage()
        {
            using (var form = Start())
            {
                Assert.Equal("Descarga Masiva de XML del SAT", form.Text);
                Assert.NotNull(Get<WebBrowser>(form, "WebBrowser1").Document.GetElementById("Ecom_User_ID"));
            }
        }

        [Fact]
        public void EntrarOpensTheReceivedInvoices()
        {
            using (var form = Start())
            {
                // A successful login opens no dialog, and the portal's redirect lands the browser
                // on the listing page.
                Assert.Empty(LogIn(form, Password));
                var document = Get<WebBrowser>(form, "WebBrowser1").Document;
                Assert.Equal("/ConsultaReceptor.aspx", document.Url.AbsolutePath);
                // The portal shows one BtnDescarga image per CFDI of the account, so two rows are
                // expected.
                Assert.Equal(2, document.Images.Cast<HtmlElement>().Count(i => i.Id == "BtnDescarga"));
            }
        }

        [Fact]
        public void EntrarWithAWrongPasswordStartsTheLoginAgain()
        {
            using (var form = Start())
            {
                Assert.StartsWith("Error en el usuario o contraseña", Assert.Single(LogIn(form, "otra")));
                // Both the RFC and the password boxes must be left empty after the failed attempt.
                Assert.Equal("", Get<TextBox>(form, "TextBox1").Text + Get<TextBox>(form, "TextBox2").Text);
                Assert.NotNull(Get<WebBrowser>(form, "WebBrowser1").Document.GetElementById("Ecom_User_ID"));
            }
        }

        [Fact]
        public void FolderButtonPutsTheChosenFolderInTheField()
        {
            using (var form = Start())
            {
                Assert.Single(Click(form, "Button3"));
                // Accepting the single dialog with its initial selection must put the Personal
                // folder into TextBox3.
                Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Get<TextBox>(form, "TextBox3").Text);
            }
        }

        [Fact]
        public void DescargarWithoutAFolderAsksForOne()
        {
            using (var form = Start())
            {
                // A blank folder of spaces counts as no folder, so no download starts and no
                // dialog other than the warning appears.
                Get<TextBox>(form, "TextBox3").Text = " ";
                Assert.StartsWith("Debe seleccionar primero el directorio", Assert.Single(Click(form, "Button2")));
                Assert.Empty(Get<ListBox>(form, "ListBox1").Items);
            }
        }

        [Fact]
        public void DescargarSavesEachCfdiUnderItsUuid()
        {
            // A new folder named by a GUID ensures that no earlier run has left files in it.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            // A file of the user's that is not XML keeps its name.
            File.WriteAllText(Path.Combine(folder, "notas.txt"), "compras");
            using (var form = Start())
            {
                LogIn(form, Password);
                Get<TextBox>(form, "TextBox3").Text = folder;
                Assert.Equal(new[] { "Se descargaron 2 archivos en la carpeta [" + folder + "]" }, Click(form, "Button2"));
                // Each entry must be the download URL of one CFDI, whose Datos value is a data
                // file name such as cfdi1.
                Assert.All(Get<ListBox>(form, "ListBox1").Items.Cast<string>(), a => Assert.Matches(@"^http://127\.0\.0\.1:\d+/RecuperaCfdi\.aspx\?Datos=cfdi\d$", a));
                var data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
                // Each download is saved under the UUID of its TimbreFiscalDigital with its
                // contents unchanged.
                Assert.Equal(File.ReadAllText(Path.Combine(data, "cfdi1.xml")), File.ReadAllText(Path.Combine(folder, "6F2C1A3E-8B4D-4E21-9C7A-2D5B3E8F1A04.xml")));
                Assert.Equal(File.ReadAllText(Path.Combine(data, "cfdi2.xml")), File.ReadAllText(Path.Combine(folder, "A93D0B7C-15E2-4F6A-8D31-C4B27E90F5D6.xml")));
                // That makes three files: the two CFDIs plus notas.txt.
                Assert.Equal(3, Directory.GetFiles(folder).Length);

                // Again into the same folder: the UUID names are taken, so the new files keep theirs.
                Click(form, "Button2");
                Assert.Equal(new[] { "1.xml", "2.xml", "6F2C1A3E-8B4D-4E21-9C7A-2D5B3E8F1A04.xml", "A93D0B7C-15E2-4F6A-8D31-C4B27E90F5D6.xml", "notas.txt" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
            }
        }

        [Fact]
        public void GetGlobalCookiesReadsTheHttpOnlySessionOfTheUrlsHostOnly()
        {
            // The cookie is set at /login on portal.prueba as HttpOnly, so the read must find it
            // from another path of the same host.
            Assert.Equal(1, InternetSetCookieEx("http://portal.prueba/login", null, "sesion=abc; Path=/; HttpOnly", 0x2000, IntPtr.Zero));
            Assert.Equal("sesion=abc", Form1.GetGlobalCookies("http://portal.prueba/ConsultaReceptor.aspx"));
            // A host that received no cookie yields null rather than an empty string.
            Assert.Null(Form1.GetGlobalCookies("http://otro.prueba/ConsultaReceptor.aspx"));
        }
    }
}
