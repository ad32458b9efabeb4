// Stand-in for usb2http, the bridge that serves the pages of a printer on a USB port over HTTP. It
// listens on 127.0.0.1 at the port of the EventLog URL in SupportTool.xml beside it; GET
// /<port name>/<page> answers the file usb/<port name>/<page> beside it, that folder standing for
// the printer on that USB port. Anything else is 404.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Xml;

namespace usb2http
{
    class Program
    {
        static void Main()
        {
            // Off Windows this runs as a native bundle, whose BaseDirectory is the working folder.
            string folder = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            XmlDocument settings = new XmlDocument();
            settings.Load(Path.Combine(folder, "SupportTool.xml"));
            Uri eventLog = new Uri(String.Format(settings.DocumentElement["EventLog"].InnerText, "USB001"));

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + eventLog.Port + "/");
            listener.Start();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string[] parts = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                string file = (parts.Length == 2) ? Path.Combine(folder, "usb", parts[0], parts[1]) : "";
                if (context.Request.HttpMethod == "GET" && File.Exists(file))
                {
                    byte[] page = File.ReadAllBytes(file);
                    context.Response.OutputStream.Write(page, 0, page.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }
    }
}
