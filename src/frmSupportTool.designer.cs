namespace SupportTool
{
    partial class frmSupportTool
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button bSave;
        private System.Windows.Forms.TextBox tbDisplayInfo;
        private System.Windows.Forms.Button bGather;
        private System.Windows.Forms.ListView lvPrinters;
        private System.Windows.Forms.ColumnHeader chPrinterName;
        private System.Windows.Forms.ColumnHeader chPort;
        private System.Windows.Forms.RichTextBox rtbPrinterInfo;
        private System.Windows.Forms.ProgressBar pbProgress;
        private System.Windows.Forms.WebBrowser wbToolbox;
        private System.Windows.Forms.TextBox tbWeb;
        private System.Windows.Forms.CheckBox cbShowAll;
   
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSupportTool));
            this.bSave = new System.Windows.Forms.Button();
            this.tbDisplayInfo = new System.Windows.Forms.TextBox();
            this.bGather = new System.Windows.Forms.Button();
            this.lvPrinters = new System.Windows.Forms.ListView();
            this.chPrinterName = new System.Windows.Forms.ColumnHeader();
            this.chPort = new System.Windows.Forms.ColumnHeader();
            this.rtbPrinterInfo = new System.Windows.Forms.RichTextBox();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.wbToolbox = new System.Windows.Forms.WebBrowser();
            this.tbWeb = new System.Windows.Forms.TextBox();
            this.cbShowAll = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // bSave
            // 
            resources.ApplyResources(this.bSave, "bSave");
            this.bSave.Name = "bSave";
            this.bSave.UseVisualStyleBackColor = true;
            this.bSave.Click += new System.EventHandler(this.bSave_Click);
            // 
            // tbDisplayInfo
            // 
            resources.ApplyResources(this.tbDisplayInfo, "tbDisplayInfo");
            this.tbDisplayInfo.Name = "tbDisplayInfo";
            this.tbDisplayInfo.ReadOnly = true;
            this.tbDisplayInfo.TextChanged += new System.EventHandler(this.tbDisplayInfo_TextChanged);
            // 
            // bGather
            // 
            resources.ApplyResources(this.bGather, "bGather");
            this.bGather.Name = "bGather";
            this.bGather.UseVisualStyleBackColor = true;
            this.bGather.Click += new System.EventHandler(this.bGather_Click);
            // 
            // lvPrinters
            // 
            this.lvPrinters.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chPrinterName,
            this.chPort});
            this.lvPrinters.FullRowSelect = true;
            resources.ApplyResources(this.lvPrinters, "lvPrinters");
            this.lvPrinters.MultiSelect = false;
            this.lvPrinters.Name = "lvPrinters";
            this.lvPrinters.UseCompatibleStateImageBehavior = false;
            this.lvPrinters.View = System.Windows.Forms.View.Details;
            this.lvPrinters.SelectedIndexChanged += new System.EventHandler(this.lvPrinters_SelectedIndexChanged);
            // 
            // chPrinterName
            // 
            resources.ApplyResources(this.chPrinterName, "chPrinterName");
            // 
            // chPort
            // 
            resources.ApplyResources(this.chPort, "chPort");
            // 
            // rtbPrinterInfo
            // 
            resources.ApplyResources(this.rtbPrinterInfo, "rtbPrinterInfo");
            this.rtbPrinterInfo.Name = "rtbPrinterInfo";
            // 
            // pbProgress
            // 
            resources.ApplyResources(this.pbProgress, "pbProgress");
            this.pbProgress.Name = "pbProgress";
            // 
            // wbToolbox
            // 
            resources.ApplyResources(this.wbToolbox, "wbToolbox");
            this.wbToolbox.Name = "wbToolbox";
            this.wbToolbox.ScrollBarsEnabled = false;
            this.wbToolbox.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.wbToolbox_DocumentCompleted);
            this.wbToolbox.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.wbToolbox_Navigating);
            this.wbToolbox.NewWindow += new System.ComponentModel.CancelEventHandler(this.wbToolbox_NewWindow);
            // 
            // tbWeb
            // 
            resources.ApplyResources(this.tbWeb, "tbWeb");
            this.tbWeb.Name = "tbWeb";
            // 
            // cbShowAll
            // 
            resources.ApplyResources(this.cbShowAll, "cbShowAll");
            this.cbShowAll.Name = "cbShowAll";
            this.cbShowAll.UseVisualStyleBackColor = true;
            this.cbShowAll.CheckedChanged += new System.EventHandler(this.cbShowAll_CheckedChanged);
            // 
            // frmSupportTool
            // 
            this.AcceptButton = this.bGather;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbShowAll);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.rtbPrinterInfo);
            this.Controls.Add(this.lvPrinters);
            this.Controls.Add(this.bGather);
            this.Controls.Add(this.tbDisplayInfo);
            this.Controls.Add(this.bSave);
            this.Controls.Add(this.tbWeb);
            this.Controls.Add(this.wbToolbox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSupportTool";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSupportTool_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
