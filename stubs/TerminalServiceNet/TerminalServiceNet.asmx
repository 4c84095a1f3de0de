<%-- Stands in for the TerminalService server (see src/TerminalService.cs). --%>
<%@ WebService Language="C#" Class="TerminalServiceNet.TerminalService, TerminalServiceNet" %>
