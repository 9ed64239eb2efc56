/*
 * Script-callable ASMX service that checks a user ID and password against the stored account and
 * lets that user replace the password. Both web methods take and return the same record type. Each
 * loads the account row through modAccessControl.LoginInfo, decodes its stored password with
 * clsObf.randomDecrypt and compares it with the plain text sent in. A successful login writes the
 * user into ClientSystemInfo and the session and returns the main-module URL. A successful change
 * copies the stored row into an ACUserAccessCRUD record, sets the newly encoded password and runs
 * the update. Failures and exceptions come back in RSLT_NO and RSLT_MSG instead of being thrown to
 * the caller.
 */
using System;
using System.Web;
using System.Web.Services;

using APPBASE.Model;
using APPBASE.Helper;

namespace APPBASE
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.Web.Script.Services.ScriptService]
    [System.ComponentModel.ToolboxItem(false)]
    public class frmLogin1 : System.Web.Services.WebService
    {
        /// <summary>
        /// Serves as both request and response for isValidLogin: the caller fills USR_ID and
        /// USR_PSWD, and the reply carries the IS_VALID flag, result number, message and redirect
        /// URL, with the credential fields blanked.
        /// </summary>
        public class recUserLogin
        {
            private String rsUSR_ID;
            private String rsUSR_PSWD;
            private String rsIS_VALID;
            private String rsRSLT_NO;
            private String rsRSLT_MSG;
            private String rsRSLT_URL;

            public String USR_ID { get => rsUSR_ID; set => rsUSR_ID = value; }
            public String USR_PSWD { get => rsUSR_PSWD; set => rsUSR_PSWD = value; }
            public String IS_VALID { get => rsIS_VALID; set => rsIS_VALID = value; }
            public String RSLT_NO { get => rsRSLT_NO; set => rsRSLT_NO = value; }
            public String RSLT_MSG { get => rsRSLT_MSG; set => rsRSLT_MSG = value; }
            public String RSLT_URL { get => rsRSLT_URL; set => rsRSLT_URL = value; }

        }

        /// <summary>
        /// Returns a record for every outcome rather than throwing. A match sets the valid flag,
        /// session keys and main URL. A mismatch or an exception leaves IS_VALID at the not-valid
        /// flag set at the top, unless the exception comes before it is set, and fills RSLT_NO with
        /// the login-failed number.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public recUserLogin isValidLogin(recUserLogin voFormData)
        {
            string strExMsg = "";

            recUserLogin oRetValue = new recUserLogin();

            try
            {
                // Credentials are blanked so the reply never echoes the submitted ID or password.
                oRetValue.USR_ID = "";
                oRetValue.USR_PSWD = "";

                oRetValue.IS_VALID = clsGeneral.FlagInfo.getFlagNotValid();
                oRetValue.RSLT_NO = "";
                oRetValue.RSLT_MSG = "";
                oRetValue.RSLT_URL = "";

                string lsInputUSR_ID = voFormData.USR_ID;
                string lsInputUSR_PSWD = voFormData.USR_PSWD;

                string lsUSR_ID = "";
                string lsRUID = "";
                string lsUSR_PSWD = "";


                modAccessControl.LoginInfo oLoginInfo = new modAccessControl.LoginInfo(voFormData.USR_ID);


                // With no matching row the stored ID and password stay empty, so only an empty
                // input could match them; the substitution below rules that out.
                if (oLoginInfo.TBLData.Length > 0)
                {
                    lsRUID = oLoginInfo.TBLData[0].RUID.ToString();
                    lsUSR_ID = oLoginInfo.TBLData[0].USR_ID.ToString();
                    // The stored password is decoded and compared as plain text with the input,
                    // and this comparison is case-sensitive, unlike the user ID comparison.
                    lsUSR_PSWD = clsObf.randomDecrypt(oLoginInfo.TBLData[0].USR_PSWD);
                }

                // An empty ID is replaced with two different values so the ID comparison fails.
                // Otherwise an empty ID and empty password against a missing row ("" == "" twice)
                // would log in. A null ID is not handled here and throws at ToUpper at the latest,
                // which ends in the catch block.
                if (lsInputUSR_ID == "")
                {
                    lsInputUSR_ID = "x";
                    lsUSR_ID = "y";
                }

                if ((lsInputUSR_ID.ToUpper() == lsUSR_ID.ToUpper()) && (lsInputUSR_PSWD == lsUSR_PSWD))
                {
                    oRetValue.IS_VALID = clsGeneral.FlagInfo.getFlagValid();

                    // ClientSystemInfo gets the ID as typed, while the session gets the stored
                    // spelling, so the two can differ in letter case, for example "admin" typed
                    // against a stored "ADMIN".
                    clsGeneral.ClientSystemInfo.setLoggedInUserID(lsInputUSR_ID);

                    oRetValue.RSLT_MSG = clsMessages.msgInformation.msgInformation_LoginSuccess();

                    HttpContext.Current.Session["AppUsrID"] = lsUSR_ID;
                    HttpContext.Current.Session["AppUsrRUID"] = lsRUID;
                    HttpContext.Current.Session["AppMdleRUID"] = clsGeneral.AppModuleInfo.setMdleHCIS();

                    oRetValue.RSLT_URL = clsGeneral.AppModuleInfo.setURLMdleMAIN();
                }
                else
                {
                    oRetValue.RSLT_NO = clsMessages.msgInformation.numInformation_LoginFailed();
                    oRetValue.RSLT_MSG = clsMessages.msgInformation.msgInformation_LoginFailed();
                }

            }
            catch (Exception ex)
            {
                // The exception text becomes the user-visible message, paired with the
                // login-failed number.
                strExMsg = ex.Message;
                oRetValue.RSLT_NO = clsMessages.msgInformation.numInformation_LoginFailed();
                oRetValue.RSLT_MSG = strExMsg;
            }
            finally
            {

            }

            return oRetValue;
        }


        /// <summary>
        /// Request and response record for ChangePassword: the old password and the new one typed
        /// twice go in. The same flag, number, message and URL fields come back, with all four
        /// input fields blanked.
        /// </summary>
        public class recChangePassword
        {
            private String rsUSR_ID;

            private String rsUSR_PSWD_OLD;
            private String rsUSR_PSWD_NEW1;
            private String rsUSR_PSWD_NEW2;

            private String rsIS_VALID;
            private String rsRSLT_NO;
            private String rsRSLT_MSG;
            private String rsRSLT_URL;

            public String USR_ID { get => rsUSR_ID; set => rsUSR_ID = value; }
            public String USR_PSWD_OLD { get => rsUSR_PSWD_OLD; set => rsUSR_PSWD_OLD = value; }
            public String USR_PSWD_NEW1 { get => rsUSR_PSWD_NEW1; set => rsUSR_PSWD_NEW1 = value; }
            public String USR_PSWD_NEW2 { get => rsUSR_PSWD_NEW2; set => rsUSR_PSWD_NEW2 = value; }

            public String IS_VALID { get => rsIS_VALID; set => rsIS_VALID = value; }
            public String RSLT_NO { get => rsRSLT_NO; set => rsRSLT_NO = value; }
            public String RSLT_MSG { get => rsRSLT_MSG; set => rsRSLT_MSG = value; }
            public String RSLT_URL { get => rsRSLT_URL; set => rsRSLT_URL = value; }

        }

        /// <summary>
        /// Succeeds only when the ID matches the stored one ignoring case, the old password equals
        /// the decoded stored password and both new entries are equal. Otherwise it reports every
        /// failed check as a numbered list.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public recChangePassword ChangePassword(recChangePassword voFormData)
        {
            string strExMsg = "";

            recChangePassword oRetValue = new recChangePassword();

            try
            {
                oRetValue.USR_ID = "";
                oRetValue.USR_PSWD_OLD = "";
                oRetValue.USR_PSWD_NEW1 = "";
                oRetValue.USR_PSWD_NEW2 = "";

                oRetValue.IS_VALID = clsGeneral.FlagInfo.getFlagNotValid();
                oRetValue.RSLT_NO = "";
                oRetValue.RSLT_MSG = "";
                oRetValue.RSLT_URL = "";

                string lsInputUSR_ID = voFormData.USR_ID;
                string lsInputUSR_PSWD_OLD = voFormData.USR_PSWD_OLD;
                string lsInputUSR_PSWD_NEW1 = voFormData.USR_PSWD_NEW1;
                string lsInputUSR_PSWD_NEW2 = voFormData.USR_PSWD_NEW2;

                string lsUSR_ID = "";
                string lsRUID = "";

                string lsUSR_PSWD_OLD = "";

                modAccessControl.LoginInfo oLoginInfo = new modAccessControl.LoginInfo(voFormData.USR_ID);

                if (oLoginInfo.TBLData.Length > 0)
                {
                    lsRUID = oLoginInfo.TBLData[0].RUID.ToString();
                    lsUSR_ID = oLoginInfo.TBLData[0].USR_ID.ToString();
                    lsUSR_PSWD_OLD = clsObf.randomDecrypt(oLoginInfo.TBLData[0].USR_PSWD);
                }

                // Same empty-ID substitution as in isValidLogin, so an empty ID can never pass
                // against a missing row.
                if (lsInputUSR_ID == "")
                {
                    lsInputUSR_ID = "x";
                    lsUSR_ID = "y";
                }

                // Passing the ID check implies the account row exists, because a missing row
                // leaves the stored ID empty and an empty input is substituted. This is why the
                // TBLData[0] reads of oLoginInfo in doFillDataACUserAccess01 have a row to read.
                if ((lsInputUSR_ID.ToUpper() == lsUSR_ID.ToUpper()) && (lsInputUSR_PSWD_OLD == lsUSR_PSWD_OLD) && (lsInputUSR_PSWD_NEW1 == lsInputUSR_PSWD_NEW2))
                {
                    //simpan terlebih dahulu

                    String lsDTA_STS = clsGeneral.StatusInfo.getDTA_STS_UPD();

                    String psHistType = clsGeneral.HistInfo.getHistTypeActUpd();
                    String psHistTypeDesc1 = clsGeneral.HistInfo.getHistTypeDesc1ActUpd();

                    // Success fields are set before the update runs. If doCRUDUpd throws, the
                    // catch replaces RSLT_NO and RSLT_MSG, but IS_VALID keeps the valid flag.
                    oRetValue.IS_VALID = clsGeneral.FlagInfo.getFlagValid();

                    oRetValue.RSLT_NO = clsMessages.msgCRUD.numCRUD_Upd_Success();
                    oRetValue.RSLT_MSG = clsMessages.msgCRUD.msgCRUD_Upd_Success();

                    modAccessControl.ACUserAccessCRUD oCRUD = new modAccessControl.ACUserAccessCRUD();
                    // The fill copies the stored row, including its old encoded password, so the
                    // new password has to be written after it; swapping the two lines would save
                    // the old password again.
                    doFillDataACUserAccess01(lsDTA_STS, oCRUD, oLoginInfo);

                    oCRUD.TBLData[0].USR_PSWD = clsObf.randomEncrypt(lsInputUSR_PSWD_NEW1);

                    oCRUD.doCRUDUpd();

                    oRetValue.RSLT_URL = clsGeneral.AppModuleInfo.setURLMdleMAIN();
                }
                else
                {
                    oRetValue.RSLT_NO = clsMessages.msgInformation.numInformation_LoginFailed();

                    // Example: a wrong old password with unequal new entries gives "1.
                    // <old-password message><BR>2. <different-new-password message>". li_No counts
                    // the failed checks, and <BR> goes in only once lsTmpMsg already holds an
                    // item.
                    string lsTmpMsg = "";
                    int li_No = 0;

                    if (lsInputUSR_ID.ToUpper() != lsUSR_ID.ToUpper())
                    {
                        li_No = li_No + 1;
                        lsTmpMsg = lsTmpMsg + li_No.ToString() + ". " + clsMessages.msgInformation.msgInformation_ChangePasswordInvalidUserID();
                    }

                    if (lsInputUSR_PSWD_OLD != lsUSR_PSWD_OLD)
                    {
                        li_No = li_No + 1;
                        if (lsTmpMsg != "")
                        {
                            lsTmpMsg = lsTmpMsg + "<BR>" + li_No.ToString() + ". " + clsMessages.msgInformation.msgInformation_ChangePasswordInvalidOldPassword();
                        }
                        else
                        {
                            lsTmpMsg = lsTmpMsg + li_No.ToString() + ". " + clsMessages.msgInformation.msgInformation_ChangePasswordInvalidOldPassword();
                        }
                    }

                    if (lsInputUSR_PSWD_NEW1 != lsInputUSR_PSWD_NEW2)
                    {
                        li_No = li_No + 1;
                        if (lsTmpMsg != "")
                        {
                            lsTmpMsg = lsTmpMsg + "<BR>" + li_No.ToString() + ". " + clsMessages.msgInformation.msgInformation_ChangePasswordDiffNewPassword();
                        }
                        else
                        {
                            lsTmpMsg = lsTmpMsg + li_No.ToString() + ". " + clsMessages.msgInformation.msgInformation_ChangePasswordDiffNewPassword();
                        }
                    }

                    oRetValue.RSLT_MSG = lsTmpMsg;
                }

            }
            catch (Exception ex)
            {
                strExMsg = ex.Message;
                oRetValue.RSLT_NO = clsMessages.msgInformation.numInformation_LoginFailed();
                oRetValue.RSLT_MSG = strExMsg;
            }
            finally
            {

            }

            return oRetValue;
        }

        /// <summary>
        /// Returns the main-module URL to any caller; it reads no session state or login result.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public String getURLMain()
        {
            return clsGeneral.AppModuleInfo.setURLMdleMAIN();
        }

        /// <summary>
        /// Copies the loaded account row into the first record of the CRUD target and stamps the
        /// audit fields from the current client and application clock. Both TBLData arrays must
        /// already hold a first element, or the indexing throws.
        /// </summary>
        private void doFillDataACUserAccess01(string psDTA_STS, modAccessControl.ACUserAccessCRUD poCRUDTarget, modAccessControl.LoginInfo poFormData)
        {
            poCRUDTarget.TBLData[0].ADTRL_WKS =clsGeneral.ClientSystemInfo.getClientComputerName();
            poCRUDTarget.TBLData[0].ADTRL_IP = clsGeneral.ClientSystemInfo.getClientIPAddress();
            poCRUDTarget.TBLData[0].ADTRL_USR = clsGeneral.ClientSystemInfo.getLoggedInUserID();
            // The program audit field is carried over from the stored row rather than taken from
            // the client.
            poCRUDTarget.TBLData[0].ADTRL_PRG = poFormData.TBLData[0].ADTRL_PRG;
            poCRUDTarget.TBLData[0].ADTRL_DT = clsGeneral.ClientSystemInfo.getAppDateTime();

            // A new-record status draws a fresh RSEQNO from the "AC01USR" sequence and a fresh
            // RUID. Any other status, such as the update status ChangePassword passes, keeps the
            // stored row's keys.
            if (psDTA_STS == clsGeneral.StatusInfo.getDTA_STS_NEW())
            {
                poCRUDTarget.TBLData[0].RSEQNO = modHelper.getRSEQNO("AC01USR");
                poCRUDTarget.TBLData[0].RUID = modHelper.getRUID();
            }
            else
            {
                poCRUDTarget.TBLData[0].RSEQNO = poFormData.TBLData[0].RSEQNO;
                poCRUDTarget.TBLData[0].RUID = poFormData.TBLData[0].RUID;
            }

            poCRUDTarget.TBLData[0].DTA_STS = psDTA_STS;

            poCRUDTarget.TBLData[0].BP_STS = poFormData.TBLData[0].BP_STS;

            // The stored encoded password is copied as it is; ChangePassword overwrites it
            // afterwards with the new one.
            poCRUDTarget.TBLData[0].USR_PSWD = poFormData.TBLData[0].USR_PSWD;
            poCRUDTarget.TBLData[0].USR_ID = poFormData.TBLData[0].USR_ID;

            poCRUDTarget.TBLData[0].USR_NM1 = poFormData.TBLData[0].USR_NM1;
            poCRUDTarget.TBLData[0].USR_NM2 = poFormData.TBLData[0].USR_NM2;
            poCRUDTarget.TBLData[0].USR_NM3 = poFormData.TBLData[0].USR_NM3;
            poCRUDTarget.TBLData[0].USR_NM4 = poFormData.TBLData[0].USR_NM4;
            poCRUDTarget.TBLData[0].USR_NM5 = poFormData.TBLData[0].USR_NM5;

            poCRUDTarget.TBLData[0].RES_RUID = poFormData.TBLData[0].RES_RUID;
        }
    }
}
