/*
 * Formats a nullable date as invariant-culture day, full month name, year and 24-hour time, with
 * null giving an empty string, and parses text to an int, with 0 when parsing fails.
 */
using System;
using System.Globalization;

namespace APPBASE.Helper {
    public class clsConvertionAndFormating {
        public static string ConvertDateToStringDateLongFmt(DateTime? pdDate) {
            if (pdDate == null) {
                return "";
            }
            return pdDate.Value.ToString("dd MMMM yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        }
        public static int ConvertStringToInt(string psValue) {
            int lnValue = 0;
            int.TryParse(psValue, out lnValue);
            return lnValue;
        }
    }
}
