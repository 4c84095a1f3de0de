<%@ WebService Language="C#" Class="TerminalServiceNet.TerminalService" %>
