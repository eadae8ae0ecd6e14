// Stand-in for the app's web project: the WCF Data Service "MyTableDataService.svc" over MyDatabase,
// hosted on IIS. It serves entity set MyTable (MyDatabaseModel.MyTable: ID, Name) in the OData v1/v2
// Atom format that System.Data.Services.Client reads and writes, keeps the rows in memory, and serves
// every other path as a file from one folder (the Silverlight build output), so that the test page,
// the XAP and the service share one origin.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace MyTableDataService
{
    public class Program
    {
        static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://localhost:8080/";
            new DataService(prefix, args.Length > 1 ? args[1] : Path.Combine("src", "Bin", "Debug")).Start();
            Console.WriteLine("Listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public class DataService
    {
        static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        static readonly XNamespace D = "http://schemas.microsoft.com/ado/2007/08/dataservices";
        static readonly XNamespace M = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";
        static readonly Regex EntitySet = new Regex(@"^(.*/MyTableDataService\.svc/)MyTable(?:\((\d+)\))?$");

        readonly HttpListener listener = new HttpListener();
        readonly string folder;
        public readonly SortedDictionary<int, string> Rows = new SortedDictionary<int, string>();

        public DataService(string prefix, string folder)
        {
            this.listener.Prefixes.Add(prefix);
            this.folder = folder;
        }

        public void Start()
        {
            this.listener.Start();
            new Thread(() =>
            {
                while (this.listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = this.listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    catch (ObjectDisposedException) { return; }
                    using (HttpListenerResponse response = context.Response)
                    {
                        Handle(context.Request, response);
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            this.listener.Close();
        }

        void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            // GetLeftPart drops the query string, so query options such as $filter, $orderby or
            // $top have no effect and the whole set comes back, whereas a WCF Data Service applies
            // them.
            Match match = EntitySet.Match(request.Url.GetLeftPart(UriPartial.Path));
            if (!match.Success)
            {
                // Service paths such as $metadata or $batch also land here and give 404 unless a
                // file of that name exists, whereas a WCF Data Service answers them.
                ServeFile(request, response);
                return;
            }
            string root = match.Groups[1].Value;
            response.Headers["DataServiceVersion"] = "1.0;";
            int id = match.Groups[2].Success ? int.Parse(match.Groups[2].Value) : 0;
            switch (request.HttpMethod)
            {
                case "GET" when !match.Groups[2].Success:
                    var feed = new XElement(Atom + "feed", new XAttribute(XNamespace.Xml + "base", root),
                        new XElement(Atom + "title", "MyTable"), new XElement(Atom + "id", root + "MyTable"),
                        new XElement(Atom + "updated", DateTime.UtcNow.ToString("o")),
                        this.Rows.Select(row => Entry(root, row.Key, row.Value)));
                    Write(response, 200, feed);
                    break;
                case "POST" when !match.Groups[2].Success:
                    id = this.Rows.Keys.DefaultIfEmpty().Max() + 1;
                    this.Rows[id] = ReadName(request);
                    response.Headers["Location"] = root + "MyTable(" + id + ")";
                    Write(response, 201, Entry(root, id, this.Rows[id]));
                    break;
                case "MERGE":
                case "PUT":
                    if (!this.Rows.ContainsKey(id)) goto default;
                    this.Rows[id] = ReadName(request);
                    response.StatusCode = 204;
                    break;
                case "DELETE":
                    response.StatusCode = this.Rows.Remove(id) ? 204 : 404;
                    break;
                // A GET of one entity, MyTable(n), falls through to this 404 in this stub, whereas
                // a WCF Data Service returns that entry.
                default:
                    response.StatusCode = 404;
                    break;
            }
        }

        static XElement Entry(string root, int id, string name)
        {
            return new XElement(Atom + "entry",
                new XAttribute(XNamespace.Xmlns + "d", D), new XAttribute(XNamespace.Xmlns + "m", M),
                new XElement(Atom + "id", root + "MyTable(" + id + ")"),
                new XElement(Atom + "title"),
                new XElement(Atom + "updated", DateTime.UtcNow.ToString("o")),
                new XElement(Atom + "author", new XElement(Atom + "name")),
                new XElement(Atom + "link", new XAttribute("rel", "edit"), new XAttribute("title", "MyTable"),
                    new XAttribute("href", "MyTable(" + id + ")")),
                new XElement(Atom + "category", new XAttribute("term", "MyDatabaseModel.MyTable"),
                    new XAttribute("scheme", "http://schemas.microsoft.com/ado/2007/08/dataservices/scheme")),
                new XElement(Atom + "content", new XAttribute("type", "application/xml"),
                    new XElement(M + "properties",
                        new XElement(D + "ID", new XAttribute(M + "type", "Edm.Int32"), id),
                        new XElement(D + "Name", name == null ? new XAttribute(M + "null", "true") : (object)name))));
        }

        static string ReadName(HttpListenerRequest request)
        {
            XElement name = XElement.Load(request.InputStream).Descendants(D + "Name").Single();
            return (string)name.Attribute(M + "null") == "true" ? null : name.Value;
        }

        static void Write(HttpListenerResponse response, int status, XElement body)
        {
            response.StatusCode = status;
            response.ContentType = "application/atom+xml;charset=utf-8";
            new XDocument(body).Save(response.OutputStream);
        }

        void ServeFile(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = Path.Combine(this.folder, Path.GetFileName(Uri.UnescapeDataString(request.Url.AbsolutePath)));
            if (!File.Exists(path))
            {
                response.StatusCode = 404;
                return;
            }
            response.ContentType = path.EndsWith(".xap") ? "application/x-silverlight-app"
                : path.EndsWith(".html") ? "text/html" : "application/octet-stream";
            byte[] data = File.ReadAllBytes(path);
            response.OutputStream.Write(data, 0, data.Length);
        }
    }
}
