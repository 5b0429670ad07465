<%@ Application Codebehind="Global.asax.cs" Inherits="GalnoVo.Api.WebApiApplication" Language="C#" %>
