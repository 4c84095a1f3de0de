#pragma warning disable 1591

// The completion delegates and event arguments of the FileService proxy's ...Async methods (FileService.cs).
namespace evberia.ClientManager.ContentRepository.FileServiceNet {
    
    /// <remarks/>
    public delegate void UploadPackageCompletedEventHandler(object sender, UploadPackageCompletedEventArgs e);
    
    /// <remarks/>
    public class UploadPackageCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal UploadPackageCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public UploadPackageResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((UploadPackageResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void UploadUnitCompletedEventHandler(object sender, UploadUnitCompletedEventArgs e);
    
    /// <remarks/>
    public class UploadUnitCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal UploadUnitCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public RepositoryResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RepositoryResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void UploadUnitExCompletedEventHandler(object sender, UploadUnitExCompletedEventArgs e);
    
    /// <remarks/>
    public class UploadUnitExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal UploadUnitExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public RepositoryResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RepositoryResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void GetUnitFilesCompletedEventHandler(object sender, GetUnitFilesCompletedEventArgs e);
    
    /// <remarks/>
    public class GetUnitFilesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetUnitFilesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public UnitFileResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((UnitFileResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void DownloadUnitCompletedEventHandler(object sender, DownloadUnitCompletedEventArgs e);
    
    /// <remarks/>
    public class DownloadUnitCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal DownloadUnitCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public DownloadUnitResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((DownloadUnitResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void DownloadUnitDifferenceCompletedEventHandler(object sender, DownloadUnitDifferenceCompletedEventArgs e);
    
    /// <remarks/>
    public class DownloadUnitDifferenceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal DownloadUnitDifferenceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public DownloadUnitResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((DownloadUnitResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void FinishDownloadCompletedEventHandler(object sender, FinishDownloadCompletedEventArgs e);
    
    /// <remarks/>
    public class FinishDownloadCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal FinishDownloadCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public FinishDownloadResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((FinishDownloadResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void PublishPackageCompletedEventHandler(object sender, PublishPackageCompletedEventArgs e);
    
    /// <remarks/>
    public class PublishPackageCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal PublishPackageCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public PublishPackageResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((PublishPackageResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void PublishPackageAsync1CompletedEventHandler(object sender, PublishPackageAsync1CompletedEventArgs e);
    
    /// <remarks/>
    public class PublishPackageAsync1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal PublishPackageAsync1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public PublishPackageAsyncResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((PublishPackageAsyncResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void CheckPublishingStateCompletedEventHandler(object sender, CheckPublishingStateCompletedEventArgs e);
    
    /// <remarks/>
    public class CheckPublishingStateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CheckPublishingStateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public CheckPublishingStateResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CheckPublishingStateResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void GetPackageCompletedEventHandler(object sender, GetPackageCompletedEventArgs e);
    
    /// <remarks/>
    public class GetPackageCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetPackageCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public GetPackageResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetPackageResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void CheckAvailableContentCompletedEventHandler(object sender, CheckAvailableContentCompletedEventArgs e);
    
    /// <remarks/>
    public class CheckAvailableContentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CheckAvailableContentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public CheckAvailableContentResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CheckAvailableContentResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void CheckAvailableContentExCompletedEventHandler(object sender, CheckAvailableContentExCompletedEventArgs e);
    
    /// <remarks/>
    public class CheckAvailableContentExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CheckAvailableContentExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public CheckAvailableContentResultEx[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CheckAvailableContentResultEx[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void CheckAvailableContentEx2CompletedEventHandler(object sender, CheckAvailableContentEx2CompletedEventArgs e);
    
    /// <remarks/>
    public class CheckAvailableContentEx2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CheckAvailableContentEx2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public CheckAvailableContentResultEx2[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CheckAvailableContentResultEx2[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void ReplyContentStateCompletedEventHandler(object sender, ReplyContentStateCompletedEventArgs e);
    
    /// <remarks/>
    public class ReplyContentStateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ReplyContentStateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ReplyContentStateResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReplyContentStateResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void ReplyContentStateExCompletedEventHandler(object sender, ReplyContentStateExCompletedEventArgs e);
    
    /// <remarks/>
    public class ReplyContentStateExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ReplyContentStateExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ReplyContentStateResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ReplyContentStateResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void ScreenshotUploadCompletedEventHandler(object sender, ScreenshotUploadCompletedEventArgs e);
    
    /// <remarks/>
    public class ScreenshotUploadCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ScreenshotUploadCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ScreenshotUploadResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ScreenshotUploadResult)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
