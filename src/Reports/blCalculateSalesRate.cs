/*
 * Declares a report class that adds nothing beyond what it inherits from blReports.
 */
using BrironexDataControls;
using SystemClass;

namespace BL.Reports
{
    class blCalculateSalesRate : blReports
    {
        public blCalculateSalesRate()
        { }
    }
}
