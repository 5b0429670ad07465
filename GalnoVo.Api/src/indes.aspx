<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="indes.aspx.cs" Inherits="GalnoVo.Api.WebForm1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>GalnoVo</title>
</head>
<body>
    <form id="form1" runat="server">
        <div>GalnoVo</div>
    </form>
</body>
</html>
