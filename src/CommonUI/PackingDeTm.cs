namespace BL.CommonUI
{
    /// <summary>
    /// Form tags (FKFormID) of the packing and tax setup masters; a master stores its tag in its
    /// DataSet's "Tag" property to find the user's rights and to mark its log entries.
    /// </summary>
    internal enum PackingDeTm
    {
        // The tax master is the form that the tax import names too.
        Tax = (int)SystemClass.General.MainsTagId.Tax,
        UnitDef = 208,
        Tray = 211,
        Status = 214
    }
}
