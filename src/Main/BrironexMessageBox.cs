/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using System.IO.IsolatedStorage;
namespace BL.Main
{
    class BrironexMessageBox
    {        
        public BrironexMessageBox()
        {
        }
    }
}
