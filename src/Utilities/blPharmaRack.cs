using SystemClass;

namespace BL.Utilities
{
    /// <summary>
    /// Stand-in for the Pharmarack portal integration, whose host this program cannot reach: the mail/SMS
    /// schedule master calls it after saving a schedule of one of the Pharmarack forms, so that the
    /// portal gets the new schedule settings. Here nothing is sent.
    /// </summary>
    class blPharmaRack : blBase
    {
        public blPharmaRack(string ConnectionString, SystemClass.SystemDef objSystemDef, SystemClass.ReturnTypes objReturnTypes)
            : base(ConnectionString, objSystemDef, objReturnTypes)
        {
        }

        public void blExportSettings()
        {
        }
    }
}
