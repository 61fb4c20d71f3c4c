/*
 * Checks every entry in the shared details list against the file host's API and writes each result
 * into that list and into the grid. All the work runs in the constructor and blocks until done. It
 * splits the entries into batches, joins each batch's ids and names with commas, and sends one
 * request per batch through submitLink. submitLink parses each reply line back into details at the
 * batch offset, turns the numeric status into text, and hands it to update. update writes to the
 * grid row at current, which counts across all batches, so the grid rows must follow the order of
 * details.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace RsFree2
{
    class LinkCheck
    {
        /// <summary>
        /// Entries are string arrays: field 0 is read as the file id and field 1 as the name; after
        /// the check each entry is replaced by its split reply line.
        /// </summary>
        private ArrayList details;
        /// <summary>
        /// Index in details of the first entry of the batch being processed, used as the offset
        /// when reply lines are stored.
        /// </summary>
        private int current20 = 0;
        /// <summary>
        /// Counts every processed reply line across batches and picks the grid row that update
        /// writes.
        /// </summary>
        private int current = 0;
        private DataGridView dg;
        private string fileIds;
        private string fileNames;

        public LinkCheck(ref ArrayList details, ref DataGridView dg){
            this.details = details;
            this.dg = dg;
            // Links are checked in batches of at most 20, e.g. 45 entries give posts of 20, 20 and
            // 5, and 40 give two.
            int amountPost = (details.Count + 19)/20;
            for(int s = 0; s < amountPost; s++){
                int postAmount = details.Count-(s*20);
                if (postAmount > 20) postAmount = 20;
                current20 = (s*20);
                fileIds = "";
                fileNames = "";
                for (int i = 0; i < postAmount; i++) {
                    string[] tempGetInfo = details[i + (s * 20)] as string[];
                    // Only the last item of a batch goes without a trailing comma, so ids a, b and
                    // c give "a,b,c".
                    if (i + 1 == postAmount) {
                        fileIds += tempGetInfo[0];
                        fileNames += tempGetInfo[1];
                    } else {
                        fileIds += tempGetInfo[0] + ",";
                        fileNames += tempGetInfo[1] + ",";
                    }
                }
                string urlCheck = "http://api.rapidshare.com/cgi-bin/rsapi.cgi?sub=checkfiles_v1&files=" + fileIds + "&filenames=" + fileNames + "&incmd5=yes";
                submitLink(urlCheck);
            }
        }

        private void submitLink(string links) {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(links);
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream s = response.GetResponseStream();
            StreamReader sr = new StreamReader(s);
            string source = sr.ReadToEnd();
            // Each response is closed, or Mono holds its connection and the third request waits.
            response.Close();
            string[] splitt = source.Split('\n');
            // The last piece of the split is never parsed, such as the empty text after a final
            // newline.
            for (int i = 0; i < splitt.Length-1; i++) {
                details[current20 + i] = splitt[i].Split(',');
                string[] temp = details[current20 + i] as string[];
                // Field 4 must hold an integer or Convert throws; codes 1, 2 and 6 all read as OK,
                // and a number outside 0 to 6 is left as it was.
                switch (Convert.ToInt32(temp[4])) {
                    case 0:
                        temp[4] = "File Not Found";
                    break;
                    case 1:
                        temp[4] = "OK";
                        break;
                    case 2:
                        temp[4] = "OK";
                        break;
                    case 3:
                        temp[4] = "Server Down";
                        break;
                    case 4:
                        temp[4] = "Illegal File";
                        break;
                    case 5:
                        temp[4] = "File Locked";
                        break;
                    case 6:
                        temp[4] = "OK";
                        break;
                }
                update(temp[4]);
                current++;
            }
        }

        private void update(string theMessage) {
            // Only a status other than "OK" turns the cell red; an OK cell keeps its colour.
            if (theMessage != "OK") dg.Rows[current].Cells[1].Style.BackColor = Color.Red;
            dg.Rows[current].Cells[1].Value = theMessage;
        }
    }
}
