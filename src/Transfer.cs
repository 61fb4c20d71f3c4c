using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace RsFree2 {
    class Transfer{
        private string link = ""; 
        private int size = 0;
        private string md5 = "";
        private string status = "";
        /// <summary>
        /// While an entry is in hand this is one past its row, which is why update writes to
        /// currentDownloadIndex-1; stepping it back makes the same entry run again.
        /// </summary>
        private int currentDownloadIndex = 0;
        private ArrayList details;
        private DataGridView dataGrid;
        private BackgroundWorker bgw = new BackgroundWorker();
        private int theIndex = 0;
        /// <summary>
        /// Holds the text of the last page read by the worker, which the completion handler
        /// searches for the link and the wait.
        /// </summary>
        private string theSource = "";
        private string startOfLink = "";
        /// <summary>
        /// Wait in seconds read from the last page; 0 here makes the pause between files 10 seconds
        /// instead of 900.
        /// </summary>
        private int theTime = 0;
        private Timer twoMinWait = new Timer();
        private Timer theTimeWait = new Timer();
        private Timer downloadSpeedWait = new Timer();
        private Timer inBetweenWait = new Timer();
        /// <summary>
        /// Tick count shared by the wait timers; each one resets it to 0 when it finishes, as does
        /// a pause.
        /// </summary>
        private int counter = 0;
        private ProgressBar prog;
        private Label speedLbl;
        private Label sizeValue;
        /// <summary>
        /// Seconds since the download began, counted by downloadSpeedWait and used to work out the
        /// speed.
        /// </summary>
        private int downloadTime = 0;
        private WebClient download = new WebClient();
        private Label filenameValue;
        private TextBox downloadTo;
        private Sec2MinSec timeCon = new Sec2MinSec();
        private int waitTime = 0;
        private NotifyIcon nIcon;
        private CheckBox ckShutdown;
        /// <summary>
        /// Set by pauseDownload so that results arriving later from the worker or WebClient are
        /// dropped.
        /// </summary>
        private bool paused = false;

        public Transfer(ArrayList details, ref DataGridView dataGrid, ref ProgressBar prog, ref Label speedLbl,
                        ref Label sizeValue, ref Label filenameValue, ref TextBox downloadTo, ref NotifyIcon nIcon, ref CheckBox ckShutdown) {
            this.details = details;
            this.dataGrid = dataGrid;
            this.prog = prog;
            this.speedLbl = speedLbl;
            this.sizeValue = sizeValue;
            this.filenameValue = filenameValue;
            this.downloadTo = downloadTo;
            this.nIcon = nIcon;
            this.ckShutdown = ckShutdown;

            // All four timers tick once a second, so every wait counts in seconds; none starts
            // before beginDownload.
            twoMinWait.Interval = 1000;
            twoMinWait.Tick += new EventHandler(twoMinWait_Tick);

            theTimeWait.Interval = 1000;
            theTimeWait.Tick += new EventHandler(theTimeWait_Tick);

            downloadSpeedWait.Interval = 1000;
            downloadSpeedWait.Tick += new EventHandler(downloadSpeedWait_Tick);

            inBetweenWait.Interval = 1000;
            inBetweenWait.Tick += new EventHandler(inBetweenWait_Tick);

            bgw.DoWork += new DoWorkEventHandler(bgw_DoWork);
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
        }

        public void beginDownload() {
            paused = false;
            // Fields used: 0 id, 1 name, 2 size in bytes, 4 status text and 6 expected hash.
            string[] temp = details[currentDownloadIndex] as string[];
            link = "http://rapidshare.com/files/" + temp[0] + "/" + temp[1];
            size = Convert.ToInt32(temp[2]);
            md5 = temp[6];
            status = temp[4];
            currentDownloadIndex++;

            if (status == "OK") {
                getLink();
                filenameValue.Text = temp[1];
                // Rounded to whole KB, e.g. 1500000 bytes give 1465 KB.
                sizeValue.Text = "0/" + Math.Round(Convert.ToDouble(size)/1024) + " KB";
            } else {
                // Entries whose status is not "OK" are skipped by recursing to the next one until
                // the list ends, which finishes it.
                if (currentDownloadIndex != details.Count) beginDownload(); else finishedDownload();
            }
        }

        private void getLink() {
            update("Acquiring Link..");
            // After a pause the request of the same entry may still run; its result is taken.
            if (!bgw.IsBusy) bgw.RunWorkerAsync();
        }

        private void bgw_DoWork(object sender, DoWorkEventArgs e) {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(link);
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream s = response.GetResponseStream();
            StreamReader sr = new StreamReader(s);
            theSource = sr.ReadToEnd();
            // Each response is closed, or Mono holds its connection and the third request waits.
            response.Close();
            theIndex = theSource.IndexOf("http://rs");
            startOfLink = theSource.Substring(theIndex);
            link = startOfLink.Substring(0, startOfLink.IndexOf("\""));

            // The form is posted with dl.start=Free and the same link as Referer; its reply
            // replaces theSource for the completion handler.
            byte[] postBytes = Encoding.ASCII.GetBytes("dl.start=Free");
            request = (HttpWebRequest)WebRequest.Create(link);
            request.Method = "POST";
            request.Referer = link;
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = postBytes.Length;
            Stream requestStream = request.GetRequestStream();
            requestStream.Write(postBytes, 0, postBytes.Length);
            requestStream.Close();
            response = (HttpWebResponse)request.GetResponse();
            s = response.GetResponseStream();
            sr = new StreamReader(s);
            theSource = sr.ReadToEnd();
            response.Close();
        }
        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // A paused result is dropped; the next beginDownload calls getLink again, which starts
            // no new request while this one is still running.
            if (paused) return;
            // A failed request leaves no link to take, so it waits and asks again as for a page
            // without one.
            theIndex = e.Error == null ? theSource.IndexOf("http://rs") : -1;
            if (theIndex == -1){
                twoMinWait.Start();
            }else{
                startOfLink = theSource.Substring(theIndex);
                link = startOfLink.Substring(0, startOfLink.IndexOf("\""));
                // The wait is the digits between "var c=" and the next semicolon, skipping those
                // six characters, so "var c=45;" gives 45.
                string timeAreaFind = theSource.Substring(theSource.IndexOf("var c="));
                theTime = Convert.ToInt32((timeAreaFind.Substring(6, timeAreaFind.IndexOf(";") -6)));
                theTimeWait.Start();
            }
        }

        private void twoMinWait_Tick(object sender, EventArgs e) {
            update("Server Busy - Waiting for 2 Minutes.." + timeCon.convertSec2Min(counter));
            // Counter runs from 0 to 122, so getLink runs again on the 123rd tick, about two
            // minutes after the start.
            if (counter == 122){
                counter = 0;
                twoMinWait.Stop();
                getLink();
            }else{
                counter++;
            }
        }

        private void theTimeWait_Tick(object sender, EventArgs e) {
            update("Downloading in " + timeCon.convertSec2Min(theTime) + " Minutes.." + timeCon.convertSec2Min(counter));
            // With theTime 45 the download starts on the tick where counter has reached 47, 48
            // seconds after the start, a little past the wait.
            if (counter == theTime + 2){
                counter = 0;
                theTimeWait.Stop();
                downloader();
            }else{
                counter++;
            }
        }

        private void downloader() {
            Uri uri = new Uri(link);
            // The WebClient is reused for every file, so removing the handlers before adding them
            // keeps exactly one subscription of each.
            download.DownloadProgressChanged -= new DownloadProgressChangedEventHandler(download_DownloadProgressChanged);
            download.DownloadFileCompleted -= new AsyncCompletedEventHandler(download_DownloadFileCompleted);
            download.DownloadProgressChanged += new DownloadProgressChangedEventHandler(download_DownloadProgressChanged);
            download.DownloadFileCompleted += new AsyncCompletedEventHandler(download_DownloadFileCompleted);
            downloadSpeedWait.Start();
            download.DownloadFileAsync(uri, localFilePath());
        }

        private string localFilePath() {
            // The name is the text after the last slash of the link; "." and ".." become empty,
            // leaving the folder path. Saving and hashing both call this, so they read the same
            // path while link is unchanged.
            string fileName = Path.GetFileName(link.Substring(link.LastIndexOf("/") + 1));
            if (fileName == "." || fileName == "..") fileName = "";
            return downloadTo.Text + "\\" + fileName;
        }

        private void download_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {
            if (paused) return;
            // The division is done on whole numbers, e.g. 500000 bytes after 4 seconds give (500 +
            // 1) / (4 + 1) = 100 KBps.
            float downloadSpeed = (e.BytesReceived / 1000 + 1) / (downloadTime + 1);  //to avoid divide by 0
            update("Downloading... " + e.ProgressPercentage + "%");
            prog.Value = e.ProgressPercentage;
            speedLbl.Text = downloadSpeed + " KBps";
            sizeValue.Text = (Math.Round(Convert.ToDouble(e.BytesReceived)/1024)) + "/" + (Math.Round(Convert.ToDouble(size)/1024)) + " KB";
        }

        private void downloadSpeedWait_Tick(object sender, EventArgs e) {
            downloadTime++;
        }

        private void download_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e) {
            // A paused or cancelled transfer is not checked; the entry begins anew.
            if (paused || e.Cancelled) return;
            update("Downloaded");
            prog.Value = 0;
            speedLbl.Text = "N/A";
            sizeValue.Text = "N/A";
            filenameValue.Text = "N/A";
            download.CancelAsync();
            downloadSpeedWait.Stop();
            downloadTime = 0;

            update("Checking MD5 Hash..");
            // A failed transfer is fetched again, as is a file whose hash does not match.
            // MD5Hasher returns uppercase hex with no dashes, so the expected value must use the
            // same form to match.
            if (e.Error != null){
                update("Download Failed, re-downloading..");
                // Stepping the index back makes the next beginDownload take the same entry again
                // after the wait.
                currentDownloadIndex--;
            }else if (MD5Hasher(localFilePath()) != md5){
                update("Incorrect MD5 Hash, re-downloading..");
                currentDownloadIndex--;
            }else{
                update("Done");
            }
            
            if (currentDownloadIndex != details.Count){
                // 10 seconds when the last page asked for no wait, otherwise 900 seconds.
                if (theTime == 0) waitTime = 10; else waitTime = 900;
                inBetweenWait.Start();
            }else{
                finishedDownload();
            }
        }
        
        private void inBetweenWait_Tick(object sender, EventArgs e) {
            // currentDownloadIndex is now the row of the entry beginDownload will take next, so
            // the countdown shows on that row.
            dataGrid.Rows[currentDownloadIndex].Cells[2].Value = "Waiting for " + timeCon.convertSec2Min(waitTime) + " Minutes.." + timeCon.convertSec2Min(counter);
            if (counter == waitTime + 2){
                counter = 0;
                inBetweenWait.Stop();
                beginDownload();
            }else{
                counter++;
            }
        }

        /// <summary>
        /// Stops whatever runs and tells whether anything did; the next beginDownload begins the
        /// entry in hand anew, or the next one when the wait between files was running.
        /// </summary>
        public bool pauseDownload() {
            // Returns false when already paused or when neither the worker, a wait timer nor the
            // download is running.
            if (paused || !(bgw.IsBusy || twoMinWait.Enabled || theTimeWait.Enabled || download.IsBusy || inBetweenWait.Enabled)) return false;
            paused = true;
            // During the wait between files the index already points at the next entry and is left
            // alone; otherwise it steps back so the entry in hand starts over.
            if (inBetweenWait.Enabled) {
                dataGrid.Rows[currentDownloadIndex].Cells[2].Value = "Paused";
            } else {
                update("Paused");
                currentDownloadIndex--;
            }
            twoMinWait.Stop();
            theTimeWait.Stop();
            inBetweenWait.Stop();
            downloadSpeedWait.Stop();
            counter = 0;
            downloadTime = 0;
            // The cancelled download still calls its completion handler, which returns at once
            // because paused is set.
            download.CancelAsync();
            return true;
        }
        
        public void finishedDownload() {
            if (ckShutdown.Checked) {
                // Runs shutdown with -s to power off, -f to force programs closed and -t 0 for no
                // delay.
                Process.Start("Shutdown", "-s -f -t 0");
            }
        }

        public string MD5Hasher(string sFilePath) {
            MD5CryptoServiceProvider MD5Provider = new MD5CryptoServiceProvider();
            FileStream fileStr = new FileStream(sFilePath, FileMode.Open, FileAccess.Read);
            byte[] bteHash = MD5Provider.ComputeHash(fileStr);
            fileStr.Close();
            // BitConverter gives pairs joined by dashes such as "0A-1B"; splitting on the dash and
            // joining the pieces gives "0A1B".
            string sComputedMD5 = BitConverter.ToString(bteHash);
            string[] sMD5Bytes = sComputedMD5.Split('-');
            sComputedMD5 = "";
            for (int i = 0; i < sMD5Bytes.Length; i++) sComputedMD5 += sMD5Bytes[i];
            return sComputedMD5;
        }

        private void update(string message) {
            dataGrid.Rows[currentDownloadIndex-1].Cells[2].Value = message;
            // The tray text shows the position as current/total, e.g. "RsFree - 3/10", followed by
            // the message.
            nIcon.Text = "RsFree - " + currentDownloadIndex + "/" + details.Count + "\r" + message;
        }
    }
}
