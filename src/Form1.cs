/*
 * Form1 reads links from the text box and keeps an id and name pair for each in details, with a
 * grid row added in the same order. It then hands both to LinkCheck. Download builds a Transfer
 * over that list and starts it, and Pause asks the same Transfer to stop.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace RsFree2 {
    public partial class Form1 : Form {
        /// <summary>
        /// Entry i is a string[] {id, name} and matches grid row i.
        /// </summary>
        private ArrayList details = new ArrayList();
        private Transfer transfer;

        public Form1() {
            InitializeComponent();
            txtDownloadTo.Text = Environment.CurrentDirectory;
            nIcon.Icon = SystemIcons.Application;
        }

        private void btnCheck_Click(object sender, EventArgs e) {
            details.Clear();
            dgFiles.Rows.Clear();
            // A fresh check drops any earlier Transfer, so the next Download builds one over the
            // new list.
            transfer = null;
            foreach (string line in txtLinks.Lines) {
                // A link reads http://<host>/files/<id>/<name>; any other line is passed over.
                string[] parts = line.Trim().Split('/');
                if (parts.Length != 6 || parts[3] != "files" || parts[4] == "" || parts[5] == "") continue;
                details.Add(new string[] { parts[4], parts[5] });
                dgFiles.Rows.Add(parts[5], "", "");
            }
            new LinkCheck(ref details, ref dgFiles);
            btnDownload.Enabled = details.Count > 0;
        }

        private void btnDownload_Click(object sender, EventArgs e) {
            // Download stays off while the list runs, so beginDownload never runs twice at once.
            btnDownload.Enabled = false;
            // After a pause the same Transfer carries on.
            if (transfer == null) transfer = new Transfer(details, ref dgFiles, ref progDownload, ref lblSpeed, ref lblSize,
                                                          ref lblFilename, ref txtDownloadTo, ref nIcon, ref ckShutdown);
            transfer.beginDownload();
        }

        private void btnPause_Click(object sender, EventArgs e) {
            // Download comes back on only when pauseDownload reports true.
            if (transfer != null && transfer.pauseDownload()) btnDownload.Enabled = true;
        }
    }
}
