/*
 * Supplies fixed user-facing texts, most paired with a numeric code returned as a string: 1001 to
 * 1003 for add, update and delete, 2001 and 2002 for loading, and 3001 for a failed login. Login
 * success and the three change-password checks have a text but no code. ACUserAccessCRUD.doCRUDRun
 * gives each row the update-success text until the procedure reports a failure.
 */
using System;

namespace APPBASE.Helper {
    /// <summary>
    /// Numbered result messages shown to the user.
    /// </summary>
    public class clsMessages {
        public class msgCRUD {
            /// <summary>
            /// A code and its text come from separate calls, so a caller pairs each num method with
            /// the matching msg method itself.
            /// </summary>
            public static string numCRUD_New_Sucess() {
                return "1001";
            }
            public static string msgCRUD_New_Success() {
                return "The record was added.";
            }
            public static string numCRUD_Upd_Success() {
                return "1002";
            }
            public static string msgCRUD_Upd_Success() {
                return "The record was updated.";
            }
            public static string numCRUD_Del_Success() {
                return "1003";
            }
            public static string msgCRUD_Del_Success() {
                return "The record was deleted.";
            }
        }

        public class msgDS {
            public static string numDS_Success() {
                return "2001";
            }
            public static string msgDS_Success() {
                return "The record was loaded.";
            }
            public static string numDS_NotFound() {
                return "2002";
            }
            public static string msgDS_NotFound() {
                return "No record was found.";
            }
        }

        public class msgInformation {
            public static string msgInformation_LoginSuccess() {
                return "Login successful.";
            }
            public static string numInformation_LoginFailed() {
                return "3001";
            }
            public static string msgInformation_LoginFailed() {
                return "Login failed: wrong user id or password.";
            }
            public static string msgInformation_ChangePasswordInvalidUserID() {
                return "The user id is not valid.";
            }
            public static string msgInformation_ChangePasswordInvalidOldPassword() {
                return "The old password is not valid.";
            }
            public static string msgInformation_ChangePasswordDiffNewPassword() {
                return "The new passwords are not the same.";
            }
        }
    }
}
