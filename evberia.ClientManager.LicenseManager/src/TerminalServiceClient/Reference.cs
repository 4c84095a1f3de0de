#pragma warning disable 1591

namespace evberia.ClientManager.LicenseManager.TerminalServiceClient {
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
            this.Url = global::evberia.ClientManager.LicenseManager.Properties.Settings.Default.evberia_ClientManager_LicenseManager_TerminalServiceClient_TerminalService;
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/LicenseLogin", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TerminalServiceResult LicenseLogin(string licKey, string user, string password, out int customerID, out int customerStatus, out int errCode) {
            object[] results = this.Invoke("LicenseLogin", new object[] {
                        licKey,
                        user,
                        password});
            customerID = ((int)(results[1]));
            customerStatus = ((int)(results[2]));
            errCode = ((int)(results[3]));
            return ((TerminalServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/RegisterTerminal", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TerminalServiceResult RegisterTerminal(string customerID, string terminalID, string regData, out int errCode) {
            object[] results = this.Invoke("RegisterTerminal", new object[] {
                        customerID,
                        terminalID,
                        regData});
            errCode = ((int)(results[1]));
            return ((TerminalServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/UploadProfile", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TerminalServiceResult UploadProfile(string terminalID, string profile, out int errCode) {
            object[] results = this.Invoke("UploadProfile", new object[] {
                        terminalID,
                        profile});
            errCode = ((int)(results[1]));
            return ((TerminalServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/GetTerminalList", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TerminalServiceResult GetTerminalList(int customerID, out string terminalList) {
            object[] results = this.Invoke("GetTerminalList", new object[] {
                        customerID});
            terminalList = ((string)(results[1]));
            return ((TerminalServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/AddInstallationWithTerminalID", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TerminalServiceResult AddInstallationWithTerminalID(string licKey, string installKey, string terminalID, out int errCode, out string license) {
            object[] results = this.Invoke("AddInstallationWithTerminalID", new object[] {
                        licKey,
                        installKey,
                        terminalID});
            errCode = ((int)(results[1]));
            license = ((string)(results[2]));
            return ((TerminalServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/GetLicenseList", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TerminalServiceResult GetLicenseList(int customerID, out string licenseList) {
            object[] results = this.Invoke("GetLicenseList", new object[] {
                        customerID});
            licenseList = ((string)(results[1]));
            return ((TerminalServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/GetCustomerList", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TerminalServiceResult GetCustomerList(int customerID, out string customerList) {
            object[] results = this.Invoke("GetCustomerList", new object[] {
                        customerID});
            customerList = ((string)(results[1]));
            return ((TerminalServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/GetLicenseDetails", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TerminalServiceResult GetLicenseDetails(string licKey, out string licenseDetails) {
            object[] results = this.Invoke("GetLicenseDetails", new object[] {
                        licKey});
            licenseDetails = ((string)(results[1]));
            return ((TerminalServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/RemoveInstallation", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TerminalServiceResult RemoveInstallation(string licKey, string installKey, out int errCode) {
            object[] results = this.Invoke("RemoveInstallation", new object[] {
                        licKey,
                        installKey});
            errCode = ((int)(results[1]));
            return ((TerminalServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthenticationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/DeleteTerminal", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TerminalServiceResult DeleteTerminal(string terminalID) {
            object[] results = this.Invoke("DeleteTerminal", new object[] {
                        terminalID});
            return ((TerminalServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/CustomerRegister", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TerminalServiceResult CustomerRegister(string firstName, string lastName, string company, string street, string city, string postalCode, string state, string countryCode, string phone, string email) {
            object[] results = this.Invoke("CustomerRegister", new object[] {
                        firstName,
                        lastName,
                        company,
                        street,
                        city,
                        postalCode,
                        state,
                        countryCode,
                        phone,
                        email});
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
