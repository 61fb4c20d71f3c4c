namespace RsFree2 {
    partial class Form1 {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.txtLinks = new System.Windows.Forms.TextBox();
            this.btnCheck = new System.Windows.Forms.Button();
            this.btnDownload = new System.Windows.Forms.Button();
            this.btnPause = new System.Windows.Forms.Button();
            this.ckShutdown = new System.Windows.Forms.CheckBox();
            this.dgFiles = new System.Windows.Forms.DataGridView();
            this.colFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDownload = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDownloadTo = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblFilename = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblSize = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblSpeed = new System.Windows.Forms.Label();
            this.progDownload = new System.Windows.Forms.ProgressBar();
            this.nIcon = new System.Windows.Forms.NotifyIcon(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // txtLinks
            // 
            this.txtLinks.AcceptsReturn = true;
            this.txtLinks.Location = new System.Drawing.Point(12, 12);
            this.txtLinks.Multiline = true;
            this.txtLinks.Name = "txtLinks";
            this.txtLinks.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLinks.Size = new System.Drawing.Size(600, 100);
            this.txtLinks.TabIndex = 0;
            // 
            // btnCheck
            // 
            this.btnCheck.Location = new System.Drawing.Point(12, 118);
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.Size = new System.Drawing.Size(90, 25);
            this.btnCheck.TabIndex = 1;
            this.btnCheck.Text = "Check Links";
            this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
            // 
            // btnDownload
            // 
            this.btnDownload.Enabled = false;
            this.btnDownload.Location = new System.Drawing.Point(108, 118);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(90, 25);
            this.btnDownload.TabIndex = 2;
            this.btnDownload.Text = "Download";
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // btnPause
            // 
            this.btnPause.Location = new System.Drawing.Point(204, 118);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(90, 25);
            this.btnPause.TabIndex = 3;
            this.btnPause.Text = "Pause";
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // ckShutdown
            // 
            this.ckShutdown.Location = new System.Drawing.Point(300, 118);
            this.ckShutdown.Name = "ckShutdown";
            this.ckShutdown.Size = new System.Drawing.Size(160, 25);
            this.ckShutdown.TabIndex = 4;
            this.ckShutdown.Text = "Shutdown when done";
            // 
            // dgFiles
            // 
            this.dgFiles.AllowUserToAddRows = false;
            this.dgFiles.AllowUserToDeleteRows = false;
            this.dgFiles.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgFiles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colFile,
            this.colStatus,
            this.colDownload});
            this.dgFiles.Location = new System.Drawing.Point(12, 150);
            this.dgFiles.Name = "dgFiles";
            this.dgFiles.ReadOnly = true;
            this.dgFiles.Size = new System.Drawing.Size(600, 180);
            this.dgFiles.TabIndex = 5;
            // 
            // colFile
            // 
            this.colFile.HeaderText = "File";
            this.colFile.Name = "colFile";
            // 
            // colStatus
            // 
            this.colStatus.HeaderText = "Status";
            this.colStatus.Name = "colStatus";
            // 
            // colDownload
            // 
            this.colDownload.HeaderText = "Download";
            this.colDownload.Name = "colDownload";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 341);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 20);
            this.label1.Text = "Save to:";
            // 
            // txtDownloadTo
            // 
            this.txtDownloadTo.Location = new System.Drawing.Point(78, 338);
            this.txtDownloadTo.Name = "txtDownloadTo";
            this.txtDownloadTo.Size = new System.Drawing.Size(534, 20);
            this.txtDownloadTo.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 368);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 20);
            this.label2.Text = "File:";
            // 
            // lblFilename
            // 
            this.lblFilename.Location = new System.Drawing.Point(78, 368);
            this.lblFilename.Name = "lblFilename";
            this.lblFilename.Size = new System.Drawing.Size(534, 20);
            this.lblFilename.Text = "N/A";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 390);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 20);
            this.label3.Text = "Size:";
            // 
            // lblSize
            // 
            this.lblSize.Location = new System.Drawing.Point(78, 390);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(200, 20);
            this.lblSize.Text = "N/A";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(300, 390);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 20);
            this.label4.Text = "Speed:";
            // 
            // lblSpeed
            // 
            this.lblSpeed.Location = new System.Drawing.Point(366, 390);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Size = new System.Drawing.Size(200, 20);
            this.lblSpeed.Text = "N/A";
            // 
            // progDownload
            // 
            this.progDownload.Location = new System.Drawing.Point(12, 416);
            this.progDownload.Name = "progDownload";
            this.progDownload.Size = new System.Drawing.Size(600, 20);
            this.progDownload.TabIndex = 7;
            // 
            // nIcon
            // 
            this.nIcon.Text = "Link Downloader";
            this.nIcon.Visible = true;
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(624, 448);
            this.Controls.Add(this.txtLinks);
            this.Controls.Add(this.btnCheck);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.btnPause);
            this.Controls.Add(this.ckShutdown);
            this.Controls.Add(this.dgFiles);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtDownloadTo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblFilename);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblSpeed);
            this.Controls.Add(this.progDownload);
            this.Name = "Form1";
            this.Text = "Link Downloader";
            ((System.ComponentModel.ISupportInitialize)(this.dgFiles)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox txtLinks;
        private System.Windows.Forms.Button btnCheck;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.CheckBox ckShutdown;
        private System.Windows.Forms.DataGridView dgFiles;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDownload;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDownloadTo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblFilename;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblSize;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblSpeed;
        private System.Windows.Forms.ProgressBar progDownload;
        private System.Windows.Forms.NotifyIcon nIcon;
    }
}
