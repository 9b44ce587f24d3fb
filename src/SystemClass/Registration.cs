using System;

namespace SystemClass
{
    /// <summary>
    /// The registration-password rules of the licensed add-ons (TCS, TDS, the partner
    /// integrations). Their algorithm is the maker's and is not part of this program, so no
    /// password is ever generated and every password is refused: each add-on stays locked until a
    /// real licence check is supplied.
    /// </summary>
    internal static class Registration
    {
        /// <summary>The password an add-on would need; none can be made here, so it is "".</summary>
        public static string GeneratePassword(string RegSrNo, string RegTo, string RegAddress, string RegStation, string Key,
            string NoOfUsers, string Product, string ExtraFlags, DateTime ValidTill, string NoOfMonths, DateTime DueDate,
            string RegBrand = "", string MasterRegSrNo = "", string ProductName = "", bool IsMaster = false)
        {
            return "";
        }

        /// <summary>Whether the password unlocks the add-on: always false (see the class remarks).</summary>
        public static bool CheckPassword(string Password, string RegSrNo, string RegTo, string RegAddress, string RegStation, string RegKey,
            string NoOfUsers, string Product, string ExtraFlags, object ValidTill, string NoOfLocations, object DueDate,
            string RegBrand, string MasterRegSrNo, string ProductName, bool IsMaster)
        {
            return false;
        }
    }
}
