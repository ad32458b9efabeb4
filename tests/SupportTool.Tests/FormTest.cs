using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The forms share one UI and one usb2http, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SupportTool.Tests
{
    /// <summary>
    /// Shows the main window as the program does and closes it after each test.
    /// </summary>
    public abstract class FormTest : IDisposable
    {
        protected frmSupportTool _form;

        protected void ShowForm()
        {
            _form = new frmSupportTool();
            _form.Show();
            Application.DoEvents();
        }

        protected T Find<T>(string name) where T : Control
        {
            return (T)_form.Controls.Find(name, true).Single();
        }

        protected void ViewInfo()
        {
            Find<Button>("bGather").PerformClick();
            Stopwatch watch = Stopwatch.StartNew();
            while (!Find<Button>("bGather").Enabled && watch.Elapsed < TimeSpan.FromSeconds(30))
                Application.DoEvents();
        }

        public void Dispose()
        {
            if (_form != null)
                _form.Close();
        }
    }
}
