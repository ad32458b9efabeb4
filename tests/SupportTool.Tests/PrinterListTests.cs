/*
 * Checks the printer list of the main window. The tests cover its two column headings and the
 * default rows, which are the two Sample Printer 100 queues, each with its port and the first
 * selected. They also cover every queue once cbShowAll is ticked, and an empty list when
 * SupportTool.xml lacks its waitForToolbox element. The settings file is edited in place and put
 * back in a finally block, which holds only because the tests run one at a time.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SupportTool.Tests
{
    public class PrinterListTests : FormTest
    {
        private string[][] Rows()
        {
            // Gives each row as {name, port} from its first two subitems, in list order, so
            // Assert.Equal checks the order of the queues as well as their content.
            return Find<ListView>("lvPrinters").Items.Cast<ListViewItem>().Select(i => new[] { i.SubItems[0].Text, i.SubItems[1].Text }).ToArray();
        }

        [Fact]
        public void Start_OpensTheWindowWithTheColumnHeadings()
        {
            ShowForm();
            ListView list = Find<ListView>("lvPrinters");
            Assert.True(_form.Visible);
            Assert.Equal("Printer Name", list.Columns[0].Text);
            Assert.Equal("Port", list.Columns[1].Text);
        }

        [Fact]
        public void PrinterList_ShowsTheModelsQueuesWithTheirPortsAndSelectsTheFirst()
        {
            ShowForm();
            Assert.Equal(new[]
            {
                new[] { "Sample Printer 100 (USB)", "USB001" },
                new[] { "Sample Printer 100 (Network)", "127.0.0.2" },
            }, Rows());
            Assert.True(Find<ListView>("lvPrinters").Items[0].Selected);
        }

        [Fact]
        public void ShowAll_ListsEveryQueue()
        {
            ShowForm();
            Find<CheckBox>("cbShowAll").Checked = true;
            Assert.Equal(new[] { "Sample Printer 100 (USB)", "Sample Printer 100 (Network)", "Other Printer 5" }, Rows().Select(r => r[0]));
        }

        [Fact]
        public void Settings_WithAnElementMissing_KeepEveryDefault()
        {
            string settings = File.ReadAllText("SupportTool.xml");
            try
            {
                // Removes just this one element. The file is still valid XML, the window still
                // opens and no printers are listed.
                File.WriteAllText("SupportTool.xml", settings.Replace("<waitForToolbox>30</waitForToolbox>", ""));
                ShowForm();
                Assert.Empty(Rows());
            }
            finally
            {
                File.WriteAllText("SupportTool.xml", settings);
            }
        }
    }
}
