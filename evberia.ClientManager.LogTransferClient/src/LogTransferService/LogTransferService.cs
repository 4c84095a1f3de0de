#pragma warning disable 1591

namespace ixnobex.ClientManager.LogTransferClient.LogTransferService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LogTransferServiceSoap", Namespace="http://evberia.com/ClientManager/")]
    public class LogTransferService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private AuthenticationHeader authenticationHeaderValueField;
        
        /// <remarks/>
        public LogTransferService() {
            this.Url = "http://localhost/LogTransferService/LogTransferService.asmx";
        }
        
        /// <remarks/>
        public AuthenticationHeader AuthenticationHeaderValue {
            get {
                return this.authenticationHeaderValueField;
            }
            set {
                this.authenticationHeaderValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/LogTransferInitialize", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool LogTransferInitialize(string terminalID, string fileName, out System.Guid session) {
            object[] results = this.Invoke("LogTransferInitialize", new object[] {
                        terminalID,
                        fileName});
            session = ((System.Guid)(results[1]));
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/LogTransferProcess", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool LogTransferProcess(System.Guid session, int offset, int count, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] buffer) {
            object[] results = this.Invoke("LogTransferProcess", new object[] {
                        session,
                        offset,
                        count,
                        buffer});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/LogTransferFinalize", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool LogTransferFinalize(System.Guid session) {
            object[] results = this.Invoke("LogTransferFinalize", new object[] {
                        session});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/LogTransferCancel", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LogTransferCancel(System.Guid session) {
            this.Invoke("LogTransferCancel", new object[] {
                        session});
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://evberia.com/ClientManager/", IsNullable=false)]
    public class AuthenticationHeader : System.Web.Services.Protocols.SoapHeader {
        
        private string userField;
        
        private string passwordField;
        
        /// <remarks/>
        public string User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        /// <remarks/>
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
    }
}

#pragma warning restore 1591
