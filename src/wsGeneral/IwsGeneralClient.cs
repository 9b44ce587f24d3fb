namespace wsGeneral {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Data;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class IwsGeneralClient : System.ServiceModel.ClientBase<IwsGeneral>, IwsGeneral {
        
        public IwsGeneralClient() {
        }
        
        public IwsGeneralClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string wsCheckVersion(string RegNo, ref string CurrentVerNo, ref string ftpPath, string UserID, string Password) {
            return base.Channel.wsCheckVersion(RegNo, ref CurrentVerNo, ref ftpPath, UserID, Password);
        }
        
        public bool wsVersionUpdate(string RegNo, string CurrentVerNo, string UserID, string Password) {
            return base.Channel.wsVersionUpdate(RegNo, CurrentVerNo, UserID, Password);
        }
        
        public System.Data.DataSet wsCheckUpdates(string RegNo, bool IsProcessed, string UserID, string Password, string RegName, string RegAddress, string RegStation, long BranchNo) {
            return base.Channel.wsCheckUpdates(RegNo, IsProcessed, UserID, Password, RegName, RegAddress, RegStation, BranchNo);
        }
        
        public void wsUpdateDownloadLastPatch(string RegNo, string OperatingSystem, string UserID, string Password) {
            base.Channel.wsUpdateDownloadLastPatch(RegNo, OperatingSystem, UserID, Password);
        }
        
        public void wsSetUpdateProcessed(long PKID, string UserID, string Password) {
            base.Channel.wsSetUpdateProcessed(PKID, UserID, Password);
        }
        
        public string wsDownloaddbsys(string UserID, string Password) {
            return base.Channel.wsDownloaddbsys(UserID, Password);
        }
        
        public void wsSetAddData(string spName, string[] paramArr, object[] valueArr, string UserID, string Password) {
            base.Channel.wsSetAddData(spName, paramArr, valueArr, UserID, Password);
        }
        
        public System.Data.DataSet wsGetDataset(string spName, string[] paramArr, object[] valueArr, string UserID, string Password) {
            return base.Channel.wsGetDataset(spName, paramArr, valueArr, UserID, Password);
        }
        
        public bool wsSupportCenterSave(string RegNo, long BranchNo, System.Data.DataSet dsData, string UserName, string Password) {
            return base.Channel.wsSupportCenterSave(RegNo, BranchNo, dsData, UserName, Password);
        }
        
        public System.Data.DataSet wsSupportCenterGet(string RegNo, long BranchNo, string UserName, string Password) {
            return base.Channel.wsSupportCenterGet(RegNo, BranchNo, UserName, Password);
        }
        
        public System.Data.DataSet wsGetClientDetail(string RegNo, string UserName, string Password) {
            return base.Channel.wsGetClientDetail(RegNo, UserName, Password);
        }
        
        public long wsSetClientDetail(string RegNo, System.Data.DataSet dsClientInfo, string UserName, string Password) {
            return base.Channel.wsSetClientDetail(RegNo, dsClientInfo, UserName, Password);
        }
        
        public string wsCMSEwayReg(string GSTIN, string RegNo, string UserID, string UserName, string Password) {
            return base.Channel.wsCMSEwayReg(GSTIN, RegNo, UserID, UserName, Password);
        }
        
        public string wsUploadFormData(string UserName, string Password, string RegNo, string FormDesc, string FormID, string RegKey, string RegName, string RegAddress, string RegStation, long BranchNo) {
            return base.Channel.wsUploadFormData(UserName, Password, RegNo, FormDesc, FormID, RegKey, RegName, RegAddress, RegStation, BranchNo);
        }
        
        public string wsGetClientIntgPWD(string RegNo, string PasswordFor, string UserName, string Password) {
            return base.Channel.wsGetClientIntgPWD(RegNo, PasswordFor, UserName, Password);
        }
    }
}
