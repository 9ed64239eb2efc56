<%@ Control Language="C#" Inherits="APPBASE.frmButtonCRUD" %>
<p>
    <button type="button" id="btnNew" onclick="doNew()">New</button>
    <button type="button" id="btnSave" onclick="doSave()">Save</button>
    <button type="button" id="btnDelete" onclick="doDelete()">Delete</button>
</p>
