/*
 * Builds a computed NameToPrint column whose expression appends address, station, pincode and
 * phone fields to a party name, each only when its flag is set. The flags start from the global
 * SystemDef at construction and are public. Callers can therefore change them before
 * SetExpression, which reads them at call time.
 */
using System.ComponentModel;
using BrironexDataControls;

namespace BL.Custom_Controls
{
    public class dcNameToPrint : BrironexDataColumn
    {
        #region Variables
        public bool AddressToPrint = false;
        public bool StationToPrint = false;
        public bool PincodeToPrint = false;
        public bool Phone1ToPrint = false;
        public bool Phone2ToPrint = false;
        private IContainer components = null;
        #endregion

        #region Constructors
        public dcNameToPrint()
        {
            InitializeComponent();

            this.AddressToPrint = SystemClass.General.objSystemDef.AddressToPrint;
            this.StationToPrint = SystemClass.General.objSystemDef.StationToPrint;
            this.PincodeToPrint = SystemClass.General.objSystemDef.PincodeToPrint;
            this.Phone1ToPrint = SystemClass.General.objSystemDef.Phone1ToPrint;
            this.Phone2ToPrint = SystemClass.General.objSystemDef.Phone2ToPrint;
        }
        #endregion

        #region Public Method
        public void SetExpression(string PartyName)
        {
            base.ColumnName = "NameToPrint";
            // PartyName is appended unquoted, so it must already be expression text such as a
            // column name. With only AddressToPrint set and PartyName "Name", the result is Name
            // followed by the IIF fragment for Address.
            string mstrString = PartyName;
            // Each IIF fragment adds nothing when its field is null or empty; otherwise it adds
            // the value with a space or a label in front.
            if (this.AddressToPrint)
                mstrString += "  + IIF(ISNULL(Address,'')='' , '' , ' '+ Address)";
            if (this.StationToPrint)
                mstrString += " +  IIF(ISNULL(Station,'')='' , '' ,  ' '+Station)";
            if (this.PincodeToPrint)
                mstrString += " + IIF(ISNULL(Pincode,'')='' , '' ,  ' -'+Pincode)";
            if (this.Phone1ToPrint)
                mstrString += " + IIF(ISNULL(Phone1,'')='' , '' ,  ' Phone no-'+Phone1)";
            if (this.Phone2ToPrint)
                mstrString += " + IIF(ISNULL(Phone2,'')='' , '' ,  ' Mobile No-'+Phone2)";

            base.Expression =mstrString;
        }
        #endregion

        #region Component
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
        #endregion
    }
}
