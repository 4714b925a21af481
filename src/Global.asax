<%@ Application Inherits="HelloWorld.MvcApplication" Language="C#" %>
