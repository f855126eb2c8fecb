/*
 * Fills a byte buffer of the requested length from a cryptographic random number generator and
 * turns those bytes into a string with Common.Convert. One generator is created per instance and
 * reused on every call.
 */
using System;
using System.CodeDom.Compiler;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Security.Cryptography;

namespace Eltelix.DataSecurity {
	public class RandomnessProvider : IBBRandomnessProvider
	{
		private RNGCryptoServiceProvider _provider;

		public RandomnessProvider()
		{
            _provider = new RNGCryptoServiceProvider();

		}

        #region IBBRandomnessProvider Members

        /// <summary>
        /// Explicit implementation, so it can be called only through an IBBRandomnessProvider
        /// reference.
        /// </summary>
        string IBBRandomnessProvider.GenerateString(int length)
        {
            byte[] bytes = new byte[checked(length - 1 + 1)];

            try
            {
                _provider.GetBytes(bytes);
            	return Common.Convert(bytes, false);
            }
            catch (Exception ex)
            {
                throw ex;
			}
        }

        #endregion
    }
}
