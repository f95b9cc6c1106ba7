/*
 * Formats elapsed stopwatch time as a message with one star per whole second.
 */
using GARRETRA.Shared;
using GARRETRA.FM.Common;

namespace GARRETRA.FM.Common {
    /// <summary>
    /// A set of base utilities
    /// </summary>
    public class BaseUtils {

        /// <summary>
        /// The bar count truncates toward zero. For example, "Load" with 2500 ms gives "Load took
        /// 2.5s (**)", while 999 ms gives no bar. The seconds use current-culture formatting.
        /// </summary>
        public static string formatStopWatchTime(string msg, long elapsedMilliseconds) {
            double elapsedSeconds = (double)elapsedMilliseconds / 1000d;
            msg = msg + " took " + elapsedSeconds + "s";
            int barCount = (int)elapsedSeconds;
            if (barCount > 0) {
                msg = msg + " (";
                for (int x = 0; x < barCount; x++) {
                    msg = msg + "*";
                }
                msg = msg + ")";
            }

            return msg;
        }
    }
}
