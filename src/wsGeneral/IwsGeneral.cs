namespace wsGeneral {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://telroria.com/", ConfigurationName="wsGeneral.IwsGeneral")]
    public interface IwsGeneral {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telroria.com/IwsGeneral/wsCheckVersion", ReplyAction="http://telroria.com/IwsGeneral/wsCheckVersionResponse")]
        string wsCheckVersion(string RegNo, ref string CurrentVerNo, ref string ftpPath, string UserID, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telroria.com/IwsGeneral/wsVersionUpdate", ReplyAction="http://telroria.com/IwsGeneral/wsVersionUpdateResponse")]
        bool wsVersionUpdate(string RegNo, string CurrentVerNo, string UserID, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telroria.com/IwsGeneral/wsCheckUpdates", ReplyAction="http://telroria.com/IwsGeneral/wsCheckUpdatesResponse")]
        System.Data.DataSet wsCheckUpdates(string RegNo, bool IsProcessed, string UserID, string Password, string RegName, string RegAddress, string RegStation, long BranchNo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telroria.com/IwsGeneral/wsSetUpdateProcessed", ReplyAction="http://telroria.com/IwsGeneral/wsSetUpdateProcessedResponse")]
        void wsSetUpdateProcessed(long PKID, string UserID, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telroria.com/IwsGeneral/wsUpdateDownloadLastPatch", ReplyAction="http://telroria.com/IwsGeneral/wsUpdateDownloadLastPatchResponse")]
        void wsUpdateDownloadLastPatch(string RegNo, string OperatingSystem, string UserID, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telroria.com/IwsGeneral/wsDownloaddbsys", ReplyAction="http://telroria.com/IwsGeneral/wsDownloaddbsysResponse")]
        string wsDownloaddbsys(string UserID, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telroria.com/IwsGeneral/wsSetAddData", ReplyAction="http://telroria.com/IwsGeneral/wsSetAddDataResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(string[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void wsSetAddData(string spName, string[] paramArr, object[] valueArr, string UserID, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telroria.com/IwsGeneral/wsGetDataset", ReplyAction="http://telroria.com/IwsGeneral/wsGetDatasetResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(string[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        System.Data.DataSet wsGetDataset(string spName, string[] paramArr, object[] valueArr, string UserID, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telroria.com/IwsGeneral/wsSupportCenterSave", ReplyAction="http://telroria.com/IwsGeneral/wsSupportCenterSaveResponse")]
        bool wsSupportCenterSave(string RegNo, long BranchNo, System.Data.DataSet dsData, string UserName, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telroria.com/IwsGeneral/wsSupportCenterGet", ReplyAction="http://telroria.com/IwsGeneral/wsSupportCenterGetResponse")]
        System.Data.DataSet wsSupportCenterGet(string RegNo, long BranchNo, string UserName, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telroria.com/IwsGeneral/wsGetClientDetail", ReplyAction="http://telroria.com/IwsGeneral/wsGetClientDetail")]
        System.Data.DataSet wsGetClientDetail(string RegNo, string UserName, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telroria.com/IwsGeneral/wsSetClientDetail", ReplyAction="http://telroria.com/IwsGeneral/wsSetClientDetail")]
        long wsSetClientDetail(string RegNo, System.Data.DataSet dsClientInfo, string UserName, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telroria.com/IwsGeneral/wsCMSEwayReg", ReplyAction="http://telroria.com/IwsGeneral/wsCMSEwayReg")]
        string wsCMSEwayReg(string GSTIN, string RegNo, string UserID, string UserName, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telroria.com/IwsGeneral/wsUploadFormData", ReplyAction="http://telroria.com/IwsGeneral/wsUploadFormData")]
        string wsUploadFormData(string UserName, string Password, string RegNo, string FormDesc, string FormID, string RegKey, string RegName, string RegAddress, string RegStation, long BranchNo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telroria.com/IwsGeneral/wsGetClientIntgPWD", ReplyAction="http://telroria.com/IwsGeneral/wsGetClientIntgPWD")]
        string wsGetClientIntgPWD(string RegNo, string PasswordFor, string UserName, string Password);
    }
}
