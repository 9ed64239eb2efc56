<%@ Page Language="C#" %>
<%@ Register Src="~/UserMenu.ascx" TagPrefix="uc" TagName="UserMenu" %>
<!DOCTYPE html>
<html>
<head>
    <title>Main</title>
</head>
<body>
    <h1>Main</h1>
    <uc:UserMenu ID="UserMenu1" runat="server" />
</body>
</html>
