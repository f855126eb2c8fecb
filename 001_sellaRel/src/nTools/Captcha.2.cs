/*
 * Holds the captcha answer sent by the client and the expected value kept on the server, and
 * checks that they match.
 */
namespace sellaRel.nTools
{
    using System.Runtime.Serialization;

    using sellaRel.nBlExceptions;
    using clEnum;

    using quateBex;

    public class Captcha
    {
        #region Fields

        private string clientCaptcha;
        private string prefix;
        private string serverCaptcha;

        #endregion

        #region Public Properties

        [DataMember]
        public string ClientCaptcha
        {
            get
            {
                return this.clientCaptcha;
            }

            set
            {
                this.clientCaptcha = value;
            }
        }

        [DataMember]
        public string Prefix
        {
            get
            {
                return this.prefix;
            }

            set
            {
                this.prefix = value;
            }
        }

        /// <summary>
        /// Unlike the other two properties, this one has no DataMember.
        /// </summary>
        public string ServerCaptcha
        {
            get
            {
                return this.serverCaptcha;
            }

            set
            {
                this.serverCaptcha = value;
            }
        }

        #endregion

        #region Class Methods and Functions

        /// <summary>
        /// Returns true on a match and otherwise throws cBLException with ExceptionCode.Code3, so
        /// it never returns false. The comparison is ordinal and case-sensitive, a null
        /// ServerCaptcha always fails, and Prefix plays no part in the check.
        /// </summary>
        public bool ValidateCaptcha()
        {
            if (this.ServerCaptcha == null || this.ServerCaptcha != this.ClientCaptcha)
            {
                throw new cBLException("Captcha is wrong value.", ExceptionCode.Code3);
            }

            return true;
        }
        #endregion
    }
}
