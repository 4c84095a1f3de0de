#pragma warning disable 1591

namespace evberia.ClientManager.ContentRepository.FileServiceNet {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FileServiceSoap", Namespace="http://evberia.com/ClientManager/")]
    public class FileService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback UploadPackageOperationCompleted;
        
        private System.Threading.SendOrPostCallback UploadUnitOperationCompleted;
        
        private System.Threading.SendOrPostCallback UploadUnitExOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUnitFilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback DownloadUnitOperationCompleted;
        
        private System.Threading.SendOrPostCallback DownloadUnitDifferenceOperationCompleted;
        
        private System.Threading.SendOrPostCallback FinishDownloadOperationCompleted;
        
        private System.Threading.SendOrPostCallback PublishPackageOperationCompleted;
        
        private System.Threading.SendOrPostCallback PublishPackageAsync1OperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckPublishingStateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPackageOperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckAvailableContentOperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckAvailableContentExOperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckAvailableContentEx2OperationCompleted;
        
        private System.Threading.SendOrPostCallback ReplyContentStateOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReplyContentStateExOperationCompleted;
        
        private System.Threading.SendOrPostCallback ScreenshotUploadOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public FileService() {
            this.Url = "http://localhost/FileServiceNet/FileService.asmx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        /// <remarks/>
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event UploadPackageCompletedEventHandler UploadPackageCompleted;
        
        /// <remarks/>
        public event UploadUnitCompletedEventHandler UploadUnitCompleted;
        
        /// <remarks/>
        public event UploadUnitExCompletedEventHandler UploadUnitExCompleted;
        
        /// <remarks/>
        public event GetUnitFilesCompletedEventHandler GetUnitFilesCompleted;
        
        /// <remarks/>
        public event DownloadUnitCompletedEventHandler DownloadUnitCompleted;
        
        /// <remarks/>
        public event DownloadUnitDifferenceCompletedEventHandler DownloadUnitDifferenceCompleted;
        
        /// <remarks/>
        public event FinishDownloadCompletedEventHandler FinishDownloadCompleted;
        
        /// <remarks/>
        public event PublishPackageCompletedEventHandler PublishPackageCompleted;
        
        /// <remarks/>
        public event PublishPackageAsync1CompletedEventHandler PublishPackageAsync1Completed;
        
        /// <remarks/>
        public event CheckPublishingStateCompletedEventHandler CheckPublishingStateCompleted;
        
        /// <remarks/>
        public event GetPackageCompletedEventHandler GetPackageCompleted;
        
        /// <remarks/>
        public event CheckAvailableContentCompletedEventHandler CheckAvailableContentCompleted;
        
        /// <remarks/>
        public event CheckAvailableContentExCompletedEventHandler CheckAvailableContentExCompleted;
        
        /// <remarks/>
        public event CheckAvailableContentEx2CompletedEventHandler CheckAvailableContentEx2Completed;
        
        /// <remarks/>
        public event ReplyContentStateCompletedEventHandler ReplyContentStateCompleted;
        
        /// <remarks/>
        public event ReplyContentStateExCompletedEventHandler ReplyContentStateExCompleted;
        
        /// <remarks/>
        public event ScreenshotUploadCompletedEventHandler ScreenshotUploadCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/UploadPackage", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public UploadPackageResult UploadPackage(UploadPackageQuery query) {
            object[] results = this.Invoke("UploadPackage", new object[] {
                        query});
            return ((UploadPackageResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUploadPackage(UploadPackageQuery query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UploadPackage", new object[] {
                        query}, callback, asyncState);
        }
        
        /// <remarks/>
        public UploadPackageResult EndUploadPackage(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((UploadPackageResult)(results[0]));
        }
        
        /// <remarks/>
        public void UploadPackageAsync(UploadPackageQuery query) {
            this.UploadPackageAsync(query, null);
        }
        
        /// <remarks/>
        public void UploadPackageAsync(UploadPackageQuery query, object userState) {
            if ((this.UploadPackageOperationCompleted == null)) {
                this.UploadPackageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUploadPackageOperationCompleted);
            }
            this.InvokeAsync("UploadPackage", new object[] {
                        query}, this.UploadPackageOperationCompleted, userState);
        }
        
