<%-- Stands in for the evberia LogTransferService server (see src/LogTransferService.cs). --%>
<%@ WebService Language="C#" Class="LogTransferService.LogTransferService, LogTransferService" %>
