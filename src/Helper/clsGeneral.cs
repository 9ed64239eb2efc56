/*
 * Hands out fixed codes as static methods grouped by nested class, and reads the current ASP.NET
 * request and session for client and user details. The Y/N pair in FlagInfo is what
 * modAccessControl stores in IS_VALID and compares with a stored procedure's success output.
 */
using System;
using System.Web;

namespace APPBASE.Helper {
    /// <summary>
    /// Shared flags, record states, history types, module ids and client details.
    /// </summary>
    public class clsGeneral {
        public class FlagInfo {
            public static string getFlagValid() {
                return "Y";
            }
            public static string getFlagNotValid() {
                return "N";
            }
        }

        public class StatusInfo {
            public static string getDTA_STS_NEW() {
                return "NEW";
            }
            public static string getDTA_STS_UPD() {
                return "UPD";
            }
            public static string getDTA_STS_DEL() {
                return "DEL";
            }
        }

        public class HistInfo {
            public static string getHistTypeActNew() {
                return "NEW";
            }
            public static string getHistTypeActUpd() {
                return "UPD";
            }
            public static string getHistTypeActDel() {
                return "DEL";
            }
            public static string getHistTypeDesc1ActNew() {
                return "New record";
            }
            public static string getHistTypeDesc1ActUpd() {
                return "Record updated";
            }
            public static string getHistTypeDesc1ActDel() {
                return "Record deleted";
            }
        }

        public class TypeInfo {
            public static string getTypeCRUDNew() {
                return "NEW";
            }
        }

        public class AppModuleInfo {
            public static string setMdleHCIS() {
                return "HCIS";
            }
            public static string setURLMdleMAIN() {
                // The ~ resolves against the application's virtual root, so an application mounted
                // at /hcis gets /hcis/frmMain.aspx.
                return VirtualPathUtility.ToAbsolute("~/frmMain.aspx");
            }
        }

        public class ClientSystemInfo {
            public static string getClientComputerName() {
                // Each member here that reads HttpContext.Current throws outside a request, where
                // that property is null, for example on a background thread.
                return HttpContext.Current.Request.UserHostName;
            }
            public static string getClientIPAddress() {
                return HttpContext.Current.Request.UserHostAddress;
            }
            public static void setLoggedInUserID(string psUSR_ID) {
                // Stored under the session key AppUsrID, which getLoggedInUserID reads back.
                HttpContext.Current.Session["AppUsrID"] = psUSR_ID;
            }
            public static string getLoggedInUserID() {
                // Convert.ToString turns a missing session entry into an empty string, so a
                // session with no login gives "" rather than null.
                return Convert.ToString(HttpContext.Current.Session["AppUsrID"]);
            }
            public static DateTime getAppDateTime() {
                // Server local time, not the client's.
                return DateTime.Now;
            }
            public static void SetLogEvent(string psMessage) {
                // Written to standard error after a sortable local timestamp (format "s") and the
                // APPBASE prefix; ACUserAccessCRUD.doCRUDRun logs caught procedure errors here.
                Console.Error.WriteLine(DateTime.Now.ToString("s") + " APPBASE: " + psMessage);
            }
        }
    }
}
