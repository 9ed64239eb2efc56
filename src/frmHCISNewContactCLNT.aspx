<%@ Page Language="C#" Inherits="APPBASE.frmHCISNewContactCLNT" %>
<%@ Register Src="~/frmButtonCRUD.ascx" TagPrefix="uc" TagName="frmButtonCRUD" %>
<!DOCTYPE html>
<html>
<head>
    <title>Contact</title>
</head>
<body>
    <h1>Contact</h1>
    <p><a href="frmMain.aspx">Main</a></p>
    <p><input id="txtKeyword" placeholder="ID or name" /> <button type="button" id="btnFind" onclick="doSearch()">Find</button></p>
    <ul id="lstResults"></ul>
    <uc:frmButtonCRUD ID="MyUserControlID" runat="server" />
    <p id="msg"></p>
    <input type="hidden" id="fldRUID" />
    <input type="hidden" id="fldRSEQNO" />
    <input type="hidden" id="fldADTRL_PRG" value="frmHCISNewContactCLNT" />
    <input type="hidden" id="fldCNTRY_RUID" />
    <input type="hidden" id="fldCITY_RUID" />
    <table>
<% foreach (string lsField in new string[] {
    "RES_ID|ID", "RES_NM|Name", "RES_NMX1|Other name 1", "RES_NMX2|Other name 2", "RES_NMX3|Other name 3",
    "RES_TYPE|Type", "RES_SUBTYPE|Subtype", "IMG_SRC|Image", "PHN1|Phone 1", "PHN2|Phone 2", "PHN3|Phone 3",
    "FAX|Fax", "MAIL|E-mail", "WEBSITE|Website", "ADDR1|Address 1", "ADDR2|Address 2", "ADDR3|Address 3",
    "ADDR4|Address 4", "ADDR5|Address 5", "CITY_NM|City", "ZIP|ZIP", "CNTRY_NM|Country",
    "CP1_NM|Contact person 1", "CP1_PHN1|Contact 1 phone 1", "CP1_PHN2|Contact 1 phone 2", "CP1_MAIL|Contact 1 e-mail",
    "CP1_WEBSITE|Contact 1 website", "CP2_NM|Contact person 2", "CP2_PHN1|Contact 2 phone 1", "CP2_PHN2|Contact 2 phone 2",
    "CP2_MAIL|Contact 2 e-mail", "CP2_WEBSITE|Contact 2 website", "NOTES|Notes", "ADTRL_DT|Last changed" }) {
    string[] laField = lsField.Split('|'); %>
        <tr><td><label for="fld<%= laField[0] %>"><%= laField[1] %></label></td>
            <td><input id="fld<%= laField[0] %>"<%= laField[0] == "RES_ID" || laField[0] == "ADTRL_DT" ? " readonly" : "" %> /></td></tr>
<% } %>
    </table>
    <script>
        function call(psMethod, poData) {
            return fetch('frmHCISNewContact.asmx/' + psMethod, {
                method: 'POST', headers: { 'Content-Type': 'application/json' }, body: JSON.stringify(poData)
            }).then(function (r) { return r.json(); }).then(function (r) { return r.d; });
        }
        function fields() { return document.querySelectorAll('input[id^=fld]'); }
        function formData() {
            var loData = {};
            fields().forEach(function (e) { loData[e.id] = e.value; });
            return { voFormData: loData };
        }
        function doNew() {
            fields().forEach(function (e) { if (e.id != 'fldADTRL_PRG') e.value = ''; });
        }
        function doSave() {
            var loData = formData();
            call('isValidData', loData).then(function (v) {
                if (v != 'Y') { msg.innerHTML = 'The data is not valid.'; return; }
                call(fldRUID.value == '' ? 'doInsertData' : 'doUpdateData', loData).then(function (r) {
                    msg.innerHTML = r.RSLT_MSG;
                    if (fldRUID.value == '' && r.IS_VALID == 'Y') doNew();
                });
            });
        }
        function doDelete() {
            call('doDeleteData', formData()).then(function (r) { msg.innerHTML = r.RSLT_MSG; doNew(); });
        }
        function doLoad(psRUID) {
            call('doPopDataByRUID', { psRUID: psRUID }).then(function (r) {
                fields().forEach(function (e) { if (r[e.id] != null) e.value = r[e.id]; else e.value = ''; });
                msg.innerHTML = r.RSLT_MSG;
            });
        }
        function doSearch() {
            call('doSearchData', { psKeyword: txtKeyword.value }).then(function (paRows) {
                lstResults.innerHTML = '';
                paRows.forEach(function (r) {
                    var a = document.createElement('a');
                    a.href = '#';
                    a.textContent = r.RES_NM + ' (' + r.RES_ID + ')';
                    a.onclick = function () { doLoad(r.RUID); return false; };
                    lstResults.appendChild(document.createElement('li')).appendChild(a);
                });
            });
        }
    </script>
</body>
</html>
