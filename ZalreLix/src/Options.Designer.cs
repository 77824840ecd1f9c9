namespace ZalreLix
{
    partial class Options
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
            this.tabOptions = new System.Windows.Forms.TabControl();
            this.tpServer = new System.Windows.Forms.TabPage();
            this.pgServer = new System.Windows.Forms.PropertyGrid();
            this.tpMapping = new System.Windows.Forms.TabPage();
            this.pgMapping = new System.Windows.Forms.PropertyGrid();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.lblDoubleClick = new System.Windows.Forms.Label();
            this.cboDoubleClick = new System.Windows.Forms.ComboBox();
            this.chkMinimiseOnClose = new System.Windows.Forms.CheckBox();
            this.lblVNCLocation = new System.Windows.Forms.Label();
            this.txtVNCLocation = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabOptions.SuspendLayout();
            this.tpServer.SuspendLayout();
            this.tpMapping.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabOptions
            // 
            this.tabOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabOptions.Controls.Add(this.tpServer);
            this.tabOptions.Controls.Add(this.tpMapping);
            this.tabOptions.Controls.Add(this.tpGeneral);
            this.tabOptions.Location = new System.Drawing.Point(12, 12);
            this.tabOptions.Name = "tabOptions";
            this.tabOptions.SelectedIndex = 0;
            this.tabOptions.Size = new System.Drawing.Size(400, 330);
            this.tabOptions.TabIndex = 0;
            // 
            // tpServer
            // 
            this.tpServer.Controls.Add(this.pgServer);
            this.tpServer.Name = "tpServer";
            this.tpServer.Padding = new System.Windows.Forms.Padding(3);
            this.tpServer.Text = "Server";
            // 
            // pgServer
            // 
            this.pgServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgServer.Name = "pgServer";
            this.pgServer.ToolbarVisible = false;
            // 
            // tpMapping
            // 
            this.tpMapping.Controls.Add(this.pgMapping);
            this.tpMapping.Name = "tpMapping";
            this.tpMapping.Padding = new System.Windows.Forms.Padding(3);
            this.tpMapping.Text = "Directory Mapping";
            // 
            // pgMapping
            // 
            this.pgMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgMapping.Name = "pgMapping";
            this.pgMapping.ToolbarVisible = false;
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.lblDoubleClick);
            this.tpGeneral.Controls.Add(this.cboDoubleClick);
            this.tpGeneral.Controls.Add(this.chkMinimiseOnClose);
            this.tpGeneral.Controls.Add(this.lblVNCLocation);
            this.tpGeneral.Controls.Add(this.txtVNCLocation);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Text = "General";
            // 
            // lblDoubleClick
            // 
            this.lblDoubleClick.AutoSize = true;
            this.lblDoubleClick.Location = new System.Drawing.Point(6, 15);
            this.lblDoubleClick.Name = "lblDoubleClick";
            this.lblDoubleClick.Text = "Double-click:";
            // 
            // cboDoubleClick
            // 
            this.cboDoubleClick.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDoubleClick.Location = new System.Drawing.Point(100, 12);
            this.cboDoubleClick.Name = "cboDoubleClick";
            this.cboDoubleClick.Size = new System.Drawing.Size(150, 21);
            this.cboDoubleClick.TabIndex = 0;
            // 
            // chkMinimiseOnClose
            // 
            this.chkMinimiseOnClose.AutoSize = true;
            this.chkMinimiseOnClose.Location = new System.Drawing.Point(100, 42);
            this.chkMinimiseOnClose.Name = "chkMinimiseOnClose";
            this.chkMinimiseOnClose.TabIndex = 1;
            this.chkMinimiseOnClose.Text = "Minimise to the tray on close";
            // 
            // lblVNCLocation
            // 
            this.lblVNCLocation.AutoSize = true;
            this.lblVNCLocation.Location = new System.Drawing.Point(6, 75);
            this.lblVNCLocation.Name = "lblVNCLocation";
            this.lblVNCLocation.Text = "VNC Viewer:";
            // 
            // txtVNCLocation
            // 
            this.txtVNCLocation.Location = new System.Drawing.Point(100, 72);
            this.txtVNCLocation.Name = "txtVNCLocation";
            this.txtVNCLocation.Size = new System.Drawing.Size(280, 20);
            this.txtVNCLocation.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(256, 350);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(337, 350);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            // 
            // Options
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(424, 385);
            this.Controls.Add(this.tabOptions);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Options";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.tabOptions.ResumeLayout(false);
            this.tpServer.ResumeLayout(false);
            this.tpMapping.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpGeneral.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl tabOptions;
        private System.Windows.Forms.TabPage tpServer;
        private System.Windows.Forms.PropertyGrid pgServer;
        private System.Windows.Forms.TabPage tpMapping;
        private System.Windows.Forms.PropertyGrid pgMapping;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.Label lblDoubleClick;
        private System.Windows.Forms.ComboBox cboDoubleClick;
        private System.Windows.Forms.CheckBox chkMinimiseOnClose;
        private System.Windows.Forms.Label lblVNCLocation;
        private System.Windows.Forms.TextBox txtVNCLocation;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
