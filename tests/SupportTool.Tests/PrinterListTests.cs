using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The forms share one UI and one usb2http, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SupportTool.Tests
{
    public class PrinterListTests
    {
        internal static frmSupportTool ShowForm()
        {
            frmSupportTool form = new frmSupportTool();
            form.Show();
            Application.DoEvents();
            return form;
        }

        internal static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        private static string[][] Rows(ListView list)
        {
            return list.Items.Cast<ListViewItem>().Select(i => new[] { i.SubItems[0].Text, i.SubItems[1].Text }).ToArray();
        }

        [Fact]
        public void Start_OpensTheWindowWithTheColumnHeadings()
        {
            using (frmSupportTool form = ShowForm())
            {
                ListView list = Find<ListView>(form, "lvPrinters");
                Assert.True(form.Visible);
                Assert.Equal("Printer Name", list.Columns[0].Text);
                Assert.Equal("Port", list.Columns[1].Text);
            }
        }

        [Fact]
        public void PrinterList_ShowsTheModelsQueuesWithTheirPortsAndSelectsTheFirst()
        {
            using (frmSupportTool form = ShowForm())
            {
                ListView list = Find<ListView>(form, "lvPrinters");
                Assert.Equal(new[]
                {
                    new[] { "Sample Printer 100 (USB)", "USB001" },
                    new[] { "Sample Printer 100 (Network)", "127.0.0.2" },
                }, Rows(list));
                Assert.True(list.Items[0].Selected);
            }
        }

        [Fact]
        public void ShowAll_ListsEveryQueue()
        {
            using (frmSupportTool form = ShowForm())
            {
                Find<CheckBox>(form, "cbShowAll").Checked = true;
                Assert.Equal(new[] { "Sample Printer 100 (USB)", "Sample Printer 100 (Network)", "Other Printer 5" },
                    Rows(Find<ListView>(form, "lvPrinters")).Select(r => r[0]));
            }
        }

        [Fact]
        public void Settings_WithAnElementMissing_KeepEveryDefault()
        {
            string settings = File.ReadAllText("SupportTool.xml");
            try
            {
                File.WriteAllText("SupportTool.xml", settings.Replace("<waitForToolbox>30</waitForToolbox>", ""));
                using (frmSupportTool form = ShowForm())
                {
                    Assert.Empty(Find<ListView>(form, "lvPrinters").Items);
                }
            }
            finally
            {
                File.WriteAllText("SupportTool.xml", settings);
            }
        }
    }
}
