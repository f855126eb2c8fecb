/*
 * Compares the captcha value the client typed with the value held on the server, and reports a
 * mismatch by throwing a CAPTCHAERROR cBLException.
 */
namespace sellaRel.nTools
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using quateBex;
    using sellaRel;

    /// <summary>Represents the sellaRel.nTools.Captcha.</summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Not error at this moment.")]
    public class Captcha
    {
        [DataMember]
        public string ClientCaptcha { get; set; }
        [DataMember]
        public string Prefix { get; set; }
        public string ServerCaptcha { get; set; }

        /// <summary>
        /// Returns true or throws, never false. The comparison is ordinal and case-sensitive. A
        /// null ServerCaptcha is rejected even when ClientCaptcha is also null.
        /// </summary>
        public bool ValidateCaptcha()
        {
            if (this.ServerCaptcha == null)
            {
                throw new sellaRel.nBlExceptions.cBLException("Captcha is wrong value.", sellaRel.nBlExceptions.ExceptionCode.CAPTCHAERROR);
            }
            if (this.ServerCaptcha != this.ClientCaptcha)
            {
                throw new sellaRel.nBlExceptions.cBLException("Captcha is wrong value.", sellaRel.nBlExceptions.ExceptionCode.CAPTCHAERROR);
            }
            return true;
        }
    }
}
