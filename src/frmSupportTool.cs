/*
 * Implements a support dialog that lists the local print queues, gathers system information and
 * one printer's event log into text boxes, and can save the gathered text to a file. On load the
 * form reads URL templates from SupportTool.xml, fills the printer list and starts a hidden
 * usb2http helper, which it kills again when the form closes. Selecting a row sets _portName,
 * which later picks the event-log URL template: a port holding a dotted-quad address uses the
 * network format, and any other port uses the USB one. The gather button collects system
 * information on the UI thread, then a BackgroundWorker downloads the log and posts text back
 * through Invoke-based helpers. A second path writes a launch page and steps an embedded
 * WebBrowser through pages served on the local machine.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Security.Principal;
using System.Threading;
using System.Reflection;
using System.Net;
using System.Diagnostics;
using System.Printing;
using System.Resources;
using Venture.Common;
using SupportTool.Resources;
using System.ComponentModel;

namespace SupportTool
{
    public partial class frmSupportTool : Form
    {
        /// <summary>
        /// Port of the selected printer; this initial value stands until ProcessSelected runs, and
        /// it is set to an empty string whenever the list has no selection.
        /// </summary>
        private string _portName = "USB007";
        private string _destFile = "";
        private String _printerName = "";
        /// <summary>
        /// Overwritten on every worker run with the formatted USB or network template, so this
        /// initial text is never requested.
        /// </summary>
        private string _EventLogURL = "either usb or network";
        private string _ManufacturerModelName = "manufacturer modelname";

        /// <summary>
        /// Format string whose {0} is replaced with _portName; replaced by the first XML value when
        /// SupportTool.xml yields all nine tags.
        /// </summary>
        private String _USBEventLogURL = "read from xml";
        /// <summary>
        /// Format string for ports that contain an IPv4-like address; {0} receives that address, as
        /// extracted by grepIPA.
        /// </summary>
        private String _NetworkEventLogURLFormat = "read from xml";
        private String _IndexURL = "127.0.0.1...index.html";
        private String _LaunchEWSURL = "127.0.0.1...launchews.html";
        private String _EWS1 = "...ews1.html";
        private String _EWS2 = "...ews2.html";
        /// <summary>
        /// Format string with {0} set to _portName; CreateHTMLPage writes the result between the
        /// two EWS page fragments.
        /// </summary>
        private String _cspTwoPhaseServiceAccess = "csp";
        private String _waitForToolbox = "30";
        /// <summary>
        /// Localized texts filled by LoadStrings2 in the constructor; they must be set before the
        /// column headers and the log output use them.
        /// </summary>
        private String _strComputerInfo = "";
        private String _strPrinterErrorLog = "";
        private String _strFileNotFoundErrorCaption = "";
        private String _strFileNotFoundErrorMessage = "";
        private String _strResourceFileNotFoundErrorMessage = "";
        private String _strPrinterConnectionErrorCaption = "";
        private String _strPrinterConnectionErrorMessage = "";
        private String _strAccessingLog = "";
        private String _strColumnPrinterName = "";
        private String _strColumnPortName = "";

        /// <summary>
        /// Executable directory with a trailing separator, so file names can be appended to it
        /// directly.
        /// </summary>
        string _appPath = "";

        private Venture.Common.Tools _tools;

        /// <summary>
        /// The three delegate types share one signature and exist so the worker thread can pass a
        /// string to a UI-thread method through Control.Invoke.
        /// </summary>
        public delegate void delegateUpdateError(string msg);
        public delegate void delegateAppendTB(string msg);
        public delegate void delegateAppendRTB(string msg);

        private BackgroundWorker _oWorker;

        /// <summary>
        /// The order matters: InitializeComponent creates lvPrinters, and LoadStrings2 must fill
        /// the column strings before they are assigned to the headers.
        /// </summary>
        public frmSupportTool()
        {

            _appPath = Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar;

            _tools = new Venture.Common.Tools();

            InitializeComponent();

            LoadStrings2();

            lvPrinters.Columns[0].Text = _strColumnPrinterName;
            lvPrinters.Columns[1].Text = _strColumnPortName;

            hookUpBackgroundWorker();
        }

        /// <summary>
        /// Runs on the UI thread; it replaces the rich text box content rather than appending, so
        /// an error message hides any partial log already shown.
        /// </summary>
        private void UpdateErrorText(string msg)
        {
            try
            {
                rtbPrinterInfo.Text = msg;
            }
            catch (ArgumentOutOfRangeException e)
            {
                Console.WriteLine("Exception : " + e.ToString());
            }
        }

        /// <summary>
        /// Called from the worker thread; Invoke blocks until UpdateErrorText has run on the UI
        /// thread, and an InvalidOperationException, for example when the control has no handle
        /// yet, is only written to the console.
        /// </summary>
        private void UpdateError(string msg)
        {
            try
            {
                rtbPrinterInfo.Invoke(new delegateUpdateError(this.UpdateErrorText), new object[] { msg });
            }
            catch (StackOverflowException e)
            {
                Console.WriteLine("Exception : " + e.ToString());
            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine("Exception : " + e.ToString());
            }
        }

        /// <summary>
        /// An empty string acts as a clear command, so AppendTB("") wipes tbDisplayInfo instead of
        /// appending nothing.
        /// </summary>
        private void AppendTBText(string msg)
        {
            if (msg == "") tbDisplayInfo.Clear();
            else
            {
                try
                {
                    tbDisplayInfo.AppendText(msg.ToString());
                }
                catch (ArgumentOutOfRangeException e)
                {
                    Console.WriteLine("Exception : " + e.ToString());
                }
            }
        }

        /// <summary>
        /// Invokes through rtbPrinterInfo even though the target is tbDisplayInfo; any control of
        /// this form marshals onto the same UI thread, so the text still lands in tbDisplayInfo.
        /// </summary>
        private void AppendTB(string msg)
        {
            try
            {
                rtbPrinterInfo.Invoke(new delegateAppendTB(this.AppendTBText), new object[] { msg });
            }
            catch (StackOverflowException e)
            {
                Console.WriteLine("Exception : " + e.ToString());
            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine("Exception : " + e.ToString());
            }
        }

        /// <summary>
        /// Same clear-on-empty rule as AppendTBText; the worker calls AppendRTB("") first to reset
        /// the box before writing the log header.
        /// </summary>
        private void AppendRTBText(string msg)
        {
            if (msg == "") rtbPrinterInfo.Clear();
            else
            {
                try
                {
                    rtbPrinterInfo.AppendText(msg);
                }
                catch (ArgumentOutOfRangeException e)
                {
                    Console.WriteLine("Exception : " + e.ToString());
                }
            }
        }

        /// <summary>
        /// Each call is a separate blocking Invoke, so the worker's sequence of appends keeps its
        /// order in the rich text box.
        /// </summary>
        private void AppendRTB(string msg)
        {
            try
            {
                rtbPrinterInfo.Invoke(new delegateAppendRTB(this.AppendRTBText), new object[] { msg });
            }
            catch (StackOverflowException e)
            {
                Console.WriteLine("Exception : " + e.ToString());
            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine("Exception : " + e.ToString());
            }
        }

        private void hookUpBackgroundWorker()
        {
            // Progress reporting must be enabled or ReportProgress would throw;
            // DownloadandLaunchPage also reports through this same worker.
            _oWorker = new BackgroundWorker();
            _oWorker.DoWork += new DoWorkEventHandler(_oWorker_DoWork);
            _oWorker.ProgressChanged += new ProgressChangedEventHandler(_oWorker_ProgressChanged);
            _oWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_oWorker_RunWorkerCompleted);
            _oWorker.WorkerReportsProgress = true;
            _oWorker.WorkerSupportsCancellation = true;
        }

        private void _oWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressChanged is raised on the UI thread, so the bar can be set directly; 100 from
            // DoWork overrides whatever the increments from bGather_Click had reached.
            this.pbProgress.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends, whether it finished or threw; it restores the
        /// buttons and close box that bGather_Click disabled.
        /// </summary>
        private void _oWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!(e.Cancelled))
            {
                if (e.Error != null)
                {
                    // e.Error holds only exceptions DoWork did not catch itself, for example an
                    // IOException from reading the temp file; the caught cases have already shown
                    // their own message.
                    UpdateErrorText(e.Error.Message);
                }
            }
            bGather.Enabled = true;
            bSave.Enabled = true;
            this.ControlBox = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread, so every UI update goes through the Invoke-based Append
        /// and Update helpers.
        /// </summary>
        private void _oWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            // A fresh empty temp file receives the download; the finally block deletes it on every
            // exit path from the try.
            string temp = Path.GetTempFileName();
            try
            {
                if (isUSB(_portName) == true)
                {
                    _EventLogURL = String.Format(_USBEventLogURL, _portName);

                }
                else
                {
                    _EventLogURL = String.Format(_NetworkEventLogURLFormat, _portName);

                }

                using (WebClient client = new WebClient())
                {
                    // Any failure here, such as an unreachable printer, raises WebException, and
                    // the catch below replaces the panel text with the connection error message.
                    client.DownloadFile(_EventLogURL, temp);
                }
                // The empty string clears rtbPrinterInfo, which still shows the accessing message
                // written by bGather_Click.
                AppendRTB("");
                AppendRTB(_strPrinterErrorLog);
                AppendRTB(" @ ");
                AppendRTB(_portName);
                AppendRTB(Environment.NewLine);
                AppendRTB(Environment.NewLine);
                // The log is written twice: to the rich text box for viewing, and appended below
                // the system information in tbDisplayInfo so bSave_Click includes it in the saved
                // file.
                AppendRTB(System.IO.File.ReadAllText(temp));

                AppendTB(Environment.NewLine);
                AppendTB(Environment.NewLine);
                AppendTB("---- " + _strPrinterErrorLog + " ----");
                AppendTB(Environment.NewLine);
                AppendTB(Environment.NewLine);
                AppendTB(System.IO.File.ReadAllText(temp));


            }
            catch (ArgumentException)
            {
                UpdateError(_strPrinterConnectionErrorMessage);
            }
            catch (WebException )
            {
                UpdateError(_strPrinterConnectionErrorMessage);
            }
            catch (FileNotFoundException )
            {
                UpdateError(_strFileNotFoundErrorMessage);
            }
            finally
            {
                File.Delete(temp);
            }

            // Reached only when no uncaught exception escaped the try; the caught error cases
            // still fill the bar to 100.
            _oWorker.ReportProgress(100);
        }

        /// <summary>
        /// ReadXMLFileSettings must run before Enum_Printers because the printer filter uses
        /// _ManufacturerModelName from the XML.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            this.rtbPrinterInfo.ReadOnly = true;
            this.rtbPrinterInfo.BackColor = Color.White;
            ReadXMLFileSettings();
            Enum_Printers();
            LaunchEXE_usb2http();
        }

        /// <summary>
        /// Tag names and the later index assignments are matched by position, so adding or
        /// reordering a tag requires changing both lists together.
        /// </summary>
        private void ReadXMLFileSettings()
        {
            List<string> tagNames = new List<string>();
            List<string> tagValues = new List<string>();

            tagNames.Add("EventLog");
            tagNames.Add("EventLogNetworkURL");
            tagNames.Add("ManufacturerModelName");
            tagNames.Add("IndexURL");
            tagNames.Add("LaunchEWSURL");
            tagNames.Add("EWS1");
            tagNames.Add("EWS2");
            tagNames.Add("cspTwoPhaseServiceAccess");
            tagNames.Add("waitForToolbox");

            string executionPath = Assembly.GetExecutingAssembly().CodeBase;
            string docPath = System.IO.Path.GetDirectoryName(executionPath);
            // The file is looked for beside the executing assembly, using the directory part of
            // its CodeBase.
            string fileName = docPath + "\\" + "SupportTool.xml";

            _tools.ReadXML3(fileName, "SupportTool", tagNames, tagValues);

            // Values are applied only when all nine tags were returned; otherwise every field
            // keeps its initial value and none is partially updated.
            if (tagValues.Count == tagNames.Count)
            {

                _USBEventLogURL = tagValues[0];
                _NetworkEventLogURLFormat = tagValues[1];
                _ManufacturerModelName = tagValues[2];
                _IndexURL = tagValues[3];
                _LaunchEWSURL = tagValues[4];
                _EWS1 = tagValues[5];
                _EWS2 = tagValues[6];
                _cspTwoPhaseServiceAccess = tagValues[7];
                _waitForToolbox = tagValues[8];

            }

        }

        /// <summary>
        /// Reads the contact file from a Contact-Info folder next to the executable's parent
        /// directory and appends its raw text; each listed failure is silently skipped, and the
        /// blank lines are added either way.
        /// </summary>
        private void InsertContactInfo()
        {
            try
            {
                string path = Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar + "..\\Contact-Info\\ContactInfo.xml";
                tbDisplayInfo.AppendText(System.IO.File.ReadAllText(path));
            }
            catch (ArgumentNullException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (System.IO.PathTooLongException)
            {
            }
            catch (System.IO.DirectoryNotFoundException)
            {
            }
            catch (System.IO.IOException)
            {
            }
            catch (System.UnauthorizedAccessException)
            {
            }
            catch (System.NotSupportedException)
            {
            }
            catch (System.Security.SecurityException)
            {
            }
            tbDisplayInfo.AppendText(Environment.NewLine);
            tbDisplayInfo.AppendText(Environment.NewLine);

        }

        /// <summary>
        /// Runs one WMI query and writes every property of every returned object as "Name = Value";
        /// a ManagementException while enumerating stops that query's output but keeps the trailing
        /// blank lines.
        /// </summary>
        private void GatherSysInfoHelper(String SQL, String title)
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(SQL);
            ManagementObjectCollection oReturnCollection = searcher.Get();

            tbDisplayInfo.AppendText("----   " + SQL + "   ----");
            tbDisplayInfo.AppendText(Environment.NewLine);
            try
            {
                foreach (ManagementObject obj in oReturnCollection)
                {
                    foreach (PropertyData itemcoll in obj.Properties)
                    {
                        tbDisplayInfo.AppendText(itemcoll.Name + " = " + itemcoll.Value);
                        tbDisplayInfo.AppendText(Environment.NewLine);
                    }
                }
            }
            catch (ManagementException)
            {
            }
            tbDisplayInfo.AppendText(Environment.NewLine);
            tbDisplayInfo.AppendText(Environment.NewLine);

        }

        /// <summary>
        /// Each line of wmi.txt beside the executable is used as a WMI class name, so a line
        /// "Win32_Processor" produces the query "SELECT * FROM Win32_Processor". A missing file
        /// leaves only the section header.
        /// </summary>
        private void GatherSysInfo()
        {
            tbDisplayInfo.AppendText("---- " + _strComputerInfo + " ----");
            tbDisplayInfo.AppendText(Environment.NewLine);
            tbDisplayInfo.AppendText(Environment.NewLine);

            int lineCount = 0;
            string fileLine;
            string fileName = Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar
                                                                                + "wmi.txt";
            System.IO.StreamReader file = null;
            try
            {
                file = new System.IO.StreamReader(fileName);

                while ((fileLine = file.ReadLine()) != null)
                {
                    string SQL = "SELECT * FROM " + fileLine;
                    GatherSysInfoHelper(SQL, fileLine);
                    lineCount++;
                    // Example: with ten lines the bar goes 5 + 20 + 10 × 3 = 55 before the worker
                    // reports 100; ProgressBar.Increment stops at the bar's Maximum if a long file
                    // would exceed it.
                    IncrementProgress(3);

                }//while
            }//try
            catch (FileNotFoundException)
            {
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
        }

        private void IncrementProgress(int iValue)
        {
            pbProgress.Increment(iValue);
        }

        /// <summary>
        /// The close box and buttons are disabled here and re-enabled only in
        /// _oWorker_RunWorkerCompleted, which keeps a second run from starting while the worker is
        /// busy.
        /// </summary>
        private void bGather_Click(object sender, EventArgs e)
        {
            this.ControlBox = false;
            this.pbProgress.Value = 0;
            this.tbDisplayInfo.Clear();
            this.rtbPrinterInfo.Clear();
            

            this.rtbPrinterInfo.AppendText(_strAccessingLog);
            this.bGather.Enabled = false;
            this.bSave.Enabled = false;

            IncrementProgress(5);
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            bool hasAdministrativeRight = principal.IsInRole(WindowsBuiltInRole.Administrator);

            InsertContactInfo();
            IncrementProgress(20);
            // Contact info and WMI output are written synchronously on the UI thread, so the form
            // does not respond until these queries finish; only the log download runs on the
            // worker.
            GatherSysInfo();

            // Uses the _portName of the current selection; when nothing is selected it is an empty
            // string, and an empty port formats into the USB template.
            _oWorker.RunWorkerAsync();
            

            this.Cursor = Cursors.WaitCursor;
            this.Cursor = Cursors.Default;


        }

        /// <summary>
        /// The message box is shown only for a non-empty msgBox; a null msgBox raises
        /// NullReferenceException on Length, which is caught, so only the text box line is written.
        /// </summary>
        private void OutputError(string msg, string msgCaption, string msgBox)
        {
            tbDisplayInfo.AppendText(Environment.NewLine);
            tbDisplayInfo.AppendText(msg.ToString());
            tbDisplayInfo.AppendText(Environment.NewLine);

            try
            {
                if (msgBox.Length > 0)
                    MessageBox.Show(msgBox,
                msgCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (NullReferenceException)
            {
            }
        }

        private void bSave_Click(object sender, EventArgs e)
        {
            var SaveFile = new SaveFileDialog();

            SaveFile.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
            // The dialog result is not checked; a cancelled dialog leaves FileName empty, and the
            // length test below then skips the write.
            SaveFile.ShowDialog();

            try
            {


                // Nothing is written when there is no gathered text; an existing file is
                // overwritten with the whole of tbDisplayInfo.
                if (tbDisplayInfo.Text.Length != 0 && SaveFile.FileName.Length != 0)
                {
                    System.IO.File.WriteAllText(SaveFile.FileName, tbDisplayInfo.Text);
                }

            }
            catch (ArgumentException)
            {
            }
            catch (System.IO.IOException ex)
            {
                // Only I/O and access errors are reported to the user, with the form title as
                // caption; argument, unsupported-path and security errors are silently ignored.
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.UnauthorizedAccessException ex)
            {
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.NotSupportedException)
            {
            }
            catch (System.Security.SecurityException)
            {
            }
        }

        private string grepIPA(string port)
        {

            string strPattern = @"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}";

            // Create a Regex object based on the pattern above
            System.Text.RegularExpressions.Regex regex = new
                System.Text.RegularExpressions.Regex(strPattern);

            // call the match method against the string we're comparing.
            System.Text.RegularExpressions.Match match = regex.Match(port);

            // check to see if there's a match. if so do what you will
            if (match.Success)
            {
                Console.WriteLine(match.Captures[0]);
                return match.Captures[0].ToString();
            }
            return port;
        }

        private void Enum_Printers()
        {
            //run through our print queues
            string model = _ManufacturerModelName;

            #region Get Installed Printers

            // The local machine is addressed as a UNC print server name built from the machine
            // name.
            PrintServer server = new PrintServer(@"\\" + System.Environment.MachineName);
            PrintQueueCollection queues = server.GetPrintQueues();
            // With "show all" checked the filter becomes an empty string, and Contains("") is true
            // for every queue name.
            if (cbShowAll.Checked == true)
                model = "";

            List<string> myPrinterModel = new List<string>();
            List<string> myPortIPAddress = new List<string>();

            lvPrinters.Items.Clear();
            ListViewItem lvItem;
            foreach (PrintQueue queue in queues)
            {
                if (queue.Name.Contains(model))
                {
                    lvItem = new ListViewItem(queue.Name);
                    // The port column holds the extracted address rather than the raw port name;
                    // ProcessSelected later reads this column into _portName.
                    lvItem.SubItems.Add(grepIPA(queue.QueuePort.Name));
                    lvPrinters.Items.Add(lvItem);
                }
            }//for

            //force the first one
            lvPrinters.Select();
            // Selecting the first row raises SelectedIndexChanged, so _portName and _printerName
            // are set without user action; an empty list leaves both as they were.
            if (lvPrinters.Items.Count > 0)
                lvPrinters.Items[0].Selected = true;

            #endregion Get Installed Printers


        }//Enum

        /// <summary>
        /// Writes launchEWS.html first so the toolbox finds the current page when it starts; it
        /// differs from LaunchToolboxEXE only in passing "-s" instead of "-x".
        /// </summary>
        private void LaunchToolbox()
        {

            string execString = "..\\Toolbox\\toolbox.exe";
            CreateHTMLPage();
            string param = "-s";
            _tools.LaunchAppWithParam(execString, param);

        }//LaunchToolbox

        /// <summary>
        /// Builds launchEWS.html from the EWS1 fragment, a newline, the formatted csp line, a
        /// newline and the EWS2 fragment. Both sources are read before anything is written, so a
        /// missing fragment leaves the destination untouched, and every listed error is swallowed.
        /// </summary>
        private void CreateHTMLPage()
        {

            string srcFile1 = _appPath + _EWS1;
            string srcFile2 = _appPath + _EWS2;
            // Formatted with _portName at call time, so the page reflects whichever printer is
            // selected when the toolbox is launched.
            string cspStr = String.Format(_cspTwoPhaseServiceAccess, _portName);

            string source1 = "";
            string source2 = "";

            try
            {
                source1 = System.IO.File.ReadAllText(srcFile1);
                source2 = System.IO.File.ReadAllText(srcFile2);
                _destFile = _appPath + "..\\Toolbox\\www\\launchEWS.html";

                System.IO.File.WriteAllText(_destFile, source1);
                System.IO.File.AppendAllText(_destFile, Environment.NewLine);
                System.IO.File.AppendAllText(_destFile, cspStr);
                System.IO.File.AppendAllText(_destFile, Environment.NewLine);
                System.IO.File.AppendAllText(_destFile, source2);

            }
            catch (ArgumentNullException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (System.IO.DirectoryNotFoundException)
            {
            }
            catch (System.IO.PathTooLongException)
            {
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (System.IO.IOException)
            {
            }
            catch (System.UnauthorizedAccessException)
            {
            }
            catch (System.NotSupportedException)
            {
            }
            catch (System.Security.SecurityException)
            {
            }


        }//CreatePage

        /// <summary>
        /// Any port without a dotted-quad address counts as USB, including an empty port name.
        /// </summary>
        private bool isUSB(string port)
        {
            return (!isNetwork(port));
        }

        private bool isNetwork(string port)
        {
            Match matchResult;

            string regexPattern = @"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}";

            Regex NumberSearch = new Regex(regexPattern);

            matchResult = NumberSearch.Match(port);
            if (matchResult.Success)
            {
                Console.WriteLine(matchResult.Captures[0]);
                return true;
            }
            return false;
        }

        private void lvPrinters_SelectedIndexChanged(object sender, EventArgs e)
        {

            ProcessSelected();
        }

        /// <summary>
        /// SelectedIndexChanged also fires when a row is deselected; then no item is selected, and
        /// both fields are cleared instead of keeping the last printer.
        /// </summary>
        private void ProcessSelected()
        {
            if (lvPrinters.Items.Count > 0)
            {
                if (lvPrinters.SelectedItems.Count > 0)
                {
                    // SubItems[1] is the port column filled by Enum_Printers, so _portName
                    // receives the address that grepIPA extracted.
                    _portName = lvPrinters.SelectedItems[0].SubItems[1].Text;
                    _printerName = lvPrinters.SelectedItems[0].SubItems[0].Text;
                    return;
                }
            }

            _portName = "";
            _printerName = "";
        }

        /// <summary>
        /// The UI culture's IETF tag, such as "de-DE", is passed to _tools.DetermineLangCode, whose
        /// result is used as the satellite folder name.
        /// </summary>
        private string getLangDir()
        {
            string langSetting = System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag;
            string langDir = _tools.DetermineLangCode(langSetting);

            return langDir;
        }

        /// <summary>
        /// Loads a satellite assembly from the language folder, uses its first manifest resource
        /// name without ".resources" as the ResourceManager base name, and sets button, title and
        /// message strings. Any listed load failure leaves every field and text as it was.
        /// </summary>
        private void LoadStrings()
        {

            string langDir = getLangDir();

            //C:\SupportTool\SupportTool.exe
            //C:\SupportTool\de-DE\SupportTool.resources.dll
            string file = Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar
                                                                        + langDir + Path.DirectorySeparatorChar
                                                                        + Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location)
                                                                        + "." + langDir + ".resources.dll";
            try
            {
                Assembly asm = Assembly.LoadFrom(file);
                string[] names = asm.GetManifestResourceNames();
                string name = names[0].Replace(".resources", string.Empty);

                ResourceManager rm = new ResourceManager(name, asm);

                //VIEW_INFO
                bGather.Text = rm.GetString("VIEW_INFO");

                //SAVE_FILE
                bSave.Text = rm.GetString("SAVE_FILE");

                this.Text = rm.GetString("WINDOW_TITLE");

                _strComputerInfo = rm.GetString("COMPUTER_INFO");

                _strPrinterErrorLog = rm.GetString("PRINTER_ERROR_LOG");
                _strFileNotFoundErrorCaption = rm.GetString("ERROR_FILE_NOT_FOUND_CAPTION");
                _strFileNotFoundErrorMessage = rm.GetString("ERROR_FILE_NOT_FOUND_MESSAGE");
                _strResourceFileNotFoundErrorMessage = rm.GetString("ERROR_RESOURCE_FILE_NOT_FOUND_MESSAGE");
                _strPrinterConnectionErrorCaption = rm.GetString("PRINTER_CONNECTION_ERROR_CAPTION");
                _strPrinterConnectionErrorMessage = rm.GetString("PRINTER_CONNECTION_ERROR_MESSAGE");
                _strAccessingLog = rm.GetString("ACCESSING_LOG");

                _strColumnPrinterName = rm.GetString("COLUMN_PRINTERNAME");
                _strColumnPortName = rm.GetString("COLUMN_PORT");



            }
            catch (ArgumentNullException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (System.BadImageFormatException)
            {
            }
            catch (System.IO.FileLoadException)
            {
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (System.IO.PathTooLongException)
            {
            }
            catch (System.Security.SecurityException)
            {
            }
        }

        /// <summary>
        /// Copies messages and column titles from the compiled Resource1 class; unlike LoadStrings
        /// it does not set button or window text, which come from the designer resources.
        /// </summary>
        private void LoadStrings2()
        {

            _strComputerInfo = SupportTool.Resources.Resource1.COMPUTER_INFO;

            _strPrinterErrorLog = SupportTool.Resources.Resource1.PRINTER_ERROR_LOG;
            _strFileNotFoundErrorCaption = SupportTool.Resources.Resource1.ERROR_FILE_NOT_FOUND_CAPTION;
            _strFileNotFoundErrorMessage = SupportTool.Resources.Resource1.ERROR_FILE_NOT_FOUND_MESSAGE;
            _strResourceFileNotFoundErrorMessage = SupportTool.Resources.Resource1.ERROR_RESOURCE_FILE_NOT_FOUND_MESSAGE;
            _strPrinterConnectionErrorCaption = SupportTool.Resources.Resource1.PRINTER_CONNECTION_ERROR_CAPTION;
            _strPrinterConnectionErrorMessage = SupportTool.Resources.Resource1.PRINTER_CONNECTION_ERROR_MESSAGE;
            _strAccessingLog = SupportTool.Resources.Resource1.ACCESSING_LOG;

            _strColumnPrinterName = SupportTool.Resources.Resource1.COLUMN_PRINTERNAME;
            _strColumnPortName = SupportTool.Resources.Resource1.COLUMN_PORT;

        }

        /// <summary>
        /// Requests the URL and discards the response; argument, unsupported and network failures
        /// are ignored, so a failed request does not stop the navigation that follows in
        /// DownloadandLaunchPage.
        /// </summary>
        public void DownloadURLUsingWebClient(String execString)
        {
            try
            {
                WebClient client = new WebClient();
                client.Headers.Add("user-agent", "Mozilla/5.0 (Windows; U; Windows NT 5.1; en-US)");
                client.DownloadString(execString);
            }
            catch (ArgumentException )
            {
            }
            catch (NotSupportedException )
            {
            }
            catch (WebException )
            {
            }
        }//DownloadURL

        private void LaunchToolboxEXE()
        {
            string execString = "..\\Toolbox\\toolbox.exe";
            CreateHTMLPage();
            string param = "-x";
            _tools.LaunchAppWithParam(execString, param);

        }//LaunchToolbox

        /// <summary>
        /// Starts the usb2http helper from the application directory with no visible window; any
        /// start failure is swallowed, so the form still loads without it.
        /// </summary>
        private void LaunchEXE_usb2http()
        {
            string EXE = _appPath + "usb2http.exe";

            Process extProcess = new Process();
            try
            {
                extProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                extProcess.StartInfo.UseShellExecute = false;
                extProcess.StartInfo.FileName = EXE;
                extProcess.StartInfo.WorkingDirectory = _appPath;
                extProcess.StartInfo.CreateNoWindow = true;
                extProcess.Start();
            }
            catch (Exception)
            {
            }
        }//LaunchEXE


        /// <summary>
        /// Kills every running process named usb2http, not only the one this form started; errors
        /// such as an already exited process are ignored.
        /// </summary>
        private void KillEXE_usb2http()
        {
            string EXE = "usb2http";

            try
            {
                foreach (Process process in Process.GetProcessesByName(EXE))
                {
                    process.Kill();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads the URL once through WebClient, then navigates the embedded browser and pumps
        /// messages until the page is complete, so the next call starts only after this page has
        /// loaded.
        /// </summary>
        public bool DownloadandLaunchPage(String url, int progress)
        {
            bool bResult = true;

            DownloadURLUsingWebClient(url);


            try
            {


                wbToolbox.Navigate(url);

                //very important to let the page settles in
                while (wbToolbox.ReadyState != WebBrowserReadyState.Complete)
                {
                    // DoEvents lets the WebBrowser process its loading messages on this thread;
                    // without it ReadyState would never reach Complete and the loop would not end.
                    Application.DoEvents();
                }

                // Uses the worker's progress channel, so the bar moves through the values passed
                // in by LaunchToolbox2.
                _oWorker.ReportProgress(progress);

            }//try
            catch (ObjectDisposedException )
            {
                bResult = false;
            }
            catch (InvalidOperationException )
            {
                // Only disposal and invalid-operation errors return false; other exceptions
                // propagate to the caller.
                bResult = false;
            }


            return (bResult);
        }



        /// <summary>
        /// Port 8000 is fixed in all three URLs. The toolbox is started with "-x" after the launch
        /// page is written, then the index, launch and device pages load in order with progress 20,
        /// 30 and 40, and the result is true regardless of what each page load returns.
        /// </summary>
        public bool LaunchToolbox2()
        {
            string UIURL = String.Format("http://127.0.0.1:{0}/_$/www/index.html", 8000);
            string EWSURL = String.Format("http://127.0.0.1:{0}/_$/www/LaunchEWS.html", 8000);
            string deviceURL = String.Format("http://127.0.0.1:{0}/cfg/home.htm", 8000);

            LaunchToolboxEXE();
            DownloadandLaunchPage(UIURL, 20);
            DownloadandLaunchPage(EWSURL, 30);
            DownloadandLaunchPage(deviceURL, 40);

            return true;
        }

        // Fires after the webBrowser control has finished displaying a document.
        private void wbToolbox_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            tbWeb.AppendText("DocumentCompleted");
        }//

        // Fires when the webBrowser control is navigating to a new document.
        private void wbToolbox_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            tbWeb.AppendText("Navigating");
        }//

        // This event fires whenever a new window is opened by the WebBrowser.
        private void wbToolbox_NewWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps pages from opening separate browser windows, so all navigation
            // stays inside wbToolbox.
            e.Cancel = true;
        }

        private void tbDisplayInfo_TextChanged(object sender, EventArgs e)
        {

        }

        private void frmSupportTool_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops the helper started in Form1_Load when the dialog closes.
            KillEXE_usb2http();
        }

        private void cbShowAll_CheckedChanged(object sender, EventArgs e)
        {
            // Rebuilds the list with or without the model filter, which also re-selects the first
            // row and so updates _portName.
            Enum_Printers();
        }



    }//
}//
