namespace ContentWindow2
{
    partial class DynamicContentForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DynamicContentForm));
            this.webBrowserMain = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowserMain
            // 
            this.webBrowserMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowserMain.Location = new System.Drawing.Point(0, 0);
            this.webBrowserMain.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserMain.Name = "webBrowserMain";
            this.webBrowserMain.Size = new System.Drawing.Size(754, 291);
            this.webBrowserMain.TabIndex = 0;
            this.webBrowserMain.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowserMain_Document_Completed);
            // 
            // DynamicContentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(754, 291);
            this.Controls.Add(this.webBrowserMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "DynamicContentForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "DynamicContentForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DynamicContentForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DynamicContentForm_FormClosed);
            this.Load += new System.EventHandler(this.AttachJS);
            this.LocationChanged += new System.EventHandler(this.event_WindowMoved);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.WebBrowser webBrowserMain;
    }
}
