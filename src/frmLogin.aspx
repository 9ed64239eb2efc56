<%@ Page Language="C#" Inherits="APPBASE.frmLogin" %>
<!DOCTYPE html>
<html>
<head>
    <title>Login</title>
</head>
<body>
    <form id="form1" runat="server" onsubmit="return false;">
        <h1>Login</h1>
        <p><label>User id <input id="USR_ID" /></label></p>
        <p><label>Password <input id="USR_PSWD" type="password" /></label></p>
        <p><button type="button" id="btnLogin" onclick="doLogin()">Log in</button></p>
        <h2>Change password</h2>
        <p><label>Old password <input id="USR_PSWD_OLD" type="password" /></label></p>
        <p><label>New password <input id="USR_PSWD_NEW1" type="password" /></label></p>
        <p><label>New password again <input id="USR_PSWD_NEW2" type="password" /></label></p>
        <p><button type="button" id="btnChangePassword" onclick="doChangePassword()">Change password</button></p>
        <p id="msg"></p>
    </form>
    <script>
        function call(psMethod, poData) {
            return fetch('frmLogin1.asmx/' + psMethod, {
                method: 'POST', headers: { 'Content-Type': 'application/json' },
                body: JSON.stringify({ voFormData: poData })
            }).then(function (r) { return r.json(); }).then(function (r) { return r.d; });
        }
        function doLogin() {
            call('isValidLogin', { USR_ID: USR_ID.value, USR_PSWD: USR_PSWD.value }).then(function (r) {
                if (r.IS_VALID == 'Y') location.href = r.RSLT_URL; else msg.innerHTML = r.RSLT_MSG;
            });
        }
        function doChangePassword() {
            call('ChangePassword', {
                USR_ID: USR_ID.value, USR_PSWD_OLD: USR_PSWD_OLD.value,
                USR_PSWD_NEW1: USR_PSWD_NEW1.value, USR_PSWD_NEW2: USR_PSWD_NEW2.value
            }).then(function (r) { msg.innerHTML = r.RSLT_MSG; });
        }
    </script>
</body>
</html>
