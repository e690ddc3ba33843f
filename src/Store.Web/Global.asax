<%@ Application Codebehind="Global.asax.cs" Inherits="Store.Web.MvcApplication" Language="C#" %>
