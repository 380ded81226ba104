<%@ Application Inherits="MvcRemoteValidation.MvcApplication" Language="C#" %>
