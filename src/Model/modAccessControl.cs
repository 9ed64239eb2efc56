/*
 * Reads and writes rows of the AC01USR user table in database 1, using a clsDBMSSQL connection
 * built from modDBUSE settings. LoginInfo runs a parameterized select and copies every matching
 * row, column by column, into its TBLData array. ACUserAccessCRUD sends each of its TBLData rows
 * to a stored procedure as input parameters and reads three output parameters back into that row.
 * Both classes close the connection in a finally block after their first command and report the
 * outcome through the Y/N flags of clsGeneral.FlagInfo rather than exceptions, so each instance
 * serves a single operation.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using APPBASE.Helper;

namespace APPBASE.Model
{
    /// <summary>
    /// Data access for the application's users: LoginInfo loads a user by id, ACUserAccessCRUD
    /// writes a user record through a stored procedure. Each class opens its own connection when
    /// it is constructed.
    /// </summary>
    public class modAccessControl
    {
        /* User Start */
        public class LoginInfo
        {
            /// <summary>
            /// Settings for database 1, built in initObjects and copied onto MyConnection before it
            /// is opened.
            /// </summary>
            private modDBUSE MyDBUse;
            private clsDBMSSQL MyConnection;
            private SqlCommand MySqlCommand;
            private SqlDataReader MySqlDatareader;
            /// <summary>
            /// Starts empty, is emptied when a query has run, and grows by one element per row
            /// read.
            /// </summary>
            public RECData[] TBLData;

            /// <summary>
            /// One AC01USR row; a NULL column leaves its property at null.
            /// </summary>
            public struct RECData
            {
                public string ADTRL_WKS { get; set; }
                public string ADTRL_IP { get; set; }
                public string ADTRL_USR { get; set; }
                public string ADTRL_PRG { get; set; }
                public DateTime? ADTRL_DT { get; set; }
                public int? RSEQNO { get; set; }
                public string RUID { get; set; }
                public string DTA_STS { get; set; }
                public string BP_STS { get; set; }
                public string USR_ID { get; set; }
                public string USR_PSWD { get; set; }
                public string USR_NM1 { get; set; }
                public string USR_NM2 { get; set; }
                public string USR_NM3 { get; set; }
                public string USR_NM4 { get; set; }
                public string USR_NM5 { get; set; }
                public string RES_RUID { get; set; }
            }

            /// <summary>
            /// The fields are passed by ref so that this static helper can assign them. The command
            /// starts with no connection or text, and popDSByUSR_ID sets both.
            /// </summary>
            private static void initObjects(ref modDBUSE poMyDBUse, ref clsDBMSSQL poMyConnection, ref SqlCommand poMySqlCommand, ref RECData[] poTBLData)
            {
                poMyDBUse = new modDBUSE(1);
                poMyConnection = new clsDBMSSQL();
                poMySqlCommand = new SqlCommand();
                poTBLData = new RECData[] { };
            }

            /// <summary>
            /// The exception from a failed open is caught and not rethrown, so construction still
            /// completes. The next command on the unopened connection then throws inside that
            /// command's own try.
            /// </summary>
            private static void doPrepareDatabaseConnection(ref modDBUSE poMyDBUse, ref clsDBMSSQL poMyConnection)
            {
                string vsError = "";

                try
                {
                    poMyConnection.DBServer = poMyDBUse.DBServer;
                    poMyConnection.DBName = poMyDBUse.DBName;
                    poMyConnection.DBUser = poMyDBUse.DBUser;
                    poMyConnection.DBPassword = poMyDBUse.DBPassword;
                    poMyConnection.initConn();
                    poMyConnection.DBConn.Open();
                }
                catch (Exception ex)
                {
                    vsError = ex.Message;
                }
                finally
                {
                }
            }

            private static void doClearTableData(ref RECData[] poTBLData)
            {
                // Array.Resize swaps in a new array, so a reference to TBLData taken before a
                // reload still points at the old rows.
                Array.Resize(ref poTBLData, 0);
            }

            private static void doAddTableData(ref RECData[] poTBLData)
            {
                // Appends one default element that the caller fills at index Length-1: for two
                // rows read, the length goes 0, 1, 2.
                Array.Resize(ref poTBLData, poTBLData.Length + 1);
            }

            /// <summary>
            /// The user is loaded during construction; TBLData is empty when no user has that id.
            /// </summary>
            public LoginInfo(string psUSR_ID)
            {
                // Order matters: doPrepareDatabaseConnection reads MyDBUse and MyConnection, which
                // are null until initObjects assigns them.
                initObjects(ref MyDBUse, ref MyConnection, ref MySqlCommand, ref TBLData);
                doPrepareDatabaseConnection(ref MyDBUse, ref MyConnection);
                // The Y/N result is dropped here. An unknown id and a query that failed before its
                // first row both leave TBLData empty, so the caller can't tell them apart.
                popDSByUSR_ID(psUSR_ID);
            }

            public string popDSByUSR_ID(string psUSR_ID)
            {
                string vsError = "";
                // Starts as "N" and becomes "Y" only after the reader has been read to the end and
                // closed.
                string vbLoad = clsGeneral.FlagInfo.getFlagNotValid();
                string strSQL = "";

                try
                {
                    strSQL = strSQL + "select  ";
                    strSQL = strSQL + "ADTRL_WKS, ADTRL_IP, ADTRL_USR, ADTRL_PRG, ADTRL_DT, RSEQNO, RUID,  ";
                    strSQL = strSQL + "DTA_STS, BP_STS, USR_ID, USR_PSWD,  ";
                    strSQL = strSQL + "USR_NM1, USR_NM2, USR_NM3, USR_NM4, USR_NM5, RES_RUID  ";
                    strSQL = strSQL + "FROM AC01USR ";
                    strSQL = strSQL + "where ";
                    // UPPER on both sides makes the match case-insensitive whatever the column
                    // collation, so "admin" finds "ADMIN". If two ids differ only in case, both
                    // rows come back.
                    strSQL = strSQL + "UPPER(USR_ID) = UPPER(@Param1)";

                    MySqlCommand.Connection = MyConnection.DBConn;
                    MySqlCommand.CommandText = strSQL;
                    // The id is bound as a VarChar parameter, not spliced into the text. A null id
                    // leaves Value null, which SqlClient reports as a parameter that was not
                    // supplied, and the catch returns "N".
                    MySqlCommand.Parameters.Add("@Param1", System.Data.SqlDbType.VarChar).Value = (object)psUSR_ID;

                    MySqlDatareader = MySqlCommand.ExecuteReader();
                    // Cleared only after ExecuteReader succeeds, so a query that fails to run
                    // leaves TBLData as it was.
                    doClearTableData(ref TBLData);
                    // i is the index of the element just added: -1 before any row, so the first
                    // Read makes it 0.
                    int i = -1;
                    while (MySqlDatareader.Read())
                    {
                        i++;
                        doAddTableData(ref TBLData);
                        // A column is copied only when it is not DBNull. Any other value must
                        // match its cast exactly; for example, a non-text column read with
                        // (string) throws.
                        if (MySqlDatareader["ADTRL_WKS"] != DBNull.Value) TBLData[i].ADTRL_WKS = (string)MySqlDatareader["ADTRL_WKS"];
                        if (MySqlDatareader["ADTRL_IP"] != DBNull.Value) TBLData[i].ADTRL_IP = (string)MySqlDatareader["ADTRL_IP"];
                        if (MySqlDatareader["ADTRL_USR"] != DBNull.Value) TBLData[i].ADTRL_USR = (string)MySqlDatareader["ADTRL_USR"];
                        if (MySqlDatareader["ADTRL_PRG"] != DBNull.Value) TBLData[i].ADTRL_PRG = (string)MySqlDatareader["ADTRL_PRG"];
                        // The nullable casts unbox only a DateTime or an int. A bigint RSEQNO
                        // would throw here, and the catch would return "N" with the rows read so
                        // far still in TBLData.
                        if (MySqlDatareader["ADTRL_DT"] != DBNull.Value) TBLData[i].ADTRL_DT = (System.DateTime?)MySqlDatareader["ADTRL_DT"];
                        if (MySqlDatareader["RSEQNO"] != DBNull.Value) TBLData[i].RSEQNO = (System.Int32?)MySqlDatareader["RSEQNO"];
                        if (MySqlDatareader["RUID"] != DBNull.Value) TBLData[i].RUID = (string)MySqlDatareader["RUID"];
                        if (MySqlDatareader["DTA_STS"] != DBNull.Value) TBLData[i].DTA_STS = (string)MySqlDatareader["DTA_STS"];
                        if (MySqlDatareader["BP_STS"] != DBNull.Value) TBLData[i].BP_STS = (string)MySqlDatareader["BP_STS"];
                        if (MySqlDatareader["USR_ID"] != DBNull.Value) TBLData[i].USR_ID = (string)MySqlDatareader["USR_ID"];
                        if (MySqlDatareader["USR_PSWD"] != DBNull.Value) TBLData[i].USR_PSWD = (string)MySqlDatareader["USR_PSWD"];
                        if (MySqlDatareader["USR_NM1"] != DBNull.Value) TBLData[i].USR_NM1 = (string)MySqlDatareader["USR_NM1"];
                        if (MySqlDatareader["USR_NM2"] != DBNull.Value) TBLData[i].USR_NM2 = (string)MySqlDatareader["USR_NM2"];
                        if (MySqlDatareader["USR_NM3"] != DBNull.Value) TBLData[i].USR_NM3 = (string)MySqlDatareader["USR_NM3"];
                        if (MySqlDatareader["USR_NM4"] != DBNull.Value) TBLData[i].USR_NM4 = (string)MySqlDatareader["USR_NM4"];
                        if (MySqlDatareader["USR_NM5"] != DBNull.Value) TBLData[i].USR_NM5 = (string)MySqlDatareader["USR_NM5"];
                        if (MySqlDatareader["RES_RUID"] != DBNull.Value) TBLData[i].RES_RUID = (string)MySqlDatareader["RES_RUID"];
                    }
                    // The reader is closed before the flag is set, so "Y" means every row was read
                    // and the reader released.
                    MySqlDatareader.Close();
                    vbLoad = clsGeneral.FlagInfo.getFlagValid();
                }
                catch (Exception ex)
                {
                    // The message stays in this local variable; the caller only sees "N".
                    vsError = ex.Message;
                }
                finally
                {
                    // Runs on success and failure alike, and nothing reopens the connection
                    // afterwards. A second popDSByUSR_ID on the same object therefore fails in
                    // ExecuteReader and returns "N".
                    MyConnection.DBConn.Close();
                }
                // "Y" when the query ran, even with zero rows; "N" on any exception.
                return vbLoad;
            }
        }

        /// <summary>
        /// Writes user rows through a stored procedure. It holds no data reader because the
        /// procedure reports its outcome through output parameters.
        /// </summary>
        public class ACUserAccessCRUD
        {
            private modDBUSE MyDBUse;
            private clsDBMSSQL MyConnection;
            private SqlCommand MySqlCommand;
            public RECData[] TBLData;

            /// <summary>
            /// Same columns as LoginInfo.RECData plus three result fields. The two struct types are
            /// distinct, so a loaded row must be copied field by field.
            /// </summary>
            public struct RECData
            {
                public string ADTRL_WKS { get; set; }
                public string ADTRL_IP { get; set; }
                public string ADTRL_USR { get; set; }
                public string ADTRL_PRG { get; set; }
                public DateTime? ADTRL_DT { get; set; }
                public int? RSEQNO { get; set; }
                public string RUID { get; set; }
                public string DTA_STS { get; set; }
                public string BP_STS { get; set; }
                public string USR_ID { get; set; }
                public string USR_PSWD { get; set; }
                public string USR_NM1 { get; set; }
                public string USR_NM2 { get; set; }
                public string USR_NM3 { get; set; }
                public string USR_NM4 { get; set; }
                public string USR_NM5 { get; set; }
                public string RES_RUID { get; set; }
                /// <summary>
                /// "Y" or "N" after doCRUDRun; "N" only when the procedure said so or an exception
                /// was caught.
                /// </summary>
                public string IS_VALID { get; set; }
                /// <summary>
                /// The procedure's result id on failure; "" when the row succeeded.
                /// </summary>
                public string RSLT_NO { get; set; }
                /// <summary>
                /// The success text passed to doCRUDRun, or the procedure's or exception's message
                /// on failure.
                /// </summary>
                public string RSLT_MSG { get; set; }
            }

            private static void initObjects(ref modDBUSE poMyDBUse, ref clsDBMSSQL poMyConnection, ref SqlCommand poMySqlCommand, ref RECData[] poTBLData)
            {
                poMyDBUse = new modDBUSE(1);
                poMyConnection = new clsDBMSSQL();
                poMySqlCommand = new SqlCommand();
                poTBLData = new RECData[] { };
            }

            private static void doPrepareDatabaseConnection(ref modDBUSE poMyDBUse, ref clsDBMSSQL poMyConnection)
            {
                string vsError = "";

                try
                {
                    poMyConnection.DBServer = poMyDBUse.DBServer;
                    poMyConnection.DBName = poMyDBUse.DBName;
                    poMyConnection.DBUser = poMyDBUse.DBUser;
                    poMyConnection.DBPassword = poMyDBUse.DBPassword;
                    poMyConnection.initConn();
                    poMyConnection.DBConn.Open();
                }
                catch (Exception ex)
                {
                    vsError = ex.Message;
                }
                finally
                {
                }
            }

            private static void doClearTableData(ref RECData[] poTBLData)
            {
                Array.Resize(ref poTBLData, 0);
            }

            private static void doAddTableData(ref RECData[] poTBLData)
            {
                Array.Resize(ref poTBLData, poTBLData.Length + 1);
            }

            /// <summary>
            /// Leaves one default row in TBLData for the caller to fill before doCRUDUpd.
            /// </summary>
            public ACUserAccessCRUD()
            {
                initObjects(ref MyDBUse, ref MyConnection, ref MySqlCommand, ref TBLData);
                doPrepareDatabaseConnection(ref MyDBUse, ref MyConnection);
                // initObjects already made an empty array, so this clear changes nothing and the
                // add leaves exactly one element.
                doClearTableData(ref TBLData);
                doAddTableData(ref TBLData);
            }

            /// <summary>
            /// Sends every row in TBLData to the given stored procedure and writes each outcome
            /// back into IS_VALID, RSLT_NO and RSLT_MSG on that row.
            /// </summary>
            public void doCRUDRun(string psSPName, string psCRUDMsgSuccess)
            {
                try
                {
                    // With CommandType StoredProcedure, CommandText holds only the procedure name,
                    // and SqlClient calls it with the parameters by name.
                    MySqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    MySqlCommand.CommandText = psSPName;

                    // An empty TBLData runs no command, and there is no row to report on.
                    for (int i = 0; i < TBLData.Length; i++)
                    {
                        // Each row starts as a success with no result number and keeps that state
                        // unless the procedure answers "N".
                        TBLData[i].IS_VALID = clsGeneral.FlagInfo.getFlagValid();
                        TBLData[i].RSLT_NO = "";
                        TBLData[i].RSLT_MSG = psCRUDMsgSuccess;

                        // The command is reused across rows. Without this clear, the second row
                        // would add a second set of parameters with the same names to the same
                        // command.
                        MySqlCommand.Parameters.Clear();
                        // All seventeen RECData columns are sent. The PS_, PD_ and PN_ prefixes go
                        // with the VarChar, DateTime and Int types used.
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_ADTRL_WKS", TBLData[i].ADTRL_WKS);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_ADTRL_IP", TBLData[i].ADTRL_IP);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_ADTRL_USR", TBLData[i].ADTRL_USR);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_ADTRL_PRG", TBLData[i].ADTRL_PRG);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.DateTime, "@PD_ADTRL_DT", TBLData[i].ADTRL_DT);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.Int, "@PN_RSEQNO", TBLData[i].RSEQNO);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_RUID", TBLData[i].RUID);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_DTA_STS", TBLData[i].DTA_STS);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_BP_STS", TBLData[i].BP_STS);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_USR_ID", TBLData[i].USR_ID);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_USR_PSWD", TBLData[i].USR_PSWD);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_USR_NM1", TBLData[i].USR_NM1);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_USR_NM2", TBLData[i].USR_NM2);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_USR_NM3", TBLData[i].USR_NM3);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_USR_NM4", TBLData[i].USR_NM4);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_USR_NM5", TBLData[i].USR_NM5);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_RES_RUID", TBLData[i].RES_RUID);

                        // SqlClient needs a size for a variable-length output parameter and throws
                        // at execution without one; 4000 caps what the procedure can return.
                        MySqlCommand.Parameters.Add("@psIS_SUCCESS", SqlDbType.VarChar, 4000).Direction = ParameterDirection.Output;
                        MySqlCommand.Parameters.Add("@psRESULT_ID", SqlDbType.VarChar, 4000).Direction = ParameterDirection.Output;
                        MySqlCommand.Parameters.Add("@psRESULT_MSG", SqlDbType.VarChar, 4000).Direction = ParameterDirection.Output;

                        MySqlCommand.Connection = MyConnection.DBConn;
                        // If the constructor failed to open the connection, this throws on the
                        // first row and the catch reports it.
                        MySqlCommand.ExecuteNonQuery();
                        // object.Equals compares the string values, and only an exact "N" marks a
                        // failure. "Y", null, DBNull, lowercase "n" or any other text leaves the
                        // row as a success.
                        if (object.Equals(MySqlCommand.Parameters["@psIS_SUCCESS"].Value, clsGeneral.FlagInfo.getFlagNotValid()))
                        {
                            TBLData[i].IS_VALID = clsGeneral.FlagInfo.getFlagNotValid();
                            // A DBNull result id or message leaves the defaults in place, so a row
                            // can carry "N" together with the success text.
                            if (MySqlCommand.Parameters["@psRESULT_ID"].Value != DBNull.Value) TBLData[i].RSLT_NO = (string)MySqlCommand.Parameters["@psRESULT_ID"].Value;
                            if (MySqlCommand.Parameters["@psRESULT_MSG"].Value != DBNull.Value) TBLData[i].RSLT_MSG = (string)MySqlCommand.Parameters["@psRESULT_MSG"].Value;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error always goes on row 0, whichever row failed, and the loop stops
                    // there. Rows before it keep their results, and rows after it are not sent.
                    TBLData[0].IS_VALID = clsGeneral.FlagInfo.getFlagNotValid();
                    TBLData[0].RSLT_MSG = ex.Message;
                    // Also written to standard error with a timestamp.
                    clsGeneral.ClientSystemInfo.SetLogEvent(ex.Message);
                }
                finally
                {
                    // Closed after the whole run, so an instance serves one doCRUDRun; a second
                    // call fails and lands in the catch.
                    MyConnection.DBConn.Close();
                }
            }

            public void doCRUDUpd()
            {
                // The caller fills the rows before this call and reads IS_VALID, RSLT_NO and
                // RSLT_MSG from them afterwards.
                doCRUDRun("PKG01_AC01USR_P_UPD", clsMessages.msgCRUD.msgCRUD_Upd_Success());
            }
        }
        /* User End */
    }
}
