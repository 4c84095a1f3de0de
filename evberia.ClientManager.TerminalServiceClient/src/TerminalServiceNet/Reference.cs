#pragma warning disable 1591

namespace evberia.ClientManager.TerminalServiceClient.TerminalServiceNet {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TerminalServiceSoap", Namespace="http://evberia.com/ClientManager/")]
    public class TerminalService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private AuthenticationHeader authenticationHeaderValueField;
        
        /// <remarks/>
        public TerminalService() {
            this.Url = global::evberia.ClientManager.TerminalServiceClient.Properties.Settings.Default.TerminalServiceClient_TerminalServiceNet_TerminalService;
        }
        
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/GetLicense", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TerminalServiceResult GetLicense(string installKey, out string license) {
            object[] results = this.Invoke("GetLicense", new object[] {
                        installKey});
            license = ((string)(results[1]));
            return ((TerminalServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/CallServer", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TerminalServiceResult CallServer(string terminalID, string ipAddress, short memoryState, short deadState, short cpuState, short[] diskState, string errors, out System.DateTime serverTime, out string storeList) {
            object[] results = this.Invoke("CallServer", new object[] {
                        terminalID,
                        ipAddress,
                        memoryState,
                        deadState,
                        cpuState,
                        diskState,
                        errors});
            serverTime = ((System.DateTime)(results[1]));
            storeList = ((string)(results[2]));
            return ((TerminalServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/SetRuntimeError", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TerminalServiceResult SetRuntimeError(string terminalID, int errorCode) {
            object[] results = this.Invoke("SetRuntimeError", new object[] {
                        terminalID,
                        errorCode});
            return ((TerminalServiceResult)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://evberia.com/ClientManager/", IsNullable=false)]
    public partial class AuthenticationHeader : System.Web.Services.Protocols.SoapHeader {
        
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
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://evberia.com/ClientManager/")]
    public partial class TerminalServiceResult {
        
        private bool successField;
        
        private string errMsgField;
        
        /// <remarks/>
        public bool Success {
            get {
                return this.successField;
            }
            set {
                this.successField = value;
            }
        }
        
        /// <remarks/>
        public string ErrMsg {
            get {
                return this.errMsgField;
            }
            set {
                this.errMsgField = value;
            }
        }
    }
}
