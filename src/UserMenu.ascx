<%@ Control Language="C#" Inherits="APPBASE.UserMenu" %>
<ul id="menu">
    <li><a href="frmHCISNewContactCLNT.aspx">Contacts</a></li>
</ul>
