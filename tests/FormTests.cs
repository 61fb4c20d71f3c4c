/*
 * Each test starts stubs/filehost.py on a free loopback port and routes web requests to it as the
 * proxy. It then builds Form1, fills in the links and the save folder, and presses Check Links. It
 * presses further buttons and pumps the message loop until grid cells reach the expected text.
 * Served files live under root/files and downloads land in root/out. Dispose closes the form,
 * kills the host and deletes root.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RsFree2 {
    /// <summary>
    /// Drives Form1 as Program makes it, against stubs/filehost.py on a free port.
    /// </summary>
    public class FormTests : IDisposable {
        private delegate bool Condition();
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own temp folder.
        /// </summary>
        private string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private string stubs;
        private Process host;
        private Form1 form;

        public FormTests() {
            stubs = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(stubs, "stubs"))) stubs = Path.GetDirectoryName(stubs);
            stubs = Path.Combine(stubs, "stubs");
            Directory.CreateDirectory(Path.Combine(root, "out"));
        }

        public void Dispose() {
            if (form != null) form.Dispose();
            if (host != null) host.Kill();
            Directory.Delete(root, true);
        }

        private byte[] hostFile(string id, string name, int size) {
            byte[] data = new byte[size];
            // Seeding with the size makes the bytes repeatable, and the returned array is compared
            // with the downloaded file.
            new Random(size).NextBytes(data);
            Directory.CreateDirectory(Path.Combine(root, "files/" + id));
            File.WriteAllBytes(Path.Combine(root, "files/" + id + "/" + name), data);
            return data;
        }

        private void start(int countdown, params string[] links) {
            // Port 0 lets the OS pick a free port, which is released at once so the stub can bind
            // it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            ProcessStartInfo info = new ProcessStartInfo("python3", Path.Combine(stubs, "filehost.py") + " " + port + " " + Path.Combine(root, "files") + " " + countdown);
            info.UseShellExecute = false;
            host = Process.Start(info);
            // Waits up to 20 seconds until a connection succeeds, meaning the stub is listening.
            pump(20, delegate {
                try { new TcpClient("127.0.0.1", port).Close(); return true; } catch (SocketException) { return false; }
            });
            // Sending every request through the stub as proxy lets links naming host "filehost"
            // reach it.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
            // Work posted back to the UI thread runs during pump's DoEvents calls.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            form = new Form1();
            form.Show();
            find<TextBox>("txtLinks").Text = string.Join("\r\n", links);
            find<TextBox>("txtDownloadTo").Text = Path.Combine(root, "out");
            find<Button>("btnCheck").PerformClick();
        }

        private T find<T>(string name) where T : Control {
            // Searches nested controls as well; indexing [0] throws if the name is absent.
            return (T)form.Controls.Find(name, true)[0];
        }

        private string cell(int row, int column) {
            return Convert.ToString(find<DataGridView>("dgFiles").Rows[row].Cells[column].Value);
        }

        // Lets the form's timers and callbacks run until the condition holds or the seconds are up.
        private bool pump(int seconds, Condition done) {
            // The condition is checked before each round, so the method returns true without
            // waiting if it already holds; it returns false once the seconds run out.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done()) {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        [Fact]
        public void checkLinksGivesEveryRowItsStatusInBatchesOfTwenty() {
            hostFile("1", "a.bin", 10);
            string[] links = new string[41];
            for (int i = 0; i < 41; i++) links[i] = "http://filehost/files/1/a.bin";
            // The blank line is skipped, so 41 lines give 40 rows, and the gone.bin link becomes
            // row 20, the first row of the second twenty.
            links[20] = "";
            links[21] = "http://filehost/files/9/gone.bin";
            start(0, links);
            DataGridView grid = find<DataGridView>("dgFiles");
            // The statuses are asserted with no pumping, so the check has finished by the time the
            // click returns.
            Assert.Equal(40, grid.Rows.Count);
            for (int i = 0; i < 40; i++) Assert.Equal(i == 20 ? "File Not Found" : "OK", cell(i, 1));
            Assert.Equal(System.Drawing.Color.Red, grid.Rows[20].Cells[1].Style.BackColor);
            Assert.True(find<Button>("btnDownload").Enabled);
        }

        [Fact]
        public void downloadFetchesTheGoodFilesAndShutsDownAtTheEnd() {
            byte[] big = hostFile("1", "big.bin", 1500000);
            byte[] small = hostFile("2", "small.bin", 300);
            string log = Path.Combine(root, "shutdown.log");
            Environment.SetEnvironmentVariable("SHUTDOWN_LOG", log);
            // Puts stubs first on PATH so the shutdown program found there writes its arguments to
            // the SHUTDOWN_LOG file.
            Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            start(0, "http://filehost/files/1/big.bin", "http://filehost/files/2/small.bin", "http://filehost/files/3/dead.bin");
            find<CheckBox>("ckShutdown").Checked = true;
            find<Button>("btnDownload").PerformClick();
            Assert.False(find<Button>("btnDownload").Enabled);
            // 1500000 bytes over 1024 is about 1464.8, shown as 1465 KB.
            Assert.Equal("0/1465 KB", find<Label>("lblSize").Text);
            Assert.True(pump(60, delegate { return File.Exists(log); }));
            Assert.Equal("-s -f -t 0", File.ReadAllText(log).Trim());
            Assert.Equal("Done", cell(0, 2));
            Assert.Equal("Done", cell(1, 2));
            Assert.Equal(big, File.ReadAllBytes(Path.Combine(root, "out/big.bin")));
            Assert.Equal(small, File.ReadAllBytes(Path.Combine(root, "out/small.bin")));
            // Id 3 was never hosted, so nothing is saved for it.
            Assert.False(File.Exists(Path.Combine(root, "out/dead.bin")));
        }

        [Fact]
        public void aFailedTransferIsFetchedAgainAndAFailedLinkRequestWaits() {
            hostFile("1", "a.bin", 1000);
            start(0, "http://filehost/files/1/a.bin");
            find<Button>("btnDownload").PerformClick();
            Assert.True(pump(10, delegate { return cell(0, 2).StartsWith("Downloading in"); }));
            // Deleting the served file during the countdown makes the transfer fail.
            File.Delete(Path.Combine(root, "files/1/a.bin"));
            Assert.True(pump(10, delegate { return cell(0, 2) == "Download Failed, re-downloading.."; }));
            Assert.True(pump(20, delegate { return cell(0, 2).StartsWith("Server Busy"); }));
            // Pausing stops the retries before Dispose kills the host.
            find<Button>("btnPause").PerformClick();
        }

        [Fact]
        public void pauseInTheCountdownStopsItAndDownloadBeginsTheEntryAnew() {
            byte[] data = hostFile("1", "a.bin", 1000);
            string saved = Path.Combine(root, "out/a.bin");
            start(3, "http://filehost/files/1/a.bin");
            // Pause comes before any Transfer exists, so it changes nothing.
            find<Button>("btnPause").PerformClick();
            find<Button>("btnDownload").PerformClick();
            Assert.True(pump(10, delegate { return cell(0, 2).StartsWith("Downloading in"); }));
            find<Button>("btnPause").PerformClick();
            Assert.Equal("Paused", cell(0, 2));
            // False here means the status stayed Paused and no file appeared for 8 seconds.
            Assert.False(pump(8, delegate { return cell(0, 2) != "Paused" || File.Exists(saved); }));
            find<Button>("btnDownload").PerformClick();
            Assert.True(pump(20, delegate { return cell(0, 2) == "Done"; }));
            Assert.Equal(data, File.ReadAllBytes(saved));
        }
    }
}
