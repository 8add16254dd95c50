<%@ Page Language="C#" CodeFile="Start.aspx.cs" Inherits="_Default" %>
