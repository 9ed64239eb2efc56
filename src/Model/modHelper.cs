/*
 * Produces identifiers for new records, using the database settings from modDBUSE(1). getRUID
 * returns an id with a "RUID-" prefix, asking the database first and falling back to a locally
 * made Guid. getRSEQNO asks a per-table stored procedure for the next sequence number. Each call
 * opens its own connection through clsDBMSSQL and closes it before returning.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using APPBASE.Helper;

namespace APPBASE.Model {
    public class modHelper {
        public static string getRUID() {
            // The local Guid is set up front, so a failed query or an empty result still returns a
            // usable id.
            string lsRUID = ("RUID-") + System.Guid.NewGuid().ToString();
            modDBUSE moDBUSE = new modDBUSE(1);
            clsDBMSSQL loDBMSSQL = new clsDBMSSQL();
            SqlCommand moCmd = new SqlCommand();
            SqlDataReader moRead;

            string lsSQL1 = "";
            string lsErrMsg;
            try {
                loDBMSSQL.DBServer = moDBUSE.DBServer;
                loDBMSSQL.DBName = moDBUSE.DBName;
                loDBMSSQL.DBUser = moDBUSE.DBUser;
                loDBMSSQL.DBPassword = moDBUSE.DBPassword;
                loDBMSSQL.initConn();
                loDBMSSQL.DBConn.Open();


                lsSQL1 = "SELECT NEWID() AS RUID FROM DUAL";
                moCmd.Connection = loDBMSSQL.DBConn;
                moCmd.CommandText = lsSQL1;
                moRead = moCmd.ExecuteReader();

                if (moRead.Read()) {
                    if (moRead["RUID"] != System.DBNull.Value) {
                        // A value read from the database gets the same "RUID-" prefix as the
                        // local Guid fallback.
                        lsRUID = ("RUID-") + (moRead["RUID"].ToString());
                    }
                }

                loDBMSSQL.DBConn.Close();
            } catch (Exception ex) {
                // The error is kept only in a local variable; the caller receives the fallback id
                // instead of an exception.
                lsErrMsg = ex.Message;
                loDBMSSQL.DBConn.Close();
            } finally {

            }
            return lsRUID;
        }

        public static int getRSEQNO(string psTableName) {
            int lnRSEQNO = -1;
            modDBUSE moDBUSE = new modDBUSE(1);
            clsDBMSSQL loDBMSSQL = new clsDBMSSQL();

            SqlCommand moCmd = new SqlCommand();

            try {
                loDBMSSQL.DBServer = moDBUSE.DBServer;
                loDBMSSQL.DBName = moDBUSE.DBName;
                loDBMSSQL.DBUser = moDBUSE.DBUser;
                loDBMSSQL.DBPassword = moDBUSE.DBPassword;
                loDBMSSQL.initConn();
                loDBMSSQL.DBConn.Open();

                moCmd.CommandType = CommandType.StoredProcedure;
                // The procedure name is built from the table name: for example, "ITEM" calls
                // SQNC_ITEM_NEXTVAL, which must set the @pnRSEQNO output parameter.
                moCmd.CommandText = "SQNC_" + psTableName + "_NEXTVAL";

                moCmd.Parameters.Add("@pnRSEQNO", SqlDbType.Int).Direction = ParameterDirection.Output;
                moCmd.Connection = loDBMSSQL.DBConn;
                moCmd.ExecuteNonQuery();

                if (moCmd.Parameters["@pnRSEQNO"].Value != System.DBNull.Value) {
                    lnRSEQNO = (int)(moCmd.Parameters["@pnRSEQNO"].Value);
                }


            } catch (Exception ex) {
                // Any exception gives -1, the same value kept when the output is NULL, so a
                // negative result means no number was obtained.
                lnRSEQNO = -1;
            } finally {
                if (loDBMSSQL.DBConn != null) {
                    loDBMSSQL.DBConn.Close();
                }
            }
            return lnRSEQNO;
        }
    }
}
