<%@ WebService Language="C#" Class="PropertyGridService" %>
