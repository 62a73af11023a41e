/*
 * Holds the input values for a user record as plain auto-properties, with no logic or checks.
 * Action is a free string. The integer fields UserID, CreatedBy and Status default to zero when
 * they are not set. The string fields default to null.
 */
using System;

namespace QuadeLor
{
    public class AdminUsers_Input
    {
        public string Action { get; set; }

        public int UserID { get; set; }
        public string Lids { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string TranPassword { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public string ConPerName { get; set; }
        public string MobileNo { get; set; }
        public string StatusDisplay { get; set; }
        public string AddedOn { get; set; }
        public string SessionID { get; set; }
        public string IPAddress { get; set; }

        public int CreatedBy { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// usertype is a string, unlike the integer Status beside it.
        /// </summary>
        public string usertype { get; set; }

    }
}
