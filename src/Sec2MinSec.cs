using System;

namespace RsFree2 {
    class Sec2MinSec {
        /// <summary>
        /// Turns a count of seconds into m:ss, e.g. 123 gives "2:03" and 45 gives "0:45".
        /// </summary>
        public string convertSec2Min(int seconds) {
            return (seconds / 60) + ":" + (seconds % 60).ToString("00");
        }
    }
}
