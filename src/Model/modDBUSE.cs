/*
 * Fills four public connection fields from the clsSecurity getters for database 1, 2 or 3.
 * modAccessControl builds it with 1 and copies the fields onto a clsDBMSSQL connection.
 */
using System;
using APPBASE.Helper;

namespace APPBASE.Model {
    /// <summary>
    /// The decoded connection settings of database 1, 2 or 3.
    /// </summary>
    public class modDBUSE {
        public string DBServer;
        public string DBName;
        public string DBUser;
        public string DBPassword;

        public modDBUSE(int pnDBNo) {
            // Any number other than 2 or 3, including 0 or a negative number, selects database 1.
            if (pnDBNo == 2) {
                DBServer = clsSecurity.getDB02SERVER();
                DBName = clsSecurity.getDB02NAME();
                DBUser = clsSecurity.getDB02USERID();
                DBPassword = clsSecurity.getDB02PASSWORD();
            } else if (pnDBNo == 3) {
                DBServer = clsSecurity.getDB03SERVER();
                DBName = clsSecurity.getDB03NAME();
                DBUser = clsSecurity.getDB03USERID();
                DBPassword = clsSecurity.getDB03PASSWORD();
            } else {
                DBServer = clsSecurity.getDB01SERVER();
                DBName = clsSecurity.getDB01NAME();
                DBUser = clsSecurity.getDB01USERID();
                DBPassword = clsSecurity.getDB01PASSWORD();
            }
        }
    }
}
