/*
 * Holds SQL Server connection settings both as four separate fields and as one connection string,
 * keeps the two forms in step, and builds an unopened SqlConnection from the string. Callers pick
 * an initConn overload, then open and close DBConn themselves. Every initConn call replaces DBConn
 * with a new object. The static cmdAddParam helper adds typed parameters to a command and maps
 * null to a database NULL.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Data;

namespace APPBASE.Helper {
    class clsDBMSSQL {
        public string DBStrConn;
        public string DBServer;
        public string DBName;
        public string DBUser;
        public string DBPassword;
        public SqlConnection DBConn;

        public clsDBMSSQL() {
            DBServer = "";
            DBName = "";
            DBUser = "";
            DBPassword = "";
            DBStrConn = "";
        }
        public void initConn() {
            setStrConn(DBServer, DBName, DBUser, DBPassword);
            setStrToConn();
        }
        /// <summary>
        /// Unlike the parameterless overload, this one also rewrites the four fields by parsing the
        /// string it just built, so the fields and the string agree afterwards.
        /// </summary>
        public void initConn(string psDBServer
            , string psDBName
            , string psDBUser
            , string psDBPassword
            ) {

            setStrConn(psDBServer, psDBName, psDBUser, psDBPassword);
            splitStrConn(DBStrConn);
            setStrToConn();
        }
        /// <summary>
        /// Only DBStrConn and DBConn change here. The four part fields keep their earlier values
        /// unless splitStrConn is called.
        /// </summary>
        public void initConn(string psDBStrConn) {
            DBStrConn = psDBStrConn;
            setStrToConn();
        }
        public void splitStrConn(string psDBStrConn) {
            string[] laStrConn = null;
            laStrConn = psDBStrConn.Split(';');
            DBServer = getStrConnItem(laStrConn, "Data Source"); ;
            DBName = getStrConnItem(laStrConn, "Initial Catalog"); ;
            DBUser = getStrConnItem(laStrConn, "User Id"); ;
            DBPassword = getStrConnItem(laStrConn, "Password"); ;
        }

        public static void cmdAddParam(
          SqlCommand poCmd
          , System.Data.SqlDbType poDbType
          , string psSPParam
          , Object poSPParamValue
          ) {

            // The parameter starts as DBNull and is overwritten only for a non-null value, so
            // passing null sends NULL to the database.
            poCmd.Parameters.Add(psSPParam, poDbType).Value = System.DBNull.Value;

            if (poSPParamValue != null) {
                poCmd.Parameters[psSPParam].Value = poSPParamValue;
            }


        }


        //--------------------------------------
        //PRIVATE FUNCTION
        //--------------------------------------
        private void setStrConn(string psDBServer
            , string psDBName
            , string psDBUser
            , string psDBPassword
            ) {
            DBStrConn = "Data Source=" + psDBServer
            + ";Initial Catalog=" + psDBName
            + ";User Id=" + psDBUser
            + ";Password=" + psDBPassword
            + ";"
            ;
        }
        /// <summary>
        /// Scans every ;-separated piece and strips "key=" from any piece that contains the key.
        /// The last match wins, and a missing key yields an empty string; for example, "Initial
        /// Catalog=B" gives "B".
        /// </summary>
        private string getStrConnItem(string[] psStrConn, string psStrReplace) {
            string lsStrReplaced = "";
            int lnCtr = 0;
            for (lnCtr = 0; lnCtr < psStrConn.Length; lnCtr++) {
                if (psStrConn[lnCtr].IndexOf(psStrReplace) > -1) {
                    lsStrReplaced = psStrConn[lnCtr].Replace((psStrReplace + "="), "");
                }
            }
            return lsStrReplaced;
        }
        private void setStrToConn() {
            DBConn = new SqlConnection(DBStrConn);
        }
    }
}
