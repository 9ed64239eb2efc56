/*
 * Session and navigation helpers for the web pages, plus an input check and database setting
 * lookups. The redirect methods test the "AppUsrID" session entry, where an empty value means no
 * user. The session guards send such a browser to a login page, while gotoMain sends a known user
 * on to the main page. resetSessions writes empty strings into the user entries, which the guards
 * treat as logged out. The getDB methods read three groups of server, name, user and password
 * settings.
 */
using System;
using System.Web;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using APPBASE.Model;
using APPBASE.Helper;

namespace APPBASE.Helper {
    public class clsSecurity {
        /// <summary>
        /// Redirects to the login page unconditionally; VirtualPathUtility.ToAbsolute turns the ~
        /// path into one rooted at the application.
        /// </summary>
        public static void gotoLogin() {
            string VirtualPath = "~/frmLogin.aspx";
            string RedirectPath = "";
            RedirectPath = VirtualPathUtility.ToAbsolute(VirtualPath);
            HttpContext.Current.Response.Redirect(RedirectPath);
        }
        /// <summary>
        /// Redirects only when "AppUsrID" is set, so a logged-in user goes on to the main page and
        /// an anonymous one stays on the current page.
        /// </summary>
        public static void gotoMain() {
            if (HttpContext.Current.Session["AppUsrID"].ToString() != "") {
                string VirtualPath = "~/frmMain.aspx";
                string RedirectPath = "";
                RedirectPath = VirtualPathUtility.ToAbsolute(VirtualPath);
                HttpContext.Current.Response.Redirect(RedirectPath);
            }
        }
        /// <summary>
        /// Returns a flag string from clsGeneral.FlagInfo rather than a bool. \w admits letters,
        /// digits and underscore, so "abc_1" is valid, while "a-b" or a 41-character word is not.
        /// </summary>
        public static string isValidString(string psStringValue) {
            // Alphabet and Number Only, 40 char max length
            Regex reValidString = new Regex(@"^[\w]{1,40}$");
            string lsIsValid = clsGeneral.FlagInfo.getFlagNotValid();

            // An empty string and a single space are also accepted, even though the pattern needs
            // at least one word character. Null is not handled here, and Regex.Match throws
            // ArgumentNullException on it.
            if ((Boolean)reValidString.Match(psStringValue).Success
            || psStringValue == ""
            || psStringValue == " "
            ) {
                lsIsValid = clsGeneral.FlagInfo.getFlagValid();
            }

            return lsIsValid;
        }

        /// <summary>
        /// Sets every key that the redirect checks read, so calling this first lets their ToString
        /// calls run on a fresh session. AppIsLoggedIn gets the not-valid flag rather than an empty
        /// string.
        /// </summary>
        public static void resetSessions() {
            HttpContext.Current.Session["AppUsrID"] = "";
            HttpContext.Current.Session["AppUsrRUID"] = "";
            HttpContext.Current.Session["AppUsrRES_RUID"] = "";
            HttpContext.Current.Session["AppMdleRUID"] = "";
            HttpContext.Current.Session["AppProgID"] = "";
            HttpContext.Current.Session["AppIsLoggedIn"] = clsGeneral.FlagInfo.getFlagNotValid();
        }
        public static void isValidSession() {
            // Only an empty string counts as logged out. The entry must exist, because ToString on
            // a missing session entry throws.
            if (HttpContext.Current.Session["AppUsrID"].ToString() == "") {
                string VirtualPath = "~/frmLogin.aspx";
                string RedirectPath = "";
                RedirectPath = VirtualPathUtility.ToAbsolute(VirtualPath);
                HttpContext.Current.Response.Redirect(RedirectPath);
            }
        }
        /// <summary>
        /// Same check as isValidSession, but users without an ID land on the HRIS login page.
        /// </summary>
        public static void isValidSessionHRIS() {
            if (HttpContext.Current.Session["AppUsrID"].ToString() == "") {
                string VirtualPath = "~/DefaultLoginHRIS.aspx";
                string RedirectPath = "";
                RedirectPath = VirtualPathUtility.ToAbsolute(VirtualPath);
                HttpContext.Current.Response.Redirect(RedirectPath);
            }
        }


        /// <summary>
        /// Same check as isValidSession, but sends the user to the NORLERA login page.
        /// </summary>
        public static void isValidSessionNORLERA() {
            if (HttpContext.Current.Session["AppUsrID"].ToString() == "") {
                string VirtualPath = "~/DefaultLoginNORLERA.aspx";
                string RedirectPath = "";
                RedirectPath = VirtualPathUtility.ToAbsolute(VirtualPath);
                HttpContext.Current.Response.Redirect(RedirectPath);
            }
        }

        /// <summary>
        /// Each getter reads its stored setting as text and returns the result of
        /// clsObf.randomDecrypt; the DB01 to DB03 groups follow the same pattern.
        /// </summary>
        public static string getDB01SERVER() {
            return clsObf.randomDecrypt(Properties.Settings.Default.DB01SERVER.ToString());
        }
        public static string getDB01NAME() {
            return clsObf.randomDecrypt(Properties.Settings.Default.DB01NAME.ToString());
        }
        public static string getDB01USERID() {
            return clsObf.randomDecrypt(Properties.Settings.Default.DB01USERID.ToString());
        }
        public static string getDB01PASSWORD() {
            return clsObf.randomDecrypt(Properties.Settings.Default.DB01PASSWORD.ToString());
        }
        public static string getDB02SERVER() {
            return clsObf.randomDecrypt(Properties.Settings.Default.DB02SERVER.ToString());
        }
        public static string getDB02NAME() {
            return clsObf.randomDecrypt(Properties.Settings.Default.DB02NAME.ToString());
        }
        public static string getDB02USERID() {
            return clsObf.randomDecrypt(Properties.Settings.Default.DB02USERID.ToString());
        }
        public static string getDB02PASSWORD() {
            return clsObf.randomDecrypt(Properties.Settings.Default.DB02PASSWORD.ToString());
        }
        public static string getDB03SERVER() {
            return clsObf.randomDecrypt(Properties.Settings.Default.DB03SERVER.ToString());
        }
        public static string getDB03NAME() {
            return clsObf.randomDecrypt(Properties.Settings.Default.DB03NAME.ToString());
        }
        public static string getDB03USERID() {
            return clsObf.randomDecrypt(Properties.Settings.Default.DB03USERID.ToString());
        }
        public static string getDB03PASSWORD() {
            return clsObf.randomDecrypt(Properties.Settings.Default.DB03PASSWORD.ToString());
        }

    }
}
