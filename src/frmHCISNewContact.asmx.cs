/*
 * Exposes script-callable web methods to create, update, delete, load by RUID and search by
 * keyword the resource records handled by modHCISRes. The three write methods share one path: each
 * fills row 0 of a new HCISResCRUD through doFillDataHCISRes01, passing a data-status value that
 * decides how the key is set. Each then runs the matching CRUD call and copies IS_VALID and
 * RSLT_MSG from row 0 into a fresh reply. Loading goes the other way: HCISResDS fetches by RUID
 * and doFillFormDataWithHCISRes01 copies its first row into a recFormDataInfo.
 */
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using System;
using APPBASE.Helper;
using APPBASE.Model;

namespace APPBASE
{
    /// <summary>
    /// Web service for creating, updating, deleting and loading contact records
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.Web.Script.Services.ScriptService]
    [ToolboxItem(false)]
    public class frmHCISNewContact : System.Web.Services.WebService
    {
        //*******************************
        //Extract Parameters
        //*******************************
        public class recFormData
        {
            /// <summary>
            /// Request and reply shape for the write methods. Every property is a string, so script
            /// clients exchange them as plain text, and the fill method converts the ones that are
            /// not text columns. Of the audit-trail fields only fldADTRL_PRG is read when writing;
            /// the other four are replaced with server-side values.
            /// </summary>
            public string fldADTRL_WKS { get; set; }
            public string fldADTRL_IP { get; set; }
            public string fldADTRL_USR { get; set; }
            public string fldADTRL_PRG { get; set; }
            public string fldADTRL_DT { get; set; }
            /// <summary>
            /// Sequence number as text; on update and delete it is parsed with ConvertStringToInt,
            /// and on load it comes from RSEQNO.ToString().Trim().
            /// </summary>
            public string fldRSEQNO { get; set; }
            /// <summary>
            /// Ignored on insert, where a new RUID is generated; on update and delete it identifies
            /// the row and is also copied into RES_ID.
            /// </summary>
            public string fldRUID { get; set; }
            public string fldDTA_STS { get; set; }
            /// <summary>
            /// Not read when writing; ACT_TYPE is always stored as "BIZ_ACT".
            /// </summary>
            public string fldACT_TYPE { get; set; }
            public string fldIMG_SRC { get; set; }
            public string fldRES_TYPE { get; set; }
            public string fldRES_SUBTYPE { get; set; }
            /// <summary>
            /// Not read when writing, because RES_ID is set from the row's RUID.
            /// </summary>
            public string fldRES_ID { get; set; }
            public string fldRES_NM { get; set; }
            public string fldRES_NMX1 { get; set; }
            public string fldRES_NMX2 { get; set; }
            public string fldRES_NMX3 { get; set; }
            public string fldPHN1 { get; set; }
            public string fldPHN2 { get; set; }
            public string fldPHN3 { get; set; }
            public string fldFAX { get; set; }
            public string fldMAIL { get; set; }
            public string fldWEBSITE { get; set; }
            public string fldCNTRY_RUID { get; set; }
            public string fldCNTRY_NM { get; set; }
            public string fldCITY_RUID { get; set; }
            public string fldCITY_NM { get; set; }
            public string fldZIP { get; set; }
            public string fldADDR1 { get; set; }
            public string fldADDR2 { get; set; }
            public string fldADDR3 { get; set; }
            public string fldADDR4 { get; set; }
            public string fldADDR5 { get; set; }
            public string fldCP1_NM { get; set; }
            public string fldCP1_PHN1 { get; set; }
            public string fldCP1_PHN2 { get; set; }
            public string fldCP1_MAIL { get; set; }
            public string fldCP1_WEBSITE { get; set; }
            public string fldCP2_NM { get; set; }
            public string fldCP2_PHN1 { get; set; }
            public string fldCP2_PHN2 { get; set; }
            public string fldCP2_MAIL { get; set; }
            public string fldCP2_WEBSITE { get; set; }
            public string fldNOTES { get; set; }

            /// <summary>
            /// Result fields set by the server; the write methods fill IS_VALID, RSLT_NO and
            /// RSLT_MSG, and RSLT_URL is not assigned anywhere in this class.
            /// </summary>
            public string IS_VALID { get; set; }
            public string RSLT_NO { get; set; }
            public string RSLT_MSG { get; set; }
            public string RSLT_URL { get; set; }
        }

        /// <summary>
        /// Reply shape for doPopDataByRUID, with the same fields as recFormData; fldADTRL_DT
        /// arrives as a long-format date string and fldRSEQNO as trimmed text.
        /// </summary>
        public class recFormDataInfo
        {
            public string fldADTRL_WKS { get; set; }
            public string fldADTRL_IP { get; set; }
            public string fldADTRL_USR { get; set; }
            public string fldADTRL_PRG { get; set; }
            public string fldADTRL_DT { get; set; }
            public string fldRSEQNO { get; set; }
            public string fldRUID { get; set; }
            public string fldDTA_STS { get; set; }
            public string fldACT_TYPE { get; set; }
            public string fldIMG_SRC { get; set; }
            public string fldRES_TYPE { get; set; }
            public string fldRES_SUBTYPE { get; set; }
            public string fldRES_ID { get; set; }
            public string fldRES_NM { get; set; }
            public string fldRES_NMX1 { get; set; }
            public string fldRES_NMX2 { get; set; }
            public string fldRES_NMX3 { get; set; }
            public string fldPHN1 { get; set; }
            public string fldPHN2 { get; set; }
            public string fldPHN3 { get; set; }
            public string fldFAX { get; set; }
            public string fldMAIL { get; set; }
            public string fldWEBSITE { get; set; }
            public string fldCNTRY_RUID { get; set; }
            public string fldCNTRY_NM { get; set; }
            public string fldCITY_RUID { get; set; }
            public string fldCITY_NM { get; set; }
            public string fldZIP { get; set; }
            public string fldADDR1 { get; set; }
            public string fldADDR2 { get; set; }
            public string fldADDR3 { get; set; }
            public string fldADDR4 { get; set; }
            public string fldADDR5 { get; set; }
            public string fldCP1_NM { get; set; }
            public string fldCP1_PHN1 { get; set; }
            public string fldCP1_PHN2 { get; set; }
            public string fldCP1_MAIL { get; set; }
            public string fldCP1_WEBSITE { get; set; }
            public string fldCP2_NM { get; set; }
            public string fldCP2_PHN1 { get; set; }
            public string fldCP2_PHN2 { get; set; }
            public string fldCP2_MAIL { get; set; }
            public string fldCP2_WEBSITE { get; set; }
            public string fldNOTES { get; set; }

            public string IS_VALID { get; set; }
            public string RSLT_NO { get; set; }
            public string RSLT_MSG { get; set; }
            public string RSLT_URL { get; set; }
        }
        //*******************************

        //*******************************
        //Business Logic
        //*******************************
        [WebMethod]
        public string isValidData(recFormData voFormData)
        {
            String lsIS_VALID = "N";

            String psRUID = "";
            String psID = "";
            String psNM = "";

            // Returns "Y" whatever voFormData holds; the parameter is not examined.
            return "Y";
        }

        [WebMethod(EnableSession = true)]
        public recFormData doInsertData(recFormData voFormData)
        {
            // A new object is returned rather than the request, so only the result fields are set
            // and every form field comes back null.
            recFormData loFormData = new recFormData();

            // The NEW status tells doFillDataHCISRes01 to generate a fresh RUID and sequence
            // number instead of taking them from the request.
            String lsWhereDataState = clsGeneral.StatusInfo.getDTA_STS_NEW();
            String lsACT_TYPE = clsGeneral.HistInfo.getHistTypeActNew();
            String lsHIST_DESC1 = clsGeneral.HistInfo.getHistTypeDesc1ActNew();

            String lsREC_OP_RUID = "";
            String lsREC_TARGET_RUID = "";
            String lsREC_PFKEY = "";
            
            // Defaults assume success; IS_VALID and RSLT_MSG are replaced from row 0 after the
            // CRUD call, while RSLT_NO keeps this success number.
            loFormData.IS_VALID = clsGeneral.FlagInfo.getFlagValid();
            loFormData.RSLT_NO = clsMessages.msgCRUD.numCRUD_New_Sucess();
            loFormData.RSLT_MSG = clsMessages.msgCRUD.msgCRUD_New_Success();

            // The using block disposes the CRUD object even if filling or the CRUD call throws, in
            // which case the exception leaves the method and no reply is built.
            using (modHCISRes.HCISResCRUD loDS_CRUD = new modHCISRes.HCISResCRUD())
            {
                // Filling must come before doCRUDNew, which works on the values in row 0; the fill
                // writes to TBLData[0] directly, so it relies on the constructor having created
                // that row.
                doFillDataHCISRes01(lsWhereDataState, loDS_CRUD, voFormData);
                loDS_CRUD.doCRUDNew();
                // The CRUD layer reports its outcome in row 0, so these two reads take the actual
                // result over the defaults set above.
                loFormData.RSLT_MSG = loDS_CRUD.TBLData[0].RSLT_MSG;
                loFormData.IS_VALID = loDS_CRUD.TBLData[0].IS_VALID;
            }

            return loFormData;
        }

        [WebMethod(EnableSession = true)]
        public recFormData doUpdateData(recFormData voFormData)
        {
            recFormData loFormData = new recFormData();

            String lsREC_OP_RUID = "";
            String lsREC_TARGET_RUID = "";
            String lsREC_PFKEY = "";

            // With the UPD status the fill keeps the client's RUID and RSEQNO, so the update
            // targets the row the client loaded earlier.
            String lsWhereDataState = clsGeneral.StatusInfo.getDTA_STS_UPD();
            String lsACT_TYPE = clsGeneral.HistInfo.getHistTypeActUpd();
            String lsHIST_DESC1 = clsGeneral.HistInfo.getHistTypeDesc1ActUpd();

            loFormData.IS_VALID = clsGeneral.FlagInfo.getFlagValid();
            // As with insert, RSLT_NO keeps this success number while IS_VALID and RSLT_MSG come
            // from row 0 after doCRUDUpd.
            loFormData.RSLT_NO = clsMessages.msgCRUD.numCRUD_Upd_Success();
            loFormData.RSLT_MSG = clsMessages.msgCRUD.msgCRUD_Upd_Success();

            using (modHCISRes.HCISResCRUD loDS_CRUD = new modHCISRes.HCISResCRUD())
            {
                doFillDataHCISRes01(lsWhereDataState, loDS_CRUD, voFormData);
                // Every field is written from the request, so a client that omits a field sends
                // null for that column.
                loDS_CRUD.doCRUDUpd();
                loFormData.RSLT_MSG = loDS_CRUD.TBLData[0].RSLT_MSG;
                loFormData.IS_VALID = loDS_CRUD.TBLData[0].IS_VALID;
            }
            return loFormData;
        }

        [WebMethod(EnableSession = true)]
        public recFormData doDeleteData(recFormData voFormData)
        {
            recFormData loFormData = new recFormData();

            String lsREC_OP_RUID = "";
            String lsREC_TARGET_RUID = "";
            String lsREC_PFKEY = "";

            // With the DEL status the key again comes from fldRUID and fldRSEQNO; the full field
            // set is still copied into row 0 before doCRUDDel.
            String lsWhereDataState = clsGeneral.StatusInfo.getDTA_STS_DEL();
            String lsACT_TYPE = clsGeneral.HistInfo.getHistTypeActDel();
            String lsHIST_DESC1 = clsGeneral.HistInfo.getHistTypeDesc1ActDel();

            loFormData.IS_VALID = clsGeneral.FlagInfo.getFlagValid();
            loFormData.RSLT_NO = clsMessages.msgCRUD.numCRUD_Del_Success();
            loFormData.RSLT_MSG = clsMessages.msgCRUD.msgCRUD_Del_Success();

            using (modHCISRes.HCISResCRUD loDS_CRUD = new modHCISRes.HCISResCRUD())
            {
                doFillDataHCISRes01(lsWhereDataState, loDS_CRUD, voFormData);
                loDS_CRUD.doCRUDDel();
                // The delete outcome is taken from row 0 in the same way as for insert and update.
                loFormData.RSLT_MSG = loDS_CRUD.TBLData[0].RSLT_MSG;
                loFormData.IS_VALID = loDS_CRUD.TBLData[0].IS_VALID;
            }
            return loFormData;
        }
        //*******************************
        //Push Data
        //*******************************
        [WebMethod(EnableSession = true)]
        public recFormDataInfo doPopDataByRUID(String psRUID)
        {
            recFormDataInfo loFormData = new recFormDataInfo();

            // Starts as found-and-valid; switched to not-found below only when no row comes back.
            loFormData.IS_VALID = clsGeneral.FlagInfo.getFlagValid();
            loFormData.RSLT_NO = clsMessages.msgDS.numDS_Success();
            loFormData.RSLT_MSG = clsMessages.msgDS.msgDS_Success();

            // Constructing HCISResDS with the RUID yields the matching rows in TBLData.
            using (modHCISRes.HCISResDS loDS = new modHCISRes.HCISResDS(psRUID))
            {
                // Safe to call before the length check because the fill does nothing on an empty
                // result, leaving every field null.
                doFillFormDataWithHCISRes01(loFormData, loDS);
                // An empty result, such as an unknown or empty RUID, turns the reply into a
                // not-valid, not-found result with the matching number and message.
                if (loDS.TBLData.Length == 0)
                {
                    loFormData.IS_VALID = clsGeneral.FlagInfo.getFlagNotValid();
                    loFormData.RSLT_NO = clsMessages.msgDS.numDS_NotFound();
                    loFormData.RSLT_MSG = clsMessages.msgDS.msgDS_NotFound();
                }
            }
            return loFormData;
        }
        [WebMethod(EnableSession = true)]
        public modHCISRes.HCISResSearchDS.RECData[] doSearchData(String psKeyword)
        {
            // The search object is disposed when the method exits; the TBLData reference is read
            // before disposal, and the caller receives that array as is.
            using (modHCISRes.HCISResSearchDS loDS = new modHCISRes.HCISResSearchDS(psKeyword))
            {
                return loDS.TBLData;
            }
        }
        /// <summary>
        /// Copies only the first row; when several rows match, the rest are ignored, and when none
        /// match the target is left unchanged.
        /// </summary>
        private void doFillFormDataWithHCISRes01(recFormDataInfo poFormData, modHCISRes.HCISResDS poDS)
        {
            if (poDS.TBLData.Length > 0)
            {
                poFormData.fldADTRL_WKS = poDS.TBLData[0].ADTRL_WKS;
                poFormData.fldADTRL_IP = poDS.TBLData[0].ADTRL_IP;
                poFormData.fldADTRL_USR = poDS.TBLData[0].ADTRL_USR;
                poFormData.fldADTRL_PRG = poDS.TBLData[0].ADTRL_PRG;
                // The stored date becomes a long-format string so it travels as text like the
                // other fields.
                poFormData.fldADTRL_DT = clsConvertionAndFormating.ConvertDateToStringDateLongFmt(poDS.TBLData[0].ADTRL_DT);
                // The numeric sequence number is turned into trimmed text; update and delete parse
                // it back into an int.
                poFormData.fldRSEQNO = poDS.TBLData[0].RSEQNO.ToString().Trim();
                poFormData.fldRUID = poDS.TBLData[0].RUID;
                poFormData.fldDTA_STS = poDS.TBLData[0].DTA_STS;
                poFormData.fldACT_TYPE = poDS.TBLData[0].ACT_TYPE;
                poFormData.fldIMG_SRC = poDS.TBLData[0].IMG_SRC;
                poFormData.fldRES_TYPE = poDS.TBLData[0].RES_TYPE;
                poFormData.fldRES_SUBTYPE = poDS.TBLData[0].RES_SUBTYPE;
                poFormData.fldRES_ID = poDS.TBLData[0].RES_ID;
                poFormData.fldRES_NM = poDS.TBLData[0].RES_NM;
                poFormData.fldRES_NMX1 = poDS.TBLData[0].RES_NMX1;
                poFormData.fldRES_NMX2 = poDS.TBLData[0].RES_NMX2;
                poFormData.fldRES_NMX3 = poDS.TBLData[0].RES_NMX3;
                poFormData.fldPHN1 = poDS.TBLData[0].PHN1;
                poFormData.fldPHN2 = poDS.TBLData[0].PHN2;
                poFormData.fldPHN3 = poDS.TBLData[0].PHN3;
                poFormData.fldFAX = poDS.TBLData[0].FAX;
                poFormData.fldMAIL = poDS.TBLData[0].MAIL;
                poFormData.fldWEBSITE = poDS.TBLData[0].WEBSITE;
                poFormData.fldCNTRY_RUID = poDS.TBLData[0].CNTRY_RUID;
                poFormData.fldCNTRY_NM = poDS.TBLData[0].CNTRY_NM;
                poFormData.fldCITY_RUID = poDS.TBLData[0].CITY_RUID;
                poFormData.fldCITY_NM = poDS.TBLData[0].CITY_NM;
                poFormData.fldZIP = poDS.TBLData[0].ZIP;
                poFormData.fldADDR1 = poDS.TBLData[0].ADDR1;
                poFormData.fldADDR2 = poDS.TBLData[0].ADDR2;
                poFormData.fldADDR3 = poDS.TBLData[0].ADDR3;
                poFormData.fldADDR4 = poDS.TBLData[0].ADDR4;
                poFormData.fldADDR5 = poDS.TBLData[0].ADDR5;
                poFormData.fldCP1_NM = poDS.TBLData[0].CP1_NM;
                poFormData.fldCP1_PHN1 = poDS.TBLData[0].CP1_PHN1;
                poFormData.fldCP1_PHN2 = poDS.TBLData[0].CP1_PHN2;
                poFormData.fldCP1_MAIL = poDS.TBLData[0].CP1_MAIL;
                poFormData.fldCP1_WEBSITE = poDS.TBLData[0].CP1_WEBSITE;
                poFormData.fldCP2_NM = poDS.TBLData[0].CP2_NM;
                poFormData.fldCP2_PHN1 = poDS.TBLData[0].CP2_PHN1;
                poFormData.fldCP2_PHN2 = poDS.TBLData[0].CP2_PHN2;
                poFormData.fldCP2_MAIL = poDS.TBLData[0].CP2_MAIL;
                poFormData.fldCP2_WEBSITE = poDS.TBLData[0].CP2_WEBSITE;
                poFormData.fldNOTES = poDS.TBLData[0].NOTES;
            }
        }

        /// <summary>
        /// Maps a request into row 0 of the CRUD object. psDTA_STS selects how the key is set: NEW
        /// generates one, while any other status takes it from the request.
        /// </summary>
        private void doFillDataHCISRes01(String psDTA_STS, modHCISRes.HCISResCRUD poCRUDTarget, recFormData poFormData)
        {
            // Workstation, IP address, user and timestamp come from the server's view of the
            // current client, so values the client sends in these fields are overwritten.
            poCRUDTarget.TBLData[0].ADTRL_WKS = clsGeneral.ClientSystemInfo.getClientComputerName();
            poCRUDTarget.TBLData[0].ADTRL_IP = clsGeneral.ClientSystemInfo.getClientIPAddress();
            poCRUDTarget.TBLData[0].ADTRL_USR = clsGeneral.ClientSystemInfo.getLoggedInUserID();
            // The program name is the one audit value taken from the request.
            poCRUDTarget.TBLData[0].ADTRL_PRG = poFormData.fldADTRL_PRG;
            poCRUDTarget.TBLData[0].ADTRL_DT = clsGeneral.ClientSystemInfo.getAppDateTime();

            // Example: on insert, psDTA_STS equals the NEW status, so a new RUID is drawn and
            // RSEQNO is the next number for "HCIS01RESOURCE"; on update or delete the else branch
            // reuses the client's values.
            if (psDTA_STS == clsGeneral.StatusInfo.getDTA_STS_NEW())
            {
                poCRUDTarget.TBLData[0].RUID = modHelper.getRUID();
                poCRUDTarget.TBLData[0].RSEQNO = modHelper.getRSEQNO("HCIS01RESOURCE");
            }
            else
            {
                poCRUDTarget.TBLData[0].RUID = poFormData.fldRUID;
                // fldRSEQNO arrives as text and is parsed here, reversing the ToString().Trim()
                // done on load.
                poCRUDTarget.TBLData[0].RSEQNO = clsConvertionAndFormating.ConvertStringToInt(poFormData.fldRSEQNO);
            }
            // The status passed in by the calling method is stored on the row, so each operation
            // records its own state.
            poCRUDTarget.TBLData[0].DTA_STS = psDTA_STS;
            // Fixed for all three operations; the caller's fldACT_TYPE is never read.
            poCRUDTarget.TBLData[0].ACT_TYPE = "BIZ_ACT";

            poCRUDTarget.TBLData[0].IMG_SRC = poFormData.fldIMG_SRC;
            poCRUDTarget.TBLData[0].RES_TYPE = poFormData.fldRES_TYPE;
            poCRUDTarget.TBLData[0].RES_SUBTYPE = poFormData.fldRES_SUBTYPE;
            // RES_ID copies the RUID chosen above, so this line must stay after the key branch or
            // it would read the wrong value.
            poCRUDTarget.TBLData[0].RES_ID = poCRUDTarget.TBLData[0].RUID;
            poCRUDTarget.TBLData[0].RES_NM = poFormData.fldRES_NM;
            poCRUDTarget.TBLData[0].RES_NMX1 = poFormData.fldRES_NMX1;
            poCRUDTarget.TBLData[0].RES_NMX2 = poFormData.fldRES_NMX2;
            poCRUDTarget.TBLData[0].RES_NMX3 = poFormData.fldRES_NMX3;
            poCRUDTarget.TBLData[0].PHN1 = poFormData.fldPHN1;
            poCRUDTarget.TBLData[0].PHN2 = poFormData.fldPHN2;
            poCRUDTarget.TBLData[0].PHN3 = poFormData.fldPHN3;
            poCRUDTarget.TBLData[0].FAX = poFormData.fldFAX;
            poCRUDTarget.TBLData[0].MAIL = poFormData.fldMAIL;
            poCRUDTarget.TBLData[0].WEBSITE = poFormData.fldWEBSITE;
            poCRUDTarget.TBLData[0].CNTRY_RUID = poFormData.fldCNTRY_RUID;
            poCRUDTarget.TBLData[0].CNTRY_NM = poFormData.fldCNTRY_NM;
            poCRUDTarget.TBLData[0].CITY_RUID = poFormData.fldCITY_RUID;
            poCRUDTarget.TBLData[0].CITY_NM = poFormData.fldCITY_NM;
            poCRUDTarget.TBLData[0].ZIP = poFormData.fldZIP;
            poCRUDTarget.TBLData[0].ADDR1 = poFormData.fldADDR1;
            poCRUDTarget.TBLData[0].ADDR2 = poFormData.fldADDR2;
            poCRUDTarget.TBLData[0].ADDR3 = poFormData.fldADDR3;
            poCRUDTarget.TBLData[0].ADDR4 = poFormData.fldADDR4;
            poCRUDTarget.TBLData[0].ADDR5 = poFormData.fldADDR5;
            poCRUDTarget.TBLData[0].CP1_NM = poFormData.fldCP1_NM;
            poCRUDTarget.TBLData[0].CP1_PHN1 = poFormData.fldCP1_PHN1;
            poCRUDTarget.TBLData[0].CP1_PHN2 = poFormData.fldCP1_PHN2;
            poCRUDTarget.TBLData[0].CP1_MAIL = poFormData.fldCP1_MAIL;
            poCRUDTarget.TBLData[0].CP1_WEBSITE = poFormData.fldCP1_WEBSITE;
            poCRUDTarget.TBLData[0].CP2_NM = poFormData.fldCP2_NM;
            poCRUDTarget.TBLData[0].CP2_PHN1 = poFormData.fldCP2_PHN1;
            poCRUDTarget.TBLData[0].CP2_PHN2 = poFormData.fldCP2_PHN2;
            poCRUDTarget.TBLData[0].CP2_MAIL = poFormData.fldCP2_MAIL;
            poCRUDTarget.TBLData[0].CP2_WEBSITE = poFormData.fldCP2_WEBSITE;
            poCRUDTarget.TBLData[0].NOTES = poFormData.fldNOTES;
        }
        //*******************************
        //*******************************
    }
}
