namespace ERP.Data.ViewModel.Transaction
{
    /// <summary>
    /// Which buttons of an entry's form are on, and whether the entry is locked and why
    /// (blTran.SetDefaultButtons, SetUserRights, SetEditRights).
    /// </summary>
    public class EditRights
    {
        public bool IsNewButton { get; set; }
        public bool IsSaveButton { get; set; }
        public bool IsSaveAsDraftButton { get; set; }
        public bool IsPreviewButton { get; set; }
        public bool IsPrintButton { get; set; }
        public bool IsBrowseButton { get; set; }
        public bool IsCancelButton { get; set; }
        public bool IsDeleteButton { get; set; }
        public bool IsConvertToDraftButton { get; set; }
        public bool IsRecallButton { get; set; }
        public bool IsOpenVoucherButton { get; set; }
        public bool AllowLockedSave { get; set; }
        public bool AllowSaveBeforePrint { get; set; }
        public bool IsLocked { get; set; }
        public string LockDesc { get; set; }
    }
}
