/*
 * Carries a member's birth date, marital status, address, city, state, email, contact details,
 * card number and a Credentials object. DOB is not nullable, so it is DateTime.MinValue when
 * unset.
 */
using System;
using BradeRen.Utilities;

namespace BradeRen.Model
{
    public class MemberDetailsModel
    {
        public DateTime DOB { get; set; }
        public string SocialMaritalStatus { get; set; }
        public string MemberAddress { get; set; }
        public string MemberCity { get; set; }
        public string MemberState { get; set; }
        public string MemberEmail { get; set; }
        public string MemberContactDetails { get; set; }
        public string CardNo { get; set; }
        public Credentials Credentials { get; set; }
    }
}
