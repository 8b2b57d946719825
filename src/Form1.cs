/*
 * Drives an embedded browser through the portal login, then bulk-downloads the XML files linked
 * from the results page and renames each one by its UUID. Form1_Load opens the login page.
 * Button1_Click fills in and submits the form and sets Login_Enviado, which the first
 * DocumentCompleted handler reads to open the query page once the submitted page has loaded.
 * Button2_Click scrapes the download links into ListBox1 and fetches them with a WebClient
 * carrying the browser's cookies from GetGlobalCookies. It then scans the folder chosen through
 * Button3_Click.
 */
using Microsoft.VisualBasic;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace WindowsApplication1
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Used both as the flag that lets InternetGetCookieEx return HttpOnly cookies and, in
        /// GetGlobalCookies, as the buffer size: 0x2000 is 8192 characters.
        /// </summary>
        private const int INTERNET_COOKIE_HTTPONLY = 0x2000;
        /// <summary>
        /// Both are read once when the type is initialised. Page names are appended to PortalUrl
        /// directly, as in PortalUrl + "ConsultaReceptor.aspx", so it needs a trailing slash.
        /// </summary>
        private static readonly string LoginUrl = ConfigurationManager.AppSettings["LoginUrl"], PortalUrl = ConfigurationManager.AppSettings["PortalUrl"];
        /// <summary>
        /// Set by Button1_Click and cleared by the next WebBrowser1_DocumentCompleted, so only the
        /// first page loaded after a submit triggers the move to the query page.
        /// </summary>
        private bool Login_Enviado;

        /// <summary>
        /// WinINet holds the cookie store the WebBrowser control uses, so reading it here hands the
        /// browser session to code outside the browser.
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool InternetGetCookieEx(string pchURL, string pchCookieName, StringBuilder pchCookieData, ref uint pcchCookieData, int dwFlags, IntPtr lpReserved);

        /// <summary>
        /// Navigation is asynchronous, so the login fields are filled in only later, when Button1
        /// is clicked.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            WebBrowser1.Navigate(LoginUrl);
            TextBox1.Focus();
        }

        /// <summary>
        /// Runs after every completed page. Each input whose id is btnCert shows the message,
        /// reloads the login page and clears both text boxes.
        /// </summary>
        private void CheckLoginRejected()
        {
            foreach (HtmlElement Elemento in WebBrowser1.Document.GetElementsByTagName("input"))
            {
                if (Elemento.GetAttribute("id") == "btnCert")
                {
                    Interaction.MsgBox("Error en el usuario o contraseña, espere a que cargue de nuevo la página para que pueda capturar los datos correctos", MsgBoxStyle.Information, "Descarga Masiva de XML");
                    WebBrowser1.Navigate(LoginUrl);
                    TextBox1.Text = "";
                    TextBox2.Text = "";
                    TextBox1.Focus();
                }
            }
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            // This callback is process-wide and governs .NET requests such as the WebClient
            // downloads in Button2_Click. It accepts a certificate only when there are no policy
            // errors. The WebBrowser control makes its own checks.
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateCertificate);
            // GetElementById returns null when the login page has not loaded or lacks the field,
            // and the chained call then throws.
            WebBrowser1.Document.GetElementById("Ecom_User_ID").SetAttribute("value", TextBox1.Text);
            WebBrowser1.Document.GetElementById("Ecom_Password").SetAttribute("value", TextBox2.Text);
            WebBrowser1.Document.GetElementById("submit").InvokeMember("click");
            // The list page is requested once the page that the submit loads has completed
            // (WebBrowser1_DocumentCompleted), as navigating now would cancel the submit.
            Login_Enviado = true;
        }

        public bool ValidateCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        private void Button3_Click(object sender, EventArgs e)
        {
            try
            {
                // Reset clears any path or description left from a previous use before the new
                // values are set.
                FolderBrowserDialog1.Reset();
                FolderBrowserDialog1.Description = " Seleccionar una carpeta ";
                // Personal is the user's Documents folder, where browsing starts. Turning off
                // ShowNewFolderButton limits the choice to folders that already exist.
                FolderBrowserDialog1.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                FolderBrowserDialog1.ShowNewFolderButton = false;
                DialogResult DrRespuesta = FolderBrowserDialog1.ShowDialog();
                // TextBox3 keeps its previous value when the dialog is cancelled.
                if (DrRespuesta == System.Windows.Forms.DialogResult.OK)
                {
                    TextBox3.Text = FolderBrowserDialog1.SelectedPath;
                }

                FolderBrowserDialog1.Dispose();
            }
            catch (Exception ex)
            {
                Interaction.MsgBox(ex.Message, MsgBoxStyle.Critical);
            }
        }

        private void Button2_Click(object sender, EventArgs e)
        {
            // TextBox3 is read-only, so a folder can only come from Button3_Click.
            if (string.IsNullOrEmpty(TextBox3.Text.Trim()))
            {
                Interaction.MsgBox("Debe seleccionar primero el directorio donde se descargarán los archivos", MsgBoxStyle.Information, "Descarga Masiva de XML");
                return;
            }

            ListBox1.Items.Clear();
            // Only images with id BtnDescarga on the page now shown are used. With none, nothing
            // is downloaded and the count reported is 0.
            foreach (HtmlElement Elemento in WebBrowser1.Document.Images)
            {
                string Texto = Elemento.GetAttribute("id");
                if (Texto == "BtnDescarga")
                {
                    Texto = Strings.Replace(Elemento.OuterHtml, "\"", "");
                    // InStr is 1-based and returns 0 when the text is absent. If "?Datos=" starts
                    // at position 10 and the closing marker at 30, Substring(10, 19) takes
                    // zero-based characters 10 to 28. This drops the "?" and keeps everything from
                    // "Datos=" up to just before the quote. Without the closing marker the length
                    // turns negative and Substring throws.
                    int Primera_Posicion = Strings.InStr(Texto, "?Datos="), Ultima_Posicion = Strings.InStr(Texto, "','Recuperacion')");
                    Texto = Texto.Substring(Primera_Posicion, Ultima_Posicion - Primera_Posicion - 1);
                    Texto = PortalUrl + "RecuperaCfdi.aspx?" + Texto;
                    ListBox1.Items.Add(Texto);
                }
            }

            var WC = new WebClient();
            // WebClient shares no session with the browser, so the cookies, HttpOnly ones
            // included, are copied into the request header.
            WC.Headers.Add(HttpRequestHeader.Cookie, GetGlobalCookies(WebBrowser1.Document.Url.ToString()));
            int Control_de_archivo = 0;
            for (int I = 0; I < ListBox1.Items.Count; I++)
            {
                Control_de_archivo = I + 1;
                string Archivo = ListBox1.Items[I].ToString().Trim();
                // Files are named 1.xml, 2.xml and so on in list order. DownloadFile overwrites a
                // file of the same name, and a failed download throws and ends the whole run.
                WC.DownloadFile(Archivo, TextBox3.Text.Trim() + @"\" + Control_de_archivo.ToString() + ".xml");
            }

            string Ruta_Archivo = "", UUID = "";
            var DI = new DirectoryInfo(TextBox3.Text.Trim());
            // Every file in the folder is scanned, not only the ones just downloaded, so files
            // already there may be renamed too.
            foreach (var archivo in DI.GetFiles())
            {
                Ruta_Archivo = TextBox3.Text.Trim() + @"\" + archivo.Name;
                var LeerXML = new XmlTextReader(Ruta_Archivo);
                // With no resolver, external DTDs and entities are not fetched while reading.
                LeerXML.XmlResolver = null;
                try
                {
                    // Every attribute named UUID on any element is read, and the last one found
                    // wins.
                    while (LeerXML.Read())
                    {
                        switch (LeerXML.NodeType)
                        {
                            case XmlNodeType.Element:
                                {
                                    if (LeerXML.HasAttributes)
                                    {
                                        while (LeerXML.MoveToNextAttribute())
                                        {
                                            if (LeerXML.Name == "UUID")
                                            {
                                                UUID = LeerXML.Value;
                                            }
                                        }
                                    }

                                    break;
                                }
                        }
                    }
                }
                catch (XmlException)
                {
                    // A file that is not XML, or not well-formed, keeps its name.
                    continue;
                }
                finally
                {
                    // Closing here releases the file handle before the rename below.
                    LeerXML.Close();
                }

                // The rename is skipped when no UUID was found, when the UUID has characters not
                // allowed in file names, or when a file with that name already exists. A duplicate
                // then stays under its numeric name.
                if (UUID != "" && UUID.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && !File.Exists(TextBox3.Text.Trim() + @"\" + UUID + ".xml"))
                {
                    Microsoft.VisualBasic.FileSystem.Rename(Ruta_Archivo, TextBox3.Text.Trim() + @"\" + UUID + ".xml");
                }
            }

            // Control_de_archivo ends equal to the number of links, so the count does not reflect
            // how many files were renamed.
            Interaction.MsgBox("Se descargaron " + Control_de_archivo.ToString() + " archivos en la carpeta [" + TextBox3.Text.Trim() + "]", MsgBoxStyle.Information, "Descarga Masiva de XML");
        }

        /// <summary>
        /// Returns the whole cookie string for the URL, or null when the call fails or finds no
        /// cookies. A cookie string longer than the 8192-character buffer makes the call fail, so
        /// null comes back.
        /// </summary>
        public static string GetGlobalCookies(string url)
        {
            uint datalen = INTERNET_COOKIE_HTTPONLY;
            var cookieData = new StringBuilder((int)datalen);
            if (InternetGetCookieEx(url, null, cookieData, ref datalen, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero) && cookieData.Length > 0)
            {
                return cookieData.ToString();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Selects search by date on the query page and writes the year, month and day of
        /// DateTimePicker1 into its drop-downs. Before the change, the two message boxes show the
        /// page's current year value and the picked year.
        /// </summary>
        private void Button4_Click(object sender, EventArgs e)
        {
            WebBrowser1.Document.GetElementById("ctl00_MainContent_RdoFechas").SetAttribute("checked", "checked");
            WebBrowser1.Document.GetElementById("ctl00_MainContent_RdoFechas").InvokeMember("click");
            foreach (HtmlElement Elemento in WebBrowser1.Document.GetElementsByTagName("select"))
            {
                if (Elemento.GetAttribute("id") == "DdlAnio")
                {
                    Interaction.MsgBox(Elemento.GetAttribute("value"), MsgBoxStyle.OkOnly);
                    var Anio = DateTimePicker1.Value.Year;
                    Interaction.MsgBox(Anio.ToString(), MsgBoxStyle.OkOnly);
                    Elemento.SetAttribute("selected", "selected");
                    Elemento.SetAttribute("selected", "true");
                    Elemento.SetAttribute("value", DateTimePicker1.Value.Year.ToString());
                    Elemento.SetAttribute("selected", "selected");
                    Elemento.SetAttribute("selected", "true");
                    // Invoking onChange runs the page's own handler for the year list after its
                    // value is set.
                    Elemento.InvokeMember("onChange");
                    Elemento.SetAttribute("selecetedIndex", Elemento.GetAttribute("Index"));
                }
            }

            // Month and day are written as plain numbers: March 5 gives "3" and "5".
            WebBrowser1.Document.GetElementById("ctl00_MainContent_CldFecha_DdlMes").SetAttribute("value", DateTimePicker1.Value.Month.ToString());
            WebBrowser1.Document.GetElementById("ctl00_MainContent_CldFecha_DdlMes").SetAttribute("selected", "true");
            WebBrowser1.Document.GetElementById("ctl00_MainContent_CldFecha_DdlDia").SetAttribute("value", DateTimePicker1.Value.Day.ToString());
            WebBrowser1.Document.GetElementById("ctl00_MainContent_CldFecha_DdlDia").SetAttribute("selected", "true");
        }

        /// <summary>
        /// Subscribed before WebBrowser1_DocumentCompleted1, so it runs first for each page.
        /// </summary>
        private void WebBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The login has set its cookie unless the portal answered with its login choice (btnCert).
            if (Login_Enviado)
            {
                Login_Enviado = false;
                if (WebBrowser1.Document.GetElementById("btnCert") == null)
                {
                    WebBrowser1.Navigate(PortalUrl + "ConsultaReceptor.aspx");
                }
            }
        }

        /// <summary>
        /// Both handlers fire for every completed document, frames included, not only after a
        /// login.
        /// </summary>
        private void WebBrowser1_DocumentCompleted1(object sender, WebBrowserDocumentCompletedEventArgs e) => CheckLoginRejected();
    }
}
