<%@ WebService Language="C#" Class="APPBASE.frmHCISNewContact" %>
