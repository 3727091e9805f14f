/*
 * Request and response shapes for the forgot-password calls: sending an OTP to a mobile number,
 * validating the OTP, and setting a new password. Each *Para class is what gets sent. Each
 * response wraps a status code, an error message, a list of TokenID/UserID results and paging
 * fields, and those ids match the fields that the next call's Para expects.
 */
using System.Collections.Generic;

namespace BradeRen.Models
{
    public class MemForgotPwdSendOTP
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        /// <summary>
        /// A list, so callers read the token and user id from an element rather than from the
        /// response itself.
        /// </summary>
        public List<MemForgotPwdSendOTPReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemForgotPwdSendOTPReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
    }

    public class MemForgotPwdSendOTPPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharMobileNumber { get; set; }
    }

    public class MemForgotPwdValidateOTP
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemForgotPwdValidateOTPReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemForgotPwdValidateOTPReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
    }

    public class MemForgotPwdValidateOTPPara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        /// <summary>
        /// Same names as the TokenID and UserID in the send-OTP result.
        /// </summary>
        public string VCharUserID { get; set; }
        public string VCharMobileNumber { get; set; }
        public string VCharOTP { get; set; }
    }

    public class MemForgotPwdUpdate
    {
        public int StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public List<MemForgotPwdUpdateReturnObject> ReturnObject { get; set; }

        public bool IsNextPageExists { get; set; }
        public string NextPageLink { get; set; }
    }

    public class MemForgotPwdUpdateReturnObject
    {
        public string TokenID { get; set; }
        public string UserID { get; set; }
    }

    public class MemForgotPwdUpdatePara
    {
        public string VCharDeviceID { get; set; }
        public string VCharTokenID { get; set; }
        public string VCharUserID { get; set; }
        public string VCharPassword { get; set; }
    }
}
