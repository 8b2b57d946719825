// Stands in for the SAT portal, which these machines can't reach: the credential login page, the
// list of received CFDIs (ConsultaReceptor.aspx) and their download (RecuperaCfdi.aspx), served
// over HTTP on 127.0.0.1. Its accounts (data/cuentas.txt: RFC and password) and CFDIs (data/*.xml)
// lie beside it. Usage: portal PORT
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;

namespace Portal
{
    public static class Program
    {
        private const string LoginPath = "/nidp/app/login";

        private static readonly ConcurrentDictionary<string, string> Sessions = new ConcurrentDictionary<string, string>();
        private static Dictionary<string, string> Accounts;
        private static Dictionary<string, string> Receptors;
        private static string Data;

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(int port)
        {
            Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            Accounts = File.ReadAllLines(Path.Combine(Data, "cuentas.txt")).Select(l => l.Split(' ')).Where(a => a.Length == 2).ToDictionary(a => a[0], a => a[1]);
            Receptors = Directory.GetFiles(Data, "*.xml").ToDictionary(Path.GetFileNameWithoutExtension, f => Attribute(f, "cfdi:Receptor", "Rfc"));
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    try { Serve(context.Request, context.Response); }
                    finally { context.Response.Close(); }
                }
            }) { IsBackground = true }.Start();
        }

        private static string Attribute(string file, string element, string name)
        {
            var document = new XmlDocument();
            document.Load(file);
            return document.GetElementsByTagName(element)[0].Attributes[name].Value;
        }

        private static void Serve(HttpListenerRequest request, HttpListenerResponse response)
        {
            var cookie = request.Cookies["sesion"]?.Value ?? "";
            Sessions.TryGetValue(cookie, out var rfc);
            switch (request.Url.AbsolutePath)
            {
                case LoginPath when request.HttpMethod == "POST":
                    // A new login ends the session that the browser had.
                    Sessions.TryRemove(cookie, out rfc);
                    var form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
                    var user = form["Ecom_User_ID"] ?? "";
                    if (Accounts.TryGetValue(user, out var password) && password == form["Ecom_Password"])
                    {
                        var session = Guid.NewGuid().ToString("N");
                        Sessions[session] = user;
                        response.Headers.Add("Set-Cookie", "sesion=" + session + "; Path=/; HttpOnly");
                        response.Redirect("/ConsultaReceptor.aspx");
                    }
                    else
                    {
                        Page(response, "<p>Acceso con e.firma o con contraseña</p><input type=\"button\" id=\"btnCert\" value=\"e.firma\"> <a href=\"" + LoginPath + "?id=SATUPCFDiCon&amp;option=credential\">Contraseña</a>");
                    }
                    break;
                case LoginPath:
                    Page(response, "<form method=\"post\" action=\"" + WebUtility.HtmlEncode(request.RawUrl) + "\">RFC <input type=\"text\" id=\"Ecom_User_ID\" name=\"Ecom_User_ID\"> Contraseña <input type=\"password\" id=\"Ecom_Password\" name=\"Ecom_Password\"> <input type=\"submit\" id=\"submit\" name=\"submit\" value=\"Enviar\"></form>");
                    break;
                case "/ConsultaReceptor.aspx" when rfc == null:
                    response.Redirect(LoginPath + "?id=SATUPCFDiCon&option=credential");
                    break;
                case "/ConsultaReceptor.aspx":
                    // Every CFDI of the account is listed at once and the date selects below
                    // filter nothing, whereas the SAT portal lists received CFDIs only after a
                    // search by the chosen date.
                    var rows = Receptors.Where(r => r.Value == rfc).Select(r => "<tr><td><img id=\"BtnDescarga\" src=\"descarga.png\" onclick=\"return AccionCfdi('RecuperaCfdi.aspx?Datos=" + r.Key + "','Recuperacion');\"></td><td>" + Attribute(Path.Combine(Data, r.Key + ".xml"), "tfd:TimbreFiscalDigital", "UUID") + "</td></tr>");
                    Page(response, "<input type=\"radio\" id=\"ctl00_MainContent_RdoFechas\" name=\"filtro\"> Fecha de emisión " + Select("DdlAnio", 2020, 2026) + Select("ctl00_MainContent_CldFecha_DdlMes", 1, 12) + Select("ctl00_MainContent_CldFecha_DdlDia", 1, 31) + "<table>" + string.Concat(rows) + "</table>");
                    break;
                case "/RecuperaCfdi.aspx":
                    var datos = request.QueryString["Datos"] ?? "";
                    if (rfc == null || !Receptors.TryGetValue(datos, out var receptor) || receptor != rfc)
                    {
                        response.StatusCode = 403;
                        break;
                    }

                    response.ContentType = "text/xml";
                    var xml = File.ReadAllBytes(Path.Combine(Data, datos + ".xml"));
                    response.OutputStream.Write(xml, 0, xml.Length);
                    break;
                default:
                    response.StatusCode = 404;
                    break;
            }
        }

        private static string Select(string id, int first, int last) => "<select id=\"" + id + "\" name=\"" + id + "\">" + string.Concat(Enumerable.Range(first, last - first + 1).Select(n => "<option>" + n + "</option>")) + "</select>";

        private static void Page(HttpListenerResponse response, string body)
        {
            var html = Encoding.UTF8.GetBytes("<html><head><meta charset=\"utf-8\"><title>SAT</title></head><body>" + body + "</body></html>");
            response.ContentType = "text/html; charset=utf-8";
            response.OutputStream.Write(html, 0, html.Length);
        }
    }
}
