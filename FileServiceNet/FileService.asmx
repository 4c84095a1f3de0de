<%@ WebService Language="C#" Class="evberia.ClientManager.FileServiceNet.FileService" %>
