<%@ WebService Language="C#" Class="APPBASE.frmLogin1" %>
