using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SupportTool.Tests
{
    public class ReportTests : FormTest
    {
        private static readonly string NL = Environment.NewLine;

        /// <summary>
        /// Tries up to 100 connections 100 ms apart, about 10 seconds in all. It returns at the
        /// first one accepted, closing it at once. Port 8080 is the one in the EventLog URL of
        /// SupportTool.xml. If nothing ever listens it returns quietly, and the assertions that
        /// follow fail instead.
        /// </summary>
        private static void WaitForUsb2http()
        {
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", 8080))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        private void AssertButtonsEnabled()
        {
            Assert.True(Find<Button>("bGather").Enabled);
            Assert.True(Find<Button>("bSave").Enabled);
        }

        [Fact]
        public void ViewInfo_OnTheUsbPrinter_BuildsTheWholeReport()
        {
            ShowForm();
            WaitForUsb2http();
            // Takes a snapshot of the temp folder, so the check after View Info can show that the
            // report leaves no new file there.
            string[] temps = Directory.GetFiles(Path.GetTempPath());
            ViewInfo();

            Assert.Empty(Directory.GetFiles(Path.GetTempPath()).Except(temps));
            string report = Find<TextBox>("tbDisplayInfo").Text;
            string log = File.ReadAllText(Path.Combine("usb", "USB001", "eventlog.html"));
            // The report opens with ContactInfo.xml word for word, then a blank line, before the
            // computer section.
            Assert.StartsWith(File.ReadAllText(Path.Combine("..", "Contact-Info", "ContactInfo.xml")) + NL + NL + "---- Computer Information ----", report);
            Assert.Contains("----   SELECT * FROM Win32_OperatingSystem   ----" + NL + "Caption = ", report);
            Assert.Contains("----   SELECT * FROM Win32_ComputerSystem   ----" + NL + "Name = " + Environment.MachineName, report);
            Assert.EndsWith("---- Printer Event Log ----" + NL + NL + log, report);
            // The panel heading names the port of the selected queue, USB001, and the log follows
            // a blank line.
            Assert.Equal("Printer Event Log @ USB001" + NL + NL + log, Find<RichTextBox>("rtbPrinterInfo").Text);
            Assert.Equal(100, Find<ProgressBar>("pbProgress").Value);
            AssertButtonsEnabled();
        }

        [Fact]
        public void ViewInfo_OnANetworkPrinter_FetchesTheLogFromItsAddress()
        {
            HttpListener printer = new HttpListener();
            printer.Prefixes.Add("http://127.0.0.2:80/");
            printer.Start();
            try
            {
                printer.BeginGetContext(result =>
                {
                    HttpListenerContext context = printer.EndGetContext(result);
                    byte[] page = Encoding.UTF8.GetBytes("log of " + context.Request.Url.AbsolutePath);
                    context.Response.OutputStream.Write(page, 0, page.Length);
                    context.Response.Close();
                }, null);
                ShowForm();
                Find<ListView>("lvPrinters").Items[1].Selected = true;
                ViewInfo();

                Assert.EndsWith("log of /eventlog.html", Find<TextBox>("tbDisplayInfo").Text);
                Assert.Equal("Printer Event Log @ 127.0.0.2" + NL + NL + "log of /eventlog.html", Find<RichTextBox>("rtbPrinterInfo").Text);
            }
            finally
            {
                printer.Close();
            }
        }

        [Fact]
        public void ViewInfo_WhenThePrinterDoesNotAnswer_ShowsTheConnectionError()
        {
            ShowForm();
            Find<ListView>("lvPrinters").Items[1].Selected = true;
            ViewInfo();

            Assert.Equal("The printer could not be reached. Check that it is on and connected, then try again.", Find<RichTextBox>("rtbPrinterInfo").Text);
            AssertButtonsEnabled();
        }

        [Fact]
        public void ViewInfo_WithABadEventLogSetting_ShowsTheError()
        {
            string settings = File.ReadAllText("SupportTool.xml");
            try
            {
                // An empty URL gives the connection message. A URL with an unclosed brace gives
                // the message of the FormatException that string.Format throws, taken from the
                // runtime so the text matches exactly.
                foreach (string url in new[] { "", "http://127.0.0.1:8080/{0/eventlog.html" })
                {
                    File.WriteAllText("SupportTool.xml", settings.Replace("http://127.0.0.1:8080/{0}/eventlog.html", url));
                    ShowForm();
                    ViewInfo();

                    string error = url == "" ? "The printer could not be reached. Check that it is on and connected, then try again." : Assert.Throws<FormatException>(() => string.Format(url, "USB001")).Message;
                    Assert.Equal(error, Find<RichTextBox>("rtbPrinterInfo").Text);
                    AssertButtonsEnabled();
                    // ShowForm makes a new form each pass and Dispose closes only the last, so
                    // each one is closed here.
                    _form.Close();
                }
            }
            finally
            {
                File.WriteAllText("SupportTool.xml", settings);
            }
        }

        [Fact]
        public void ViewInfo_WithAClassThatWmiDoesNotKnow_GivesItsHeadingOnlyAndGoesOn()
        {
            string classes = File.ReadAllText("wmi.txt");
            try
            {
                // wmi.txt lists the classes to query, one a line. The unknown class keeps its
                // heading with empty lines under it, and the next class is still read.
                File.WriteAllText("wmi.txt", "Win32_NoSuchClass" + NL + "Win32_ComputerSystem" + NL);
                ShowForm();
                ViewInfo();

                Assert.Contains("----   SELECT * FROM Win32_NoSuchClass   ----" + NL + NL + NL + "----   SELECT * FROM Win32_ComputerSystem   ----" + NL + "Name = ", Find<TextBox>("tbDisplayInfo").Text);
            }
            finally
            {
                File.WriteAllText("wmi.txt", classes);
            }
        }

        /// <summary>
        /// Saves "the report" to path and returns how many message boxes it shows.
        /// </summary>
        private int SaveFile(string path)
        {
            int boxes = 0;
            ShowForm();
            Find<TextBox>("tbDisplayInfo").Text = "the report";
            // Under Mono the Save dialog and a message box are forms of their own: type the file
            // name and press Save, then close any message box.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // The timer runs on the UI thread while PerformClick waits in the modal dialog. It
                // takes the first other visible form it finds.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != _form && f.Visible);
                if (dialog == null)
                    return;
                // A message box carries the caption of the main window, so it is counted and
                // closed rather than filled in.
                if (dialog.Text == _form.Text)
                {
                    boxes++;
                    dialog.Close();
                    return;
                }
                // The exact type excludes ComboBox subclasses, and the topmost plain one is taken
                // as the file name box.
                dialog.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).OrderBy(c => c.Top).First().Text = path;
                ((Button)dialog.AcceptButton).PerformClick();
            };
            timer.Start();
            Find<Button>("bSave").PerformClick();
            timer.Stop();
            return boxes;
        }

        [Fact]
        public void SaveFile_WritesTheReportToTheChosenFile()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            Assert.Equal(0, SaveFile(path));

            Assert.Equal("the report", File.ReadAllText(path));
            File.Delete(path);
        }

        [Fact]
        public void SaveFile_WhereNothingCanBeWritten_SaysSo()
        {
            // Writing under /proc fails, so exactly one message box is expected and no file is
            // made.
            Assert.Equal(1, SaveFile("/proc/report.txt"));
        }

        [Fact]
        public void Close_StopsUsb2http()
        {
            ShowForm();
            WaitForUsb2http();
            Assert.NotEmpty(Process.GetProcessesByName("usb2http"));

            _form.Close();
            // Checked right after Close with no waiting, so usb2http must have exited by the time
            // Close returns.
            Assert.Empty(Process.GetProcessesByName("usb2http"));
        }
    }
}
