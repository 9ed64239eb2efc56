/*
 * Reads and writes resource records through three nested classes. Each class builds a settings
 * object, a connection and one reusable SqlCommand. HCISResCRUD then prepares a single blank row,
 * while HCISResDS and HCISResSearchDS fill their rows from the view VWHCIS01RESOURCE_INFO inside
 * the constructor. Data moves through each class's public TBLData array of RECData structs. For
 * writes, the rows are the input to the stored procedure calls, and their IS_VALID, RSLT_NO and
 * RSLT_MSG fields carry the outcome back. Query and CRUD methods catch database errors themselves
 * and report them through flags, row messages or the event log instead of throwing.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using APPBASE.Helper;

namespace APPBASE.Model
{
    /// <summary>
    /// Data access for the resource register, split into nested classes: HCISResCRUD writes records
    /// through stored procedures, HCISResDS loads records by RUID, and HCISResSearchDS loads
    /// records by keyword. Each class opens its own connection when it is constructed and closes it
    /// in Dispose.
    /// </summary>
    public class modHCISRes
    {
        /* Resource Unit Start */
        public class HCISResCRUD : IDisposable
        {
            /// <summary>
            /// Source of the server, database, user and password that doPrepareDatabaseConnection
            /// copies onto MyConnection.
            /// </summary>
            private modDBUSE MyDBUse;
            /// <summary>
            /// Wraps the SqlConnection exposed as DBConn. Every command in this class runs on that
            /// single connection.
            /// </summary>
            private clsDBMSSQL MyConnection;
            /// <summary>
            /// One command object is reused by doCRUDRun and IsCRUDExistByID. Each of them resets
            /// the command's text, type and parameters before executing.
            /// </summary>
            private SqlCommand MySqlCommand;
            /// <summary>
            /// Held as a field so IsCRUDExistByID can close it after its try block. While a reader
            /// is open, the connection cannot run another command.
            /// </summary>
            private SqlDataReader MySqlDatareader;
            private string vsSQL;
            /// <summary>
            /// The rows to write. The constructor leaves exactly one default row here. doCRUDRun
            /// sends every row in order and writes each row's outcome back into it.
            /// </summary>
            public RECData[] TBLData;

            /// <summary>
            /// A value type, so TBLData[i].Field = x changes the array element in place. Copying a
            /// row into a local variable and setting fields there does not touch the array.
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
                public string ACT_TYPE { get; set; }
                public string IMG_SRC { get; set; }
                public string RES_TYPE { get; set; }
                public string RES_SUBTYPE { get; set; }
                public string RES_ID { get; set; }
                public string RES_NM { get; set; }
                public string RES_NMX1 { get; set; }
                public string RES_NMX2 { get; set; }
                public string RES_NMX3 { get; set; }
                public string PHN1 { get; set; }
                public string PHN2 { get; set; }
                public string PHN3 { get; set; }
                public string FAX { get; set; }
                public string MAIL { get; set; }
                public string WEBSITE { get; set; }
                public string CNTRY_RUID { get; set; }
                public string CNTRY_NM { get; set; }
                public string CITY_RUID { get; set; }
                public string CITY_NM { get; set; }
                public string ZIP { get; set; }
                public string ADDR1 { get; set; }
                public string ADDR2 { get; set; }
                public string ADDR3 { get; set; }
                public string ADDR4 { get; set; }
                public string ADDR5 { get; set; }
                public string CP1_NM { get; set; }
                public string CP1_PHN1 { get; set; }
                public string CP1_PHN2 { get; set; }
                public string CP1_MAIL { get; set; }
                public string CP1_WEBSITE { get; set; }
                public string CP2_NM { get; set; }
                public string CP2_PHN1 { get; set; }
                public string CP2_PHN2 { get; set; }
                public string CP2_MAIL { get; set; }
                public string CP2_WEBSITE { get; set; }
                public string NOTES { get; set; }
                /// <summary>
                /// IS_VALID, RSLT_NO and RSLT_MSG are not sent to the procedure. doCRUDRun fills
                /// them per row with the success or failure result.
                /// </summary>
                public string IS_VALID { get; set; }
                public string RSLT_NO { get; set; }
                public string RSLT_MSG { get; set; }
                public string RSLT_URL { get; set; }
            }

            /// <summary>
            /// Replaces all four references through ref, so it must run before anything else
            /// touches these fields. It leaves TBLData as an empty array rather than null.
            /// </summary>
            private static void initObjects(ref modDBUSE poMyDBUse, ref clsDBMSSQL poMyConnection, ref SqlCommand poMySqlCommand, ref RECData[] poTBLData)
            {
                poMyDBUse = new modDBUSE(1);
                poMyConnection = new clsDBMSSQL();
                poMySqlCommand = new SqlCommand();
                poTBLData = new RECData[] { };
            }

            /// <summary>
            /// Copies the settings from modDBUSE onto the connection and opens it. Any failure is
            /// caught and written to the log, so the constructor finishes with a closed
            /// or unusable connection and no error is raised to the caller.
            /// </summary>
            private static void doPrepareDatabaseConnection(ref modDBUSE poMyDBUse, ref clsDBMSSQL poMyConnection)
            {
                // The message is only kept locally; the log call below is the only record of the
                // failure.
                string vsError = "";

                try
                {
                    poMyConnection.DBServer = poMyDBUse.DBServer;
                    poMyConnection.DBName = poMyDBUse.DBName;
                    poMyConnection.DBUser = poMyDBUse.DBUser;
                    poMyConnection.DBPassword = poMyDBUse.DBPassword;
                    // The four settings are assigned before initConn, and DBConn is opened only
                    // after initConn has run.
                    poMyConnection.initConn();
                    // Open is where the server is actually contacted. A failure here goes to the
                    // catch like any earlier step, and DBConn is left closed.
                    poMyConnection.DBConn.Open();
                }
                catch (Exception ex)
                {
                    vsError = ex.Message;
                    // Logging is the only side effect of a failure; nothing is returned or thrown.
                    clsGeneral.ClientSystemInfo.SetLogEvent(ex.Message);
                }
                finally
                {
                }
            }

            /// <summary>
            /// Shrinking to length 0 keeps a non-null empty array, so later Length checks and
            /// resizes work.
            /// </summary>
            private static void doClearTableData(ref RECData[] poTBLData)
            {
                Array.Resize(ref poTBLData, 0);
            }

            /// <summary>
            /// Grows by one slot and copies the existing rows into a new array. The new slot holds
            /// a default RECData with all strings null and both nullable fields empty. For example,
            /// a length-1 array becomes length 2 and the new row is TBLData[1].
            /// </summary>
            private static void doAddTableData(ref RECData[] poTBLData)
            {
                Array.Resize(ref poTBLData, poTBLData.Length + 1);
            }

            private static void doDelTableData(ref RECData[] poTBLData)
            {

            }

            /// <summary>
            /// The connection is opened here and stays open until Dispose.
            /// </summary>
            public HCISResCRUD()
            {
                // Order matters. initObjects creates the objects, the connection is opened, and
                // TBLData is emptied and then grown from 0 to 1. The new instance therefore always
                // has one blank row at TBLData[0] ready to fill.
                initObjects(ref MyDBUse, ref MyConnection, ref MySqlCommand, ref TBLData);
                doPrepareDatabaseConnection(ref MyDBUse, ref MyConnection);
                doClearTableData(ref TBLData);
                doAddTableData(ref TBLData);
            }

            /// <summary>
            /// Closes the connection that the constructor opened.
            /// </summary>
            public void Dispose()
            {
                // DBConn is checked for null because the constructor swallows connection errors.
                // On a SqlConnection, Close on an already closed connection does not throw.
                if (MyConnection.DBConn != null)
                {
                    MyConnection.DBConn.Close();
                }
            }

            /// <summary>
            /// Runs stored procedure psSPName once per row of TBLData, sending the row's fields as
            /// inputs and reading three output parameters. Results are written back into the same
            /// row, so after the call each row shows its own outcome. An empty TBLData runs
            /// nothing.
            /// </summary>
            public void doCRUDRun(string psSPName, string psCRUDMsgSuccess, string psActionType)
            {
                // Declared outside the try so the catch block can still address the row that was
                // being processed when the exception occurred.
                int i = 0;
                try
                {
                    // Type and text are set once for the whole loop; only the parameter collection
                    // changes from row to row.
                    MySqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    MySqlCommand.CommandText = psSPName;

                    for (i = 0; i < TBLData.Length; i++)
                    {
                        // Every row is first marked as successful with the caller's success
                        // message. The procedure's outputs replace these values only on failure,
                        // as handled below.
                        TBLData[i].IS_VALID = clsGeneral.FlagInfo.getFlagValid();
                        TBLData[i].RSLT_NO = "";
                        TBLData[i].RSLT_MSG = psCRUDMsgSuccess;

                        // Without clearing, the second row would add a second set of parameters
                        // with the same names to the command.
                        MySqlCommand.Parameters.Clear();
                        // For a stored procedure call, SqlClient binds parameters by name, so each
                        // name here must match a parameter of the procedure.
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_ADTRL_WKS", TBLData[i].ADTRL_WKS);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_ADTRL_IP", TBLData[i].ADTRL_IP);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_ADTRL_USR", TBLData[i].ADTRL_USR);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_ADTRL_PRG", TBLData[i].ADTRL_PRG);
                        // ADTRL_DT and RSEQNO are the only nullable value-type fields sent; all
                        // the others are strings sent as VarChar.
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.DateTime, "@PD_ADTRL_DT", TBLData[i].ADTRL_DT);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.Int, "@PN_RSEQNO", TBLData[i].RSEQNO);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_RUID", TBLData[i].RUID);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_DTA_STS", TBLData[i].DTA_STS);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_ACT_TYPE", TBLData[i].ACT_TYPE);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_IMG_SRC", TBLData[i].IMG_SRC);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_RES_TYPE", TBLData[i].RES_TYPE);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_RES_SUBTYPE", TBLData[i].RES_SUBTYPE);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_RES_ID", TBLData[i].RES_ID);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_RES_NM", TBLData[i].RES_NM);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_RES_NMX1", TBLData[i].RES_NMX1);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_RES_NMX2", TBLData[i].RES_NMX2);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_RES_NMX3", TBLData[i].RES_NMX3);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_PHN1", TBLData[i].PHN1);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_PHN2", TBLData[i].PHN2);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_PHN3", TBLData[i].PHN3);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_FAX", TBLData[i].FAX);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_MAIL", TBLData[i].MAIL);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_WEBSITE", TBLData[i].WEBSITE);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_CNTRY_RUID", TBLData[i].CNTRY_RUID);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_CNTRY_NM", TBLData[i].CNTRY_NM);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_CITY_RUID", TBLData[i].CITY_RUID);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_CITY_NM", TBLData[i].CITY_NM);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_ZIP", TBLData[i].ZIP);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_ADDR1", TBLData[i].ADDR1);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_ADDR2", TBLData[i].ADDR2);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_ADDR3", TBLData[i].ADDR3);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_ADDR4", TBLData[i].ADDR4);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_ADDR5", TBLData[i].ADDR5);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_CP1_NM", TBLData[i].CP1_NM);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_CP1_PHN1", TBLData[i].CP1_PHN1);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_CP1_PHN2", TBLData[i].CP1_PHN2);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_CP1_MAIL", TBLData[i].CP1_MAIL);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_CP1_WEBSITE", TBLData[i].CP1_WEBSITE);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_CP2_NM", TBLData[i].CP2_NM);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_CP2_PHN1", TBLData[i].CP2_PHN1);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_CP2_PHN2", TBLData[i].CP2_PHN2);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_CP2_MAIL", TBLData[i].CP2_MAIL);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_CP2_WEBSITE", TBLData[i].CP2_WEBSITE);
                        clsDBMSSQL.cmdAddParam(MySqlCommand, System.Data.SqlDbType.VarChar, "@PS_NOTES", TBLData[i].NOTES);

                        // The three outputs are sized 4000 characters each, so a longer value
                        // returned by the procedure would be cut to that size.
                        MySqlCommand.Parameters.Add("@psIS_SUCCESS", SqlDbType.VarChar, 4000).Direction = ParameterDirection.Output;
                        MySqlCommand.Parameters.Add("@psRESULT_ID", SqlDbType.VarChar, 4000).Direction = ParameterDirection.Output;
                        MySqlCommand.Parameters.Add("@psRESULT_MSG", SqlDbType.VarChar, 4000).Direction = ParameterDirection.Output;

                        // The connection must be the one opened in the constructor. If that open
                        // failed, the error was logged there, so ExecuteNonQuery throws here
                        // and the catch below records it.
                        MySqlCommand.Connection = MyConnection.DBConn;
                        MySqlCommand.ExecuteNonQuery();
                        // A NULL success output leaves the row with the valid flag and success
                        // message set at the top of the loop.
                        if (MySqlCommand.Parameters["@psIS_SUCCESS"].Value != DBNull.Value)
                        {
                            // object.Equals calls the string's own Equals, so this compares the
                            // text of the output with the not-valid flag, not object identity. Any
                            // other non-null value also leaves the row marked valid.
                            if (object.Equals(MySqlCommand.Parameters["@psIS_SUCCESS"].Value, clsGeneral.FlagInfo.getFlagNotValid()))
                            {
                                // Each output is copied only when it is non-NULL. For example, a
                                // failure with a message but no result id keeps RSLT_NO as the
                                // empty string set above.
                                if (MySqlCommand.Parameters["@psIS_SUCCESS"].Value != DBNull.Value) TBLData[i].IS_VALID = (string)MySqlCommand.Parameters["@psIS_SUCCESS"].Value;
                                if (MySqlCommand.Parameters["@psRESULT_ID"].Value != DBNull.Value) TBLData[i].RSLT_NO = (string)MySqlCommand.Parameters["@psRESULT_ID"].Value;
                                if (MySqlCommand.Parameters["@psRESULT_MSG"].Value != DBNull.Value) TBLData[i].RSLT_MSG = (string)MySqlCommand.Parameters["@psRESULT_MSG"].Value;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception ends the whole loop and its outcome is written to the row that
                    // failed. Rows before the failing one keep their results, and rows after it
                    // keep whatever they held before the call.
                    TBLData[i].IS_VALID = clsGeneral.FlagInfo.getFlagNotValid();
                    TBLData[i].RSLT_MSG = ex.Message;
                    clsGeneral.ClientSystemInfo.SetLogEvent(ex.Message);
                }
                finally
                {
                }
            }

            /// <summary>
            /// Sends every TBLData row to the insert procedure. doCRUDRun catches its own
            /// exceptions, so results come back only through each row's IS_VALID and RSLT_MSG.
            /// </summary>
            public void doCRUDNew()
            {
                string vsError = "";

                try
                {
                    doCRUDRun("PKG01_HCIS01RESOURCE_P_NEW", clsMessages.msgCRUD.msgCRUD_New_Success(), clsGeneral.TypeInfo.getTypeCRUDNew());
                }
                catch (Exception ex)
                {
                    vsError = ex.Message;
                }
                finally
                {
                }
            }

            /// <summary>
            /// Sends every TBLData row to the update procedure, with the update success message as
            /// the default outcome for each row.
            /// </summary>
            public void doCRUDUpd()
            {
                string vsError = "";

                try
                {
                    doCRUDRun("PKG01_HCIS01RESOURCE_P_UPD", clsMessages.msgCRUD.msgCRUD_Upd_Success(), clsGeneral.TypeInfo.getTypeCRUDNew());
                }
                catch (Exception ex)
                {
                    vsError = ex.Message;
                }
                finally
                {
                }
            }

            /// <summary>
            /// Sends every TBLData row to the delete procedure, with the delete success message as
            /// the default outcome for each row.
            /// </summary>
            public void doCRUDDel()
            {
                string vsError = "";

                try
                {
                    doCRUDRun("PKG01_HCIS01RESOURCE_P_DEL", clsMessages.msgCRUD.msgCRUD_Del_Success(), clsGeneral.TypeInfo.getTypeCRUDNew());
                }
                catch (Exception ex)
                {
                    vsError = ex.Message;
                }
                finally
                {
                }
            }

            /// <summary>
            /// Returns the valid flag if HCIS01RESOURCE has at least one row whose RES_ID equals
            /// psID, and the not-valid flag otherwise. Query errors are swallowed, so a failed
            /// query also returns not-valid, the same as "not found".
            /// </summary>
            public string IsCRUDExistByID(string psID)
            {
                string vsError = "";
                string vbExist = clsGeneral.FlagInfo.getFlagNotValid();
                string strSQL = "";

                try
                {
                    // Only whether a row exists matters here; the selected RUID is never read.
                    strSQL = strSQL + "select RUID ";
                    strSQL = strSQL + "FROM HCIS01RESOURCE ";
                    strSQL = strSQL + "where ";
                    strSQL = strSQL + "RES_ID = @Param1";

                    MySqlCommand.Connection = MyConnection.DBConn;
                    // The command may still hold a procedure call from doCRUDRun or an earlier
                    // check, so its type and parameters are reset first.
                    MySqlCommand.CommandType = System.Data.CommandType.Text;
                    MySqlCommand.Parameters.Clear();
                    MySqlCommand.CommandText = strSQL;
                    // The id is passed as a parameter rather than joined into the SQL text.
                    MySqlCommand.Parameters.Add("@Param1", System.Data.SqlDbType.VarChar).Value = (object)psID;

                    MySqlDatareader = MySqlCommand.ExecuteReader();
                    // One successful Read is enough; further matching rows are ignored.
                    if (MySqlDatareader.Read())
                    {
                        vbExist = clsGeneral.FlagInfo.getFlagValid();
                    }
                }
                catch (Exception ex)
                {
                    vsError = ex.Message;
                }
                finally
                {
                }
                // Closing the reader is required before the next command runs on this connection,
                // such as a later doCRUDRun. The null check covers a failure before any reader was
                // ever created.
                if (MySqlDatareader != null) MySqlDatareader.Close();
                // Either the valid or the not-valid flag; there is no third value.
                return vbExist;
            }
        }

        /// <summary>
        /// Loads the rows whose RUID matches a key into TBLData during construction, so the results
        /// are ready as soon as the constructor returns.
        /// </summary>
        public class HCISResDS : IDisposable
        {
            private modDBUSE MyDBUse;
            private clsDBMSSQL MyConnection;
            private SqlCommand MySqlCommand;
            private SqlDataReader MySqlDatareader;
            private string vsSQL;
            /// <summary>
            /// The loaded rows, from zero up to as many as the view returns for the RUID. After
            /// construction, TBLData.Length is the reliable sign of whether anything was found.
            /// </summary>
            public RECData[] TBLData;

            /// <summary>
            /// Same layout as the write row. Only the columns read in popDSByRUID are filled; the
            /// outcome fields stay null.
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
                public string ACT_TYPE { get; set; }
                public string IMG_SRC { get; set; }
                public string RES_TYPE { get; set; }
                public string RES_SUBTYPE { get; set; }
                public string RES_ID { get; set; }
                public string RES_NM { get; set; }
                public string RES_NMX1 { get; set; }
                public string RES_NMX2 { get; set; }
                public string RES_NMX3 { get; set; }
                public string PHN1 { get; set; }
                public string PHN2 { get; set; }
                public string PHN3 { get; set; }
                public string FAX { get; set; }
                public string MAIL { get; set; }
                public string WEBSITE { get; set; }
                public string CNTRY_RUID { get; set; }
                public string CNTRY_NM { get; set; }
                public string CITY_RUID { get; set; }
                public string CITY_NM { get; set; }
                public string ZIP { get; set; }
                public string ADDR1 { get; set; }
                public string ADDR2 { get; set; }
                public string ADDR3 { get; set; }
                public string ADDR4 { get; set; }
                public string ADDR5 { get; set; }
                public string CP1_NM { get; set; }
                public string CP1_PHN1 { get; set; }
                public string CP1_PHN2 { get; set; }
                public string CP1_MAIL { get; set; }
                public string CP1_WEBSITE { get; set; }
                public string CP2_NM { get; set; }
                public string CP2_PHN1 { get; set; }
                public string CP2_PHN2 { get; set; }
                public string CP2_MAIL { get; set; }
                public string CP2_WEBSITE { get; set; }
                public string NOTES { get; set; }
                public string IS_VALID { get; set; }
                public string RSLT_NO { get; set; }
                public string RSLT_MSG { get; set; }
                public string RSLT_URL { get; set; }
            }

            /// <summary>
            /// Must run before doPrepareDatabaseConnection and popDSByRUID, which both depend on
            /// the objects created here.
            /// </summary>
            private static void initObjects(ref modDBUSE poMyDBUse, ref clsDBMSSQL poMyConnection, ref SqlCommand poMySqlCommand, ref RECData[] poTBLData)
            {
                poMyDBUse = new modDBUSE(1);
                poMyConnection = new clsDBMSSQL();
                poMySqlCommand = new SqlCommand();
                poTBLData = new RECData[] { };
            }

            /// <summary>
            /// Copies the four settings, builds and opens the connection. Failures are logged and
            /// swallowed, so popDSByRUID then fails on its own and returns the not-valid flag.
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
                    clsGeneral.ClientSystemInfo.SetLogEvent(ex.Message);
                }
                finally
                {
                }
            }

            /// <summary>
            /// Empties TBLData without making it null, so a query that returns no rows leaves an
            /// empty array.
            /// </summary>
            private static void doClearTableData(ref RECData[] poTBLData)
            {
                Array.Resize(ref poTBLData, 0);
            }

            /// <summary>
            /// Grows TBLData by one default row. popDSByRUID calls it once per row read, so the
            /// array length always equals the number of rows read so far.
            /// </summary>
            private static void doAddTableData(ref RECData[] poTBLData)
            {
                Array.Resize(ref poTBLData, poTBLData.Length + 1);
            }

            private static void doDelTableData(ref RECData[] poTBLData)
            {

            }

            /// <summary>
            /// The connection is opened and the query runs inside the constructor. Its result flag
            /// is discarded, so callers learn the outcome only from TBLData.
            /// </summary>
            public HCISResDS(string psKey)
            {
                initObjects(ref MyDBUse, ref MyConnection, ref MySqlCommand, ref TBLData);
                doPrepareDatabaseConnection(ref MyDBUse, ref MyConnection);
                // Any connection or query failure has already been caught by this point;
                // construction itself does not throw for database errors.
                popDSByRUID(psKey);
            }

            /// <summary>
            /// Closes the connection that the constructor opened.
            /// </summary>
            public void Dispose()
            {
                // DBConn may be null if building the connection failed, hence the check.
                if (MyConnection.DBConn != null)
                {
                    MyConnection.DBConn.Close();
                }
            }

            /// <summary>
            /// Reads all view rows for one RUID into TBLData and returns the valid flag once the
            /// whole result set has been read, even when no rows matched. It returns the not-valid
            /// flag if any step throws.
            /// </summary>
            public string popDSByRUID(string psRUID)
            {
                string vsError = "";
                string vbLoad = clsGeneral.FlagInfo.getFlagNotValid();
                string strSQL = "";

                try
                {
                    strSQL = strSQL + "select  ";
                    strSQL = strSQL + "ADTRL_WKS, ADTRL_IP, ADTRL_USR, ADTRL_PRG, ADTRL_DT, RSEQNO, RUID,  ";
                    strSQL = strSQL + "DTA_STS, ACT_TYPE, IMG_SRC, RES_TYPE, RES_SUBTYPE, RES_ID,  ";
                    strSQL = strSQL + "RES_NM, RES_NMX1, RES_NMX2, RES_NMX3, PHN1, PHN2, PHN3, FAX, MAIL, WEBSITE,  ";
                    strSQL = strSQL + "CNTRY_RUID, CNTRY_NM, CITY_RUID, CITY_NM, ZIP, ADDR1, ADDR2, ADDR3, ADDR4, ADDR5,  ";
                    strSQL = strSQL + "CP1_NM, CP1_PHN1, CP1_PHN2, CP1_MAIL, CP1_WEBSITE,  ";
                    strSQL = strSQL + "CP2_NM, CP2_PHN1, CP2_PHN2, CP2_MAIL, CP2_WEBSITE,  ";
                    strSQL = strSQL + "NOTES  ";
                    // Reads from the view VWHCIS01RESOURCE_INFO, not the base table checked by
                    // IsCRUDExistByID.
                    strSQL = strSQL + "FROM VWHCIS01RESOURCE_INFO ";
                    strSQL = strSQL + "where ";
                    strSQL = strSQL + "RUID = @Param1";

                    // CommandType is not set here; a new SqlCommand defaults to Text, which is
                    // what this SQL string needs.
                    MySqlCommand.Connection = MyConnection.DBConn;
                    MySqlCommand.CommandText = strSQL;
                    // The RUID is bound as a VarChar parameter, not concatenated into the SQL.
                    MySqlCommand.Parameters.Add("@Param1", System.Data.SqlDbType.VarChar).Value = (object)psRUID;

                    MySqlDatareader = MySqlCommand.ExecuteReader();
                    // Clearing comes after ExecuteReader, so a failing query leaves TBLData as it
                    // was before the call.
                    doClearTableData(ref TBLData);
                    // Starts at -1 so the first increment gives index 0, matching the slot that
                    // doAddTableData has just created.
                    int i = -1;
                    while (MySqlDatareader.Read())
                    {
                        i++;
                        // Example: with two rows read, TBLData grows 0 to 1 to 2, and i takes the
                        // values 0 and 1.
                        doAddTableData(ref TBLData);
                        if (MySqlDatareader["ADTRL_WKS"] != DBNull.Value) TBLData[i].ADTRL_WKS = (string)MySqlDatareader["ADTRL_WKS"];
                        if (MySqlDatareader["ADTRL_IP"] != DBNull.Value) TBLData[i].ADTRL_IP = (string)MySqlDatareader["ADTRL_IP"];
                        if (MySqlDatareader["ADTRL_USR"] != DBNull.Value) TBLData[i].ADTRL_USR = (string)MySqlDatareader["ADTRL_USR"];
                        if (MySqlDatareader["ADTRL_PRG"] != DBNull.Value) TBLData[i].ADTRL_PRG = (string)MySqlDatareader["ADTRL_PRG"];
                        // Unboxing to a nullable type accepts a boxed value of the underlying
                        // type. A column of a different type throws InvalidCastException, which
                        // ends the load with the rows read so far, the last one possibly only
                        // partly filled.
                        if (MySqlDatareader["ADTRL_DT"] != DBNull.Value) TBLData[i].ADTRL_DT = (System.DateTime?)MySqlDatareader["ADTRL_DT"];
                        if (MySqlDatareader["RSEQNO"] != DBNull.Value) TBLData[i].RSEQNO = (System.Int32?)MySqlDatareader["RSEQNO"];
                        if (MySqlDatareader["RUID"] != DBNull.Value) TBLData[i].RUID = (string)MySqlDatareader["RUID"];
                        if (MySqlDatareader["DTA_STS"] != DBNull.Value) TBLData[i].DTA_STS = (string)MySqlDatareader["DTA_STS"];
                        if (MySqlDatareader["ACT_TYPE"] != DBNull.Value) TBLData[i].ACT_TYPE = (string)MySqlDatareader["ACT_TYPE"];
                        if (MySqlDatareader["IMG_SRC"] != DBNull.Value) TBLData[i].IMG_SRC = (string)MySqlDatareader["IMG_SRC"];
                        if (MySqlDatareader["RES_TYPE"] != DBNull.Value) TBLData[i].RES_TYPE = (string)MySqlDatareader["RES_TYPE"];
                        if (MySqlDatareader["RES_SUBTYPE"] != DBNull.Value) TBLData[i].RES_SUBTYPE = (string)MySqlDatareader["RES_SUBTYPE"];
                        if (MySqlDatareader["RES_ID"] != DBNull.Value) TBLData[i].RES_ID = (string)MySqlDatareader["RES_ID"];
                        if (MySqlDatareader["RES_NM"] != DBNull.Value) TBLData[i].RES_NM = (string)MySqlDatareader["RES_NM"];
                        if (MySqlDatareader["RES_NMX1"] != DBNull.Value) TBLData[i].RES_NMX1 = (string)MySqlDatareader["RES_NMX1"];
                        if (MySqlDatareader["RES_NMX2"] != DBNull.Value) TBLData[i].RES_NMX2 = (string)MySqlDatareader["RES_NMX2"];
                        if (MySqlDatareader["RES_NMX3"] != DBNull.Value) TBLData[i].RES_NMX3 = (string)MySqlDatareader["RES_NMX3"];
                        if (MySqlDatareader["PHN1"] != DBNull.Value) TBLData[i].PHN1 = (string)MySqlDatareader["PHN1"];
                        if (MySqlDatareader["PHN2"] != DBNull.Value) TBLData[i].PHN2 = (string)MySqlDatareader["PHN2"];
                        if (MySqlDatareader["PHN3"] != DBNull.Value) TBLData[i].PHN3 = (string)MySqlDatareader["PHN3"];
                        if (MySqlDatareader["FAX"] != DBNull.Value) TBLData[i].FAX = (string)MySqlDatareader["FAX"];
                        if (MySqlDatareader["MAIL"] != DBNull.Value) TBLData[i].MAIL = (string)MySqlDatareader["MAIL"];
                        if (MySqlDatareader["WEBSITE"] != DBNull.Value) TBLData[i].WEBSITE = (string)MySqlDatareader["WEBSITE"];
                        if (MySqlDatareader["CNTRY_RUID"] != DBNull.Value) TBLData[i].CNTRY_RUID = (string)MySqlDatareader["CNTRY_RUID"];
                        if (MySqlDatareader["CNTRY_NM"] != DBNull.Value) TBLData[i].CNTRY_NM = (string)MySqlDatareader["CNTRY_NM"];
                        if (MySqlDatareader["CITY_RUID"] != DBNull.Value) TBLData[i].CITY_RUID = (string)MySqlDatareader["CITY_RUID"];
                        if (MySqlDatareader["CITY_NM"] != DBNull.Value) TBLData[i].CITY_NM = (string)MySqlDatareader["CITY_NM"];
                        if (MySqlDatareader["ZIP"] != DBNull.Value) TBLData[i].ZIP = (string)MySqlDatareader["ZIP"];
                        if (MySqlDatareader["ADDR1"] != DBNull.Value) TBLData[i].ADDR1 = (string)MySqlDatareader["ADDR1"];
                        if (MySqlDatareader["ADDR2"] != DBNull.Value) TBLData[i].ADDR2 = (string)MySqlDatareader["ADDR2"];
                        if (MySqlDatareader["ADDR3"] != DBNull.Value) TBLData[i].ADDR3 = (string)MySqlDatareader["ADDR3"];
                        if (MySqlDatareader["ADDR4"] != DBNull.Value) TBLData[i].ADDR4 = (string)MySqlDatareader["ADDR4"];
                        if (MySqlDatareader["ADDR5"] != DBNull.Value) TBLData[i].ADDR5 = (string)MySqlDatareader["ADDR5"];
                        if (MySqlDatareader["CP1_NM"] != DBNull.Value) TBLData[i].CP1_NM = (string)MySqlDatareader["CP1_NM"];
                        if (MySqlDatareader["CP1_PHN1"] != DBNull.Value) TBLData[i].CP1_PHN1 = (string)MySqlDatareader["CP1_PHN1"];
                        if (MySqlDatareader["CP1_PHN2"] != DBNull.Value) TBLData[i].CP1_PHN2 = (string)MySqlDatareader["CP1_PHN2"];
                        if (MySqlDatareader["CP1_MAIL"] != DBNull.Value) TBLData[i].CP1_MAIL = (string)MySqlDatareader["CP1_MAIL"];
                        if (MySqlDatareader["CP1_WEBSITE"] != DBNull.Value) TBLData[i].CP1_WEBSITE = (string)MySqlDatareader["CP1_WEBSITE"];
                        if (MySqlDatareader["CP2_NM"] != DBNull.Value) TBLData[i].CP2_NM = (string)MySqlDatareader["CP2_NM"];
                        if (MySqlDatareader["CP2_PHN1"] != DBNull.Value) TBLData[i].CP2_PHN1 = (string)MySqlDatareader["CP2_PHN1"];
                        if (MySqlDatareader["CP2_PHN2"] != DBNull.Value) TBLData[i].CP2_PHN2 = (string)MySqlDatareader["CP2_PHN2"];
                        if (MySqlDatareader["CP2_MAIL"] != DBNull.Value) TBLData[i].CP2_MAIL = (string)MySqlDatareader["CP2_MAIL"];
                        if (MySqlDatareader["CP2_WEBSITE"] != DBNull.Value) TBLData[i].CP2_WEBSITE = (string)MySqlDatareader["CP2_WEBSITE"];
                        if (MySqlDatareader["NOTES"] != DBNull.Value) TBLData[i].NOTES = (string)MySqlDatareader["NOTES"];
                    }
                    // Reached only when every row has been read without error, whether or not any
                    // row matched.
                    vbLoad = clsGeneral.FlagInfo.getFlagValid();
                }
                catch (Exception ex)
                {
                    // The error message is kept only in this local; callers see just the not-valid
                    // flag.
                    vsError = ex.Message;
                }
                finally
                {
                }
                // Runs on both the success and the failure path, so no reader stays open on the
                // connection.
                if (MySqlDatareader != null) MySqlDatareader.Close();
                // Valid means the query ran to completion; check TBLData.Length to tell found from
                // not found.
                return vbLoad;
            }
        }

        /// <summary>
        /// Loads the rows whose search keyword contains a given text into TBLData during
        /// construction, ignoring case.
        /// </summary>
        public class HCISResSearchDS : IDisposable
        {
            private modDBUSE MyDBUse;
            private clsDBMSSQL MyConnection;
            private SqlCommand MySqlCommand;
            private SqlDataReader MySqlDatareader;
            private string vsSQL;
            /// <summary>
            /// The matched rows in the order the view returns them, since the query has no ORDER
            /// BY. The array is empty when nothing matched or the search failed.
            /// </summary>
            public RECData[] TBLData;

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
                public string ACT_TYPE { get; set; }
                public string IMG_SRC { get; set; }
                public string RES_TYPE { get; set; }
                public string RES_SUBTYPE { get; set; }
                public string RES_ID { get; set; }
                public string RES_NM { get; set; }
                public string RES_NMX1 { get; set; }
                public string RES_NMX2 { get; set; }
                public string RES_NMX3 { get; set; }
                public string PHN1 { get; set; }
                public string PHN2 { get; set; }
                public string PHN3 { get; set; }
                public string FAX { get; set; }
                public string MAIL { get; set; }
                public string WEBSITE { get; set; }
                public string CNTRY_RUID { get; set; }
                public string CNTRY_NM { get; set; }
                public string CITY_RUID { get; set; }
                public string CITY_NM { get; set; }
                public string ZIP { get; set; }
                public string ADDR1 { get; set; }
                public string ADDR2 { get; set; }
                public string ADDR3 { get; set; }
                public string ADDR4 { get; set; }
                public string ADDR5 { get; set; }
                public string CP1_NM { get; set; }
                public string CP1_PHN1 { get; set; }
                public string CP1_PHN2 { get; set; }
                public string CP1_MAIL { get; set; }
                public string CP1_WEBSITE { get; set; }
                public string CP2_NM { get; set; }
                public string CP2_PHN1 { get; set; }
                public string CP2_PHN2 { get; set; }
                public string CP2_MAIL { get; set; }
                public string CP2_WEBSITE { get; set; }
                public string NOTES { get; set; }
                public string IS_VALID { get; set; }
                public string RSLT_NO { get; set; }
                public string RSLT_MSG { get; set; }
                public string RSLT_URL { get; set; }
            }

            /// <summary>
            /// Creates the settings, connection wrapper, command and an empty TBLData; must run
            /// first in the constructor.
            /// </summary>
            private static void initObjects(ref modDBUSE poMyDBUse, ref clsDBMSSQL poMyConnection, ref SqlCommand poMySqlCommand, ref RECData[] poTBLData)
            {
                poMyDBUse = new modDBUSE(1);
                poMyConnection = new clsDBMSSQL();
                poMySqlCommand = new SqlCommand();
                poTBLData = new RECData[] { };
            }

            /// <summary>
            /// Opens the connection from the four copied settings. A failure is logged only, and
            /// the search that follows then fails and returns the not-valid flag.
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
                    clsGeneral.ClientSystemInfo.SetLogEvent(ex.Message);
                }
                finally
                {
                }
            }

            /// <summary>
            /// Empties TBLData so a search that matches nothing leaves a non-null array of length
            /// 0.
            /// </summary>
            private static void doClearTableData(ref RECData[] poTBLData)
            {
                Array.Resize(ref poTBLData, 0);
            }

            /// <summary>
            /// Adds one default row; the load loop calls it once per row read.
            /// </summary>
            private static void doAddTableData(ref RECData[] poTBLData)
            {
                Array.Resize(ref poTBLData, poTBLData.Length + 1);
            }

            private static void doDelTableData(ref RECData[] poTBLData)
            {

            }

            /// <summary>
            /// As with HCISResDS, the search runs during construction and its returned flag is not
            /// kept.
            /// </summary>
            public HCISResSearchDS(string psKey)
            {
                initObjects(ref MyDBUse, ref MyConnection, ref MySqlCommand, ref TBLData);
                doPrepareDatabaseConnection(ref MyDBUse, ref MyConnection);
                // A null psKey throws at ToUpper inside popDSByKeyword. That exception is caught
                // there, so TBLData stays the empty array from initObjects.
                popDSByKeyword(psKey);
            }

            /// <summary>
            /// Closes the connection that the constructor opened.
            /// </summary>
            public void Dispose()
            {
                // DBConn is null-checked because connection setup failures are swallowed in the
                // constructor.
                if (MyConnection.DBConn != null)
                {
                    MyConnection.DBConn.Close();
                }
            }

            /// <summary>
            /// Runs a case-insensitive "contains" search on SEARCHKEYWORD and fills TBLData with
            /// every matching row. Returns the valid flag when the result set was fully read, even
            /// with zero matches, and the not-valid flag if anything threw.
            /// </summary>
            public string popDSByKeyword(string psKeyword)
            {
                string vsError = "";
                string vbLoad = clsGeneral.FlagInfo.getFlagNotValid();
                string strSQL = "";

                try
                {
                    strSQL = strSQL + "select  ";
                    strSQL = strSQL + "ADTRL_WKS, ADTRL_IP, ADTRL_USR, ADTRL_PRG, ADTRL_DT, RSEQNO, RUID,  ";
                    strSQL = strSQL + "DTA_STS, ACT_TYPE, IMG_SRC, RES_TYPE, RES_SUBTYPE, RES_ID,  ";
                    strSQL = strSQL + "RES_NM, RES_NMX1, RES_NMX2, RES_NMX3, PHN1, PHN2, PHN3, FAX, MAIL, WEBSITE,  ";
                    strSQL = strSQL + "CNTRY_RUID, CNTRY_NM, CITY_RUID, CITY_NM, ZIP, ADDR1, ADDR2, ADDR3, ADDR4, ADDR5,  ";
                    strSQL = strSQL + "CP1_NM, CP1_PHN1, CP1_PHN2, CP1_MAIL, CP1_WEBSITE,  ";
                    strSQL = strSQL + "CP2_NM, CP2_PHN1, CP2_PHN2, CP2_MAIL, CP2_WEBSITE,  ";
                    strSQL = strSQL + "NOTES  ";
                    strSQL = strSQL + "FROM VWHCIS01RESOURCE_INFO ";
                    strSQL = strSQL + "where ";
                    // Both sides are upper-cased, so the match ignores case whatever the column's
                    // collation.
                    strSQL = strSQL + "UPPER(SEARCHKEYWORD) like @Param1";

                    MySqlCommand.Connection = MyConnection.DBConn;
                    MySqlCommand.CommandText = strSQL;
                    // Example: psKeyword "ab" becomes the pattern "%AB%", which matches "XABY" and
                    // "ab" alike. An empty keyword becomes "%%" and matches every row with a
                    // non-null SEARCHKEYWORD. Any % or _ typed into the keyword acts as a LIKE
                    // wildcard.
                    MySqlCommand.Parameters.Add("@Param1", System.Data.SqlDbType.VarChar).Value = (object)"%" + psKeyword.ToUpper() + "%";

                    // CommandType is left at the SqlCommand default, Text.
                    MySqlDatareader = MySqlCommand.ExecuteReader();
                    // Cleared only after the query has started, so an exception from ExecuteReader
                    // leaves TBLData unchanged.
                    doClearTableData(ref TBLData);
                    int i = -1;
                    while (MySqlDatareader.Read())
                    {
                        i++;
                        // Appends a row and fills TBLData[i]; i runs 0, 1, 2 and so on, in step
                        // with the array length.
                        doAddTableData(ref TBLData);
                        if (MySqlDatareader["ADTRL_WKS"] != DBNull.Value) TBLData[i].ADTRL_WKS = (string)MySqlDatareader["ADTRL_WKS"];
                        if (MySqlDatareader["ADTRL_IP"] != DBNull.Value) TBLData[i].ADTRL_IP = (string)MySqlDatareader["ADTRL_IP"];
                        if (MySqlDatareader["ADTRL_USR"] != DBNull.Value) TBLData[i].ADTRL_USR = (string)MySqlDatareader["ADTRL_USR"];
                        if (MySqlDatareader["ADTRL_PRG"] != DBNull.Value) TBLData[i].ADTRL_PRG = (string)MySqlDatareader["ADTRL_PRG"];
                        if (MySqlDatareader["ADTRL_DT"] != DBNull.Value) TBLData[i].ADTRL_DT = (System.DateTime?)MySqlDatareader["ADTRL_DT"];
                        if (MySqlDatareader["RSEQNO"] != DBNull.Value) TBLData[i].RSEQNO = (System.Int32?)MySqlDatareader["RSEQNO"];
                        if (MySqlDatareader["RUID"] != DBNull.Value) TBLData[i].RUID = (string)MySqlDatareader["RUID"];
                        if (MySqlDatareader["DTA_STS"] != DBNull.Value) TBLData[i].DTA_STS = (string)MySqlDatareader["DTA_STS"];
                        if (MySqlDatareader["ACT_TYPE"] != DBNull.Value) TBLData[i].ACT_TYPE = (string)MySqlDatareader["ACT_TYPE"];
                        if (MySqlDatareader["IMG_SRC"] != DBNull.Value) TBLData[i].IMG_SRC = (string)MySqlDatareader["IMG_SRC"];
                        if (MySqlDatareader["RES_TYPE"] != DBNull.Value) TBLData[i].RES_TYPE = (string)MySqlDatareader["RES_TYPE"];
                        if (MySqlDatareader["RES_SUBTYPE"] != DBNull.Value) TBLData[i].RES_SUBTYPE = (string)MySqlDatareader["RES_SUBTYPE"];
                        if (MySqlDatareader["RES_ID"] != DBNull.Value) TBLData[i].RES_ID = (string)MySqlDatareader["RES_ID"];
                        if (MySqlDatareader["RES_NM"] != DBNull.Value) TBLData[i].RES_NM = (string)MySqlDatareader["RES_NM"];
                        if (MySqlDatareader["RES_NMX1"] != DBNull.Value) TBLData[i].RES_NMX1 = (string)MySqlDatareader["RES_NMX1"];
                        if (MySqlDatareader["RES_NMX2"] != DBNull.Value) TBLData[i].RES_NMX2 = (string)MySqlDatareader["RES_NMX2"];
                        if (MySqlDatareader["RES_NMX3"] != DBNull.Value) TBLData[i].RES_NMX3 = (string)MySqlDatareader["RES_NMX3"];
                        if (MySqlDatareader["PHN1"] != DBNull.Value) TBLData[i].PHN1 = (string)MySqlDatareader["PHN1"];
                        if (MySqlDatareader["PHN2"] != DBNull.Value) TBLData[i].PHN2 = (string)MySqlDatareader["PHN2"];
                        if (MySqlDatareader["PHN3"] != DBNull.Value) TBLData[i].PHN3 = (string)MySqlDatareader["PHN3"];
                        if (MySqlDatareader["FAX"] != DBNull.Value) TBLData[i].FAX = (string)MySqlDatareader["FAX"];
                        if (MySqlDatareader["MAIL"] != DBNull.Value) TBLData[i].MAIL = (string)MySqlDatareader["MAIL"];
                        if (MySqlDatareader["WEBSITE"] != DBNull.Value) TBLData[i].WEBSITE = (string)MySqlDatareader["WEBSITE"];
                        if (MySqlDatareader["CNTRY_RUID"] != DBNull.Value) TBLData[i].CNTRY_RUID = (string)MySqlDatareader["CNTRY_RUID"];
                        if (MySqlDatareader["CNTRY_NM"] != DBNull.Value) TBLData[i].CNTRY_NM = (string)MySqlDatareader["CNTRY_NM"];
                        if (MySqlDatareader["CITY_RUID"] != DBNull.Value) TBLData[i].CITY_RUID = (string)MySqlDatareader["CITY_RUID"];
                        if (MySqlDatareader["CITY_NM"] != DBNull.Value) TBLData[i].CITY_NM = (string)MySqlDatareader["CITY_NM"];
                        if (MySqlDatareader["ZIP"] != DBNull.Value) TBLData[i].ZIP = (string)MySqlDatareader["ZIP"];
                        if (MySqlDatareader["ADDR1"] != DBNull.Value) TBLData[i].ADDR1 = (string)MySqlDatareader["ADDR1"];
                        if (MySqlDatareader["ADDR2"] != DBNull.Value) TBLData[i].ADDR2 = (string)MySqlDatareader["ADDR2"];
                        if (MySqlDatareader["ADDR3"] != DBNull.Value) TBLData[i].ADDR3 = (string)MySqlDatareader["ADDR3"];
                        if (MySqlDatareader["ADDR4"] != DBNull.Value) TBLData[i].ADDR4 = (string)MySqlDatareader["ADDR4"];
                        if (MySqlDatareader["ADDR5"] != DBNull.Value) TBLData[i].ADDR5 = (string)MySqlDatareader["ADDR5"];
                        if (MySqlDatareader["CP1_NM"] != DBNull.Value) TBLData[i].CP1_NM = (string)MySqlDatareader["CP1_NM"];
                        if (MySqlDatareader["CP1_PHN1"] != DBNull.Value) TBLData[i].CP1_PHN1 = (string)MySqlDatareader["CP1_PHN1"];
                        if (MySqlDatareader["CP1_PHN2"] != DBNull.Value) TBLData[i].CP1_PHN2 = (string)MySqlDatareader["CP1_PHN2"];
                        if (MySqlDatareader["CP1_MAIL"] != DBNull.Value) TBLData[i].CP1_MAIL = (string)MySqlDatareader["CP1_MAIL"];
                        if (MySqlDatareader["CP1_WEBSITE"] != DBNull.Value) TBLData[i].CP1_WEBSITE = (string)MySqlDatareader["CP1_WEBSITE"];
                        if (MySqlDatareader["CP2_NM"] != DBNull.Value) TBLData[i].CP2_NM = (string)MySqlDatareader["CP2_NM"];
                        if (MySqlDatareader["CP2_PHN1"] != DBNull.Value) TBLData[i].CP2_PHN1 = (string)MySqlDatareader["CP2_PHN1"];
                        if (MySqlDatareader["CP2_PHN2"] != DBNull.Value) TBLData[i].CP2_PHN2 = (string)MySqlDatareader["CP2_PHN2"];
                        if (MySqlDatareader["CP2_MAIL"] != DBNull.Value) TBLData[i].CP2_MAIL = (string)MySqlDatareader["CP2_MAIL"];
                        if (MySqlDatareader["CP2_WEBSITE"] != DBNull.Value) TBLData[i].CP2_WEBSITE = (string)MySqlDatareader["CP2_WEBSITE"];
                        if (MySqlDatareader["NOTES"] != DBNull.Value) TBLData[i].NOTES = (string)MySqlDatareader["NOTES"];
                    }
                    // Set before the reader is closed, so the flag reflects only that all rows
                    // were read.
                    vbLoad = clsGeneral.FlagInfo.getFlagValid();
                    // The reader is closed here on the success path; unlike HCISResDS, this method
                    // has no Close after the try block.
                    MySqlDatareader.Close();
                }
                catch (Exception ex)
                {
                    // The message stays in this local; TBLData keeps whatever rows were filled
                    // before the exception.
                    vsError = ex.Message;
                }
                finally
                {
                }
                // Valid means the search completed. Use TBLData.Length to see how many rows
                // matched.
                return vbLoad;
            }
        }
        /* Resource Unit End */
    }
}
