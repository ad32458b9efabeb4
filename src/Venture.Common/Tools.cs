using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Venture.Common
{
    public class Tools
    {
        /// <summary>
        /// Adds to tagValues, in tagNames order, the text of each element under the root element;
        /// a missing file or element adds nothing for it.
        /// </summary>
        public void ReadXML3(string fileName, string rootName, List<string> tagNames, List<string> tagValues)
        {
            try
            {
                // The name may come from CodeBase: "file:\C:\..." on Windows, "file:/..." under
                // Mono.
                string path = fileName.Replace('\\', '/');
                if (path.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                    path = path.Substring(5);
                if (path.Length > 2 && path[0] == '/' && path[2] == ':')
                    path = path.Substring(1);

                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                XmlElement root = doc[rootName];
                if (root == null)
                    return;

                foreach (string tagName in tagNames)
                {
                    if (root[tagName] != null)
                        tagValues.Add(root[tagName].InnerText);
                }
            }
            catch (System.IO.IOException)
            {
            }
            catch (System.UnauthorizedAccessException)
            {
            }
            catch (XmlException)
            {
            }
        }

        /// <summary>
        /// The satellite folder for a UI culture, e.g. de-DE.
        /// </summary>
        public string DetermineLangCode(string ietfTag)
        {
            return CultureInfo.GetCultureInfoByIetfLanguageTag(ietfTag).Name;
        }

        public void LaunchAppWithParam(string exe, string param)
        {
            try
            {
                // Paths are written with backslashes, which only Windows takes as separators.
                ProcessStartInfo startInfo = new ProcessStartInfo(exe.Replace('\\', Path.DirectorySeparatorChar), param);
                startInfo.UseShellExecute = false;
                Process.Start(startInfo);
            }
            catch (Exception)
            {
            }
        }
    }
}
