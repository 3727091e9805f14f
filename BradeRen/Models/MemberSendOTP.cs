/*
 * Status envelope for a send-one-time-password request; its result list holds entries carrying a
 * mobile number identifier.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemberSendOTP
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemberSendOTPReturnObject> ReturnObject { get; set; }
        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }
}