        private void OnUploadPackageOperationCompleted(object arg) {
            if ((this.UploadPackageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UploadPackageCompleted(this, new UploadPackageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/UploadUnit", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public RepositoryResult UploadUnit(UploadUnitQuery query) {
            object[] results = this.Invoke("UploadUnit", new object[] {
                        query});
            return ((RepositoryResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUploadUnit(UploadUnitQuery query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UploadUnit", new object[] {
                        query}, callback, asyncState);
        }
        
        /// <remarks/>
        public RepositoryResult EndUploadUnit(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RepositoryResult)(results[0]));
        }
        
        /// <remarks/>
        public void UploadUnitAsync(UploadUnitQuery query) {
            this.UploadUnitAsync(query, null);
        }
        
        /// <remarks/>
        public void UploadUnitAsync(UploadUnitQuery query, object userState) {
            if ((this.UploadUnitOperationCompleted == null)) {
                this.UploadUnitOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUploadUnitOperationCompleted);
            }
            this.InvokeAsync("UploadUnit", new object[] {
                        query}, this.UploadUnitOperationCompleted, userState);
        }
        
        private void OnUploadUnitOperationCompleted(object arg) {
            if ((this.UploadUnitCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UploadUnitCompleted(this, new UploadUnitCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/UploadUnitEx", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public RepositoryResult UploadUnitEx(UploadUnitQueryEx query) {
            object[] results = this.Invoke("UploadUnitEx", new object[] {
                        query});
            return ((RepositoryResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUploadUnitEx(UploadUnitQueryEx query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UploadUnitEx", new object[] {
                        query}, callback, asyncState);
        }
        
        /// <remarks/>
        public RepositoryResult EndUploadUnitEx(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RepositoryResult)(results[0]));
        }
        
        /// <remarks/>
        public void UploadUnitExAsync(UploadUnitQueryEx query) {
            this.UploadUnitExAsync(query, null);
        }
        
        /// <remarks/>
        public void UploadUnitExAsync(UploadUnitQueryEx query, object userState) {
            if ((this.UploadUnitExOperationCompleted == null)) {
                this.UploadUnitExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUploadUnitExOperationCompleted);
            }
            this.InvokeAsync("UploadUnitEx", new object[] {
                        query}, this.UploadUnitExOperationCompleted, userState);
        }
        
        private void OnUploadUnitExOperationCompleted(object arg) {
            if ((this.UploadUnitExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UploadUnitExCompleted(this, new UploadUnitExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/GetUnitFiles", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public UnitFileResult GetUnitFiles(UnitFileQuery query) {
            object[] results = this.Invoke("GetUnitFiles", new object[] {
                        query});
            return ((UnitFileResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUnitFiles(UnitFileQuery query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUnitFiles", new object[] {
                        query}, callback, asyncState);
        }
        
        /// <remarks/>
        public UnitFileResult EndGetUnitFiles(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((UnitFileResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetUnitFilesAsync(UnitFileQuery query) {
            this.GetUnitFilesAsync(query, null);
        }
        
        /// <remarks/>
        public void GetUnitFilesAsync(UnitFileQuery query, object userState) {
            if ((this.GetUnitFilesOperationCompleted == null)) {
                this.GetUnitFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUnitFilesOperationCompleted);
            }
            this.InvokeAsync("GetUnitFiles", new object[] {
                        query}, this.GetUnitFilesOperationCompleted, userState);
        }
        
        private void OnGetUnitFilesOperationCompleted(object arg) {
            if ((this.GetUnitFilesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUnitFilesCompleted(this, new GetUnitFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/DownloadUnit", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public DownloadUnitResult DownloadUnit(DownloadUnitQuery query) {
            object[] results = this.Invoke("DownloadUnit", new object[] {
                        query});
            return ((DownloadUnitResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDownloadUnit(DownloadUnitQuery query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DownloadUnit", new object[] {
                        query}, callback, asyncState);
        }
        
        /// <remarks/>
        public DownloadUnitResult EndDownloadUnit(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DownloadUnitResult)(results[0]));
        }
        
        /// <remarks/>
        public void DownloadUnitAsync(DownloadUnitQuery query) {
            this.DownloadUnitAsync(query, null);
        }
        
        /// <remarks/>
        public void DownloadUnitAsync(DownloadUnitQuery query, object userState) {
            if ((this.DownloadUnitOperationCompleted == null)) {
                this.DownloadUnitOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDownloadUnitOperationCompleted);
            }
            this.InvokeAsync("DownloadUnit", new object[] {
                        query}, this.DownloadUnitOperationCompleted, userState);
        }
        
        private void OnDownloadUnitOperationCompleted(object arg) {
            if ((this.DownloadUnitCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DownloadUnitCompleted(this, new DownloadUnitCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/DownloadUnitDifference", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public DownloadUnitResult DownloadUnitDifference(DownloadUnitQueryEx query) {
            object[] results = this.Invoke("DownloadUnitDifference", new object[] {
                        query});
            return ((DownloadUnitResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDownloadUnitDifference(DownloadUnitQueryEx query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DownloadUnitDifference", new object[] {
                        query}, callback, asyncState);
        }
        
        /// <remarks/>
        public DownloadUnitResult EndDownloadUnitDifference(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DownloadUnitResult)(results[0]));
        }
        
        /// <remarks/>
        public void DownloadUnitDifferenceAsync(DownloadUnitQueryEx query) {
            this.DownloadUnitDifferenceAsync(query, null);
        }
        
        /// <remarks/>
        public void DownloadUnitDifferenceAsync(DownloadUnitQueryEx query, object userState) {
            if ((this.DownloadUnitDifferenceOperationCompleted == null)) {
                this.DownloadUnitDifferenceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDownloadUnitDifferenceOperationCompleted);
            }
            this.InvokeAsync("DownloadUnitDifference", new object[] {
                        query}, this.DownloadUnitDifferenceOperationCompleted, userState);
        }
        
        private void OnDownloadUnitDifferenceOperationCompleted(object arg) {
            if ((this.DownloadUnitDifferenceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DownloadUnitDifferenceCompleted(this, new DownloadUnitDifferenceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/FinishDownload", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public FinishDownloadResult FinishDownload(FinishDownloadQuery query) {
            object[] results = this.Invoke("FinishDownload", new object[] {
                        query});
            return ((FinishDownloadResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginFinishDownload(FinishDownloadQuery query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FinishDownload", new object[] {
                        query}, callback, asyncState);
        }
        
        /// <remarks/>
        public FinishDownloadResult EndFinishDownload(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((FinishDownloadResult)(results[0]));
        }
        
        /// <remarks/>
        public void FinishDownloadAsync(FinishDownloadQuery query) {
            this.FinishDownloadAsync(query, null);
        }
        
        /// <remarks/>
        public void FinishDownloadAsync(FinishDownloadQuery query, object userState) {
            if ((this.FinishDownloadOperationCompleted == null)) {
                this.FinishDownloadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFinishDownloadOperationCompleted);
            }
            this.InvokeAsync("FinishDownload", new object[] {
                        query}, this.FinishDownloadOperationCompleted, userState);
        }
        
        private void OnFinishDownloadOperationCompleted(object arg) {
            if ((this.FinishDownloadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FinishDownloadCompleted(this, new FinishDownloadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/PublishPackage", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public PublishPackageResult PublishPackage(PublishPackageQuery query) {
            object[] results = this.Invoke("PublishPackage", new object[] {
                        query});
            return ((PublishPackageResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPublishPackage(PublishPackageQuery query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PublishPackage", new object[] {
                        query}, callback, asyncState);
        }
        
        /// <remarks/>
        public PublishPackageResult EndPublishPackage(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((PublishPackageResult)(results[0]));
        }
        
        /// <remarks/>
        public void PublishPackageAsync(PublishPackageQuery query) {
            this.PublishPackageAsync(query, null);
        }
        
        /// <remarks/>
        public void PublishPackageAsync(PublishPackageQuery query, object userState) {
            if ((this.PublishPackageOperationCompleted == null)) {
                this.PublishPackageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPublishPackageOperationCompleted);
            }
            this.InvokeAsync("PublishPackage", new object[] {
                        query}, this.PublishPackageOperationCompleted, userState);
        }
        
        private void OnPublishPackageOperationCompleted(object arg) {
            if ((this.PublishPackageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PublishPackageCompleted(this, new PublishPackageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/PublishPackageAsync", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped, RequestElementName="PublishPackageAsync", ResponseElementName="PublishPackageAsyncResponse")]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        [System.Web.Services.WebMethodAttribute(MessageName="PublishPackageAsync1")]
        public PublishPackageAsyncResult PublishPackageAsync(PublishPackageAsyncQuery query) {
            object[] results = this.Invoke("PublishPackageAsync1", new object[] {
                        query});
            return ((PublishPackageAsyncResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPublishPackageAsync1(PublishPackageAsyncQuery query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PublishPackageAsync1", new object[] {
                        query}, callback, asyncState);
        }
        
        /// <remarks/>
        public PublishPackageAsyncResult EndPublishPackageAsync1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((PublishPackageAsyncResult)(results[0]));
        }
        
        /// <remarks/>
        public void PublishPackageAsync1Async(PublishPackageAsyncQuery query) {
            this.PublishPackageAsync1Async(query, null);
        }
        
        /// <remarks/>
        public void PublishPackageAsync1Async(PublishPackageAsyncQuery query, object userState) {
            if ((this.PublishPackageAsync1OperationCompleted == null)) {
                this.PublishPackageAsync1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnPublishPackageAsync1OperationCompleted);
            }
            this.InvokeAsync("PublishPackageAsync1", new object[] {
                        query}, this.PublishPackageAsync1OperationCompleted, userState);
        }
        
        private void OnPublishPackageAsync1OperationCompleted(object arg) {
            if ((this.PublishPackageAsync1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PublishPackageAsync1Completed(this, new PublishPackageAsync1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/CheckPublishingState", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public CheckPublishingStateResult CheckPublishingState(CheckPublishingStateQuery query) {
            object[] results = this.Invoke("CheckPublishingState", new object[] {
                        query});
            return ((CheckPublishingStateResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCheckPublishingState(CheckPublishingStateQuery query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckPublishingState", new object[] {
                        query}, callback, asyncState);
        }
        
        /// <remarks/>
        public CheckPublishingStateResult EndCheckPublishingState(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CheckPublishingStateResult)(results[0]));
        }
        
        /// <remarks/>
        public void CheckPublishingStateAsync(CheckPublishingStateQuery query) {
            this.CheckPublishingStateAsync(query, null);
        }
        
        /// <remarks/>
        public void CheckPublishingStateAsync(CheckPublishingStateQuery query, object userState) {
            if ((this.CheckPublishingStateOperationCompleted == null)) {
                this.CheckPublishingStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckPublishingStateOperationCompleted);
            }
            this.InvokeAsync("CheckPublishingState", new object[] {
                        query}, this.CheckPublishingStateOperationCompleted, userState);
        }
        
        private void OnCheckPublishingStateOperationCompleted(object arg) {
            if ((this.CheckPublishingStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckPublishingStateCompleted(this, new CheckPublishingStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/GetPackage", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public GetPackageResult GetPackage(GetPackageQuery query) {
            object[] results = this.Invoke("GetPackage", new object[] {
                        query});
            return ((GetPackageResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetPackage(GetPackageQuery query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPackage", new object[] {
                        query}, callback, asyncState);
        }
        
        /// <remarks/>
        public GetPackageResult EndGetPackage(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetPackageResult)(results[0]));
        }
        
        /// <remarks/>
        public void GetPackageAsync(GetPackageQuery query) {
            this.GetPackageAsync(query, null);
        }
        
        /// <remarks/>
        public void GetPackageAsync(GetPackageQuery query, object userState) {
            if ((this.GetPackageOperationCompleted == null)) {
                this.GetPackageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPackageOperationCompleted);
            }
            this.InvokeAsync("GetPackage", new object[] {
                        query}, this.GetPackageOperationCompleted, userState);
        }
        
        private void OnGetPackageOperationCompleted(object arg) {
            if ((this.GetPackageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPackageCompleted(this, new GetPackageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/CheckAvailableContent", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public CheckAvailableContentResult CheckAvailableContent(CheckAvailableContentQuery query) {
            object[] results = this.Invoke("CheckAvailableContent", new object[] {
                        query});
            return ((CheckAvailableContentResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCheckAvailableContent(CheckAvailableContentQuery query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckAvailableContent", new object[] {
                        query}, callback, asyncState);
        }
        
        /// <remarks/>
        public CheckAvailableContentResult EndCheckAvailableContent(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CheckAvailableContentResult)(results[0]));
        }
        
        /// <remarks/>
        public void CheckAvailableContentAsync(CheckAvailableContentQuery query) {
            this.CheckAvailableContentAsync(query, null);
        }
        
        /// <remarks/>
        public void CheckAvailableContentAsync(CheckAvailableContentQuery query, object userState) {
            if ((this.CheckAvailableContentOperationCompleted == null)) {
                this.CheckAvailableContentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckAvailableContentOperationCompleted);
            }
            this.InvokeAsync("CheckAvailableContent", new object[] {
                        query}, this.CheckAvailableContentOperationCompleted, userState);
        }
        
        private void OnCheckAvailableContentOperationCompleted(object arg) {
            if ((this.CheckAvailableContentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckAvailableContentCompleted(this, new CheckAvailableContentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/CheckAvailableContentEx", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("result")]
        public CheckAvailableContentResultEx[] CheckAvailableContentEx(CheckAvailableContentQuery query) {
            object[] results = this.Invoke("CheckAvailableContentEx", new object[] {
                        query});
            return ((CheckAvailableContentResultEx[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCheckAvailableContentEx(CheckAvailableContentQuery query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckAvailableContentEx", new object[] {
                        query}, callback, asyncState);
        }
        
        /// <remarks/>
        public CheckAvailableContentResultEx[] EndCheckAvailableContentEx(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CheckAvailableContentResultEx[])(results[0]));
        }
        
        /// <remarks/>
        public void CheckAvailableContentExAsync(CheckAvailableContentQuery query) {
            this.CheckAvailableContentExAsync(query, null);
        }
        
        /// <remarks/>
        public void CheckAvailableContentExAsync(CheckAvailableContentQuery query, object userState) {
            if ((this.CheckAvailableContentExOperationCompleted == null)) {
                this.CheckAvailableContentExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckAvailableContentExOperationCompleted);
            }
            this.InvokeAsync("CheckAvailableContentEx", new object[] {
                        query}, this.CheckAvailableContentExOperationCompleted, userState);
        }
        
        private void OnCheckAvailableContentExOperationCompleted(object arg) {
            if ((this.CheckAvailableContentExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckAvailableContentExCompleted(this, new CheckAvailableContentExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/CheckAvailableContentEx2", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("result")]
        public CheckAvailableContentResultEx2[] CheckAvailableContentEx2(CheckAvailableContentQuery query) {
            object[] results = this.Invoke("CheckAvailableContentEx2", new object[] {
                        query});
            return ((CheckAvailableContentResultEx2[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCheckAvailableContentEx2(CheckAvailableContentQuery query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckAvailableContentEx2", new object[] {
                        query}, callback, asyncState);
        }
        
        /// <remarks/>
        public CheckAvailableContentResultEx2[] EndCheckAvailableContentEx2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CheckAvailableContentResultEx2[])(results[0]));
        }
        
        /// <remarks/>
        public void CheckAvailableContentEx2Async(CheckAvailableContentQuery query) {
            this.CheckAvailableContentEx2Async(query, null);
        }
        
        /// <remarks/>
        public void CheckAvailableContentEx2Async(CheckAvailableContentQuery query, object userState) {
            if ((this.CheckAvailableContentEx2OperationCompleted == null)) {
                this.CheckAvailableContentEx2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckAvailableContentEx2OperationCompleted);
            }
            this.InvokeAsync("CheckAvailableContentEx2", new object[] {
                        query}, this.CheckAvailableContentEx2OperationCompleted, userState);
        }
        
        private void OnCheckAvailableContentEx2OperationCompleted(object arg) {
            if ((this.CheckAvailableContentEx2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckAvailableContentEx2Completed(this, new CheckAvailableContentEx2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/ReplyContentState", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public ReplyContentStateResult ReplyContentState(ReplyContentStateQuery query) {
            object[] results = this.Invoke("ReplyContentState", new object[] {
                        query});
            return ((ReplyContentStateResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReplyContentState(ReplyContentStateQuery query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReplyContentState", new object[] {
                        query}, callback, asyncState);
        }
        
        /// <remarks/>
        public ReplyContentStateResult EndReplyContentState(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReplyContentStateResult)(results[0]));
        }
        
        /// <remarks/>
        public void ReplyContentStateAsync(ReplyContentStateQuery query) {
            this.ReplyContentStateAsync(query, null);
        }
        
        /// <remarks/>
        public void ReplyContentStateAsync(ReplyContentStateQuery query, object userState) {
            if ((this.ReplyContentStateOperationCompleted == null)) {
                this.ReplyContentStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReplyContentStateOperationCompleted);
            }
            this.InvokeAsync("ReplyContentState", new object[] {
                        query}, this.ReplyContentStateOperationCompleted, userState);
        }
        
        private void OnReplyContentStateOperationCompleted(object arg) {
            if ((this.ReplyContentStateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReplyContentStateCompleted(this, new ReplyContentStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/ReplyContentStateEx", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public ReplyContentStateResult ReplyContentStateEx(ReplyContentStateQuery query, bool flNextContentState) {
            object[] results = this.Invoke("ReplyContentStateEx", new object[] {
                        query,
                        flNextContentState});
            return ((ReplyContentStateResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReplyContentStateEx(ReplyContentStateQuery query, bool flNextContentState, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReplyContentStateEx", new object[] {
                        query,
                        flNextContentState}, callback, asyncState);
        }
        
        /// <remarks/>
        public ReplyContentStateResult EndReplyContentStateEx(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ReplyContentStateResult)(results[0]));
        }
        
        /// <remarks/>
        public void ReplyContentStateExAsync(ReplyContentStateQuery query, bool flNextContentState) {
            this.ReplyContentStateExAsync(query, flNextContentState, null);
        }
        
        /// <remarks/>
        public void ReplyContentStateExAsync(ReplyContentStateQuery query, bool flNextContentState, object userState) {
            if ((this.ReplyContentStateExOperationCompleted == null)) {
                this.ReplyContentStateExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReplyContentStateExOperationCompleted);
            }
            this.InvokeAsync("ReplyContentStateEx", new object[] {
                        query,
                        flNextContentState}, this.ReplyContentStateExOperationCompleted, userState);
        }
        
        private void OnReplyContentStateExOperationCompleted(object arg) {
            if ((this.ReplyContentStateExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReplyContentStateExCompleted(this, new ReplyContentStateExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://evberia.com/ClientManager/ScreenshotUpload", RequestNamespace="http://evberia.com/ClientManager/", ResponseNamespace="http://evberia.com/ClientManager/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public ScreenshotUploadResult ScreenshotUpload(ScreenshotUploadQuery query) {
            object[] results = this.Invoke("ScreenshotUpload", new object[] {
                        query});
            return ((ScreenshotUploadResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginScreenshotUpload(ScreenshotUploadQuery query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ScreenshotUpload", new object[] {
                        query}, callback, asyncState);
        }
        
        /// <remarks/>
        public ScreenshotUploadResult EndScreenshotUpload(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ScreenshotUploadResult)(results[0]));
        }
        
        /// <remarks/>
        public void ScreenshotUploadAsync(ScreenshotUploadQuery query) {
            this.ScreenshotUploadAsync(query, null);
        }
        
        /// <remarks/>
        public void ScreenshotUploadAsync(ScreenshotUploadQuery query, object userState) {
            if ((this.ScreenshotUploadOperationCompleted == null)) {
                this.ScreenshotUploadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnScreenshotUploadOperationCompleted);
            }
            this.InvokeAsync("ScreenshotUpload", new object[] {
                        query}, this.ScreenshotUploadOperationCompleted, userState);
        }
        
        private void OnScreenshotUploadOperationCompleted(object arg) {
            if ((this.ScreenshotUploadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ScreenshotUploadCompleted(this, new ScreenshotUploadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}

#pragma warning restore 1591
