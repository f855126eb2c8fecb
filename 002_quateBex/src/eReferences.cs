/*
 * Defines bit flags that can be combined with the | operator, plus a helper that tests a
 * combination against one flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    public static class eReferences
    {
        [Flags]
        public enum eFlags
        {
            none                                  =        0,
            /// <summary>
            /// all is int.MaxValue, which sets every bit except the sign bit, so it includes every
            /// listed flag.
            /// </summary>
            all                                   = 2147483647,
            user_addressList                      =        2,
            user_phoneList                        =        4,
            user_occupationList                   =        8,
            user_educationList                    =       16,
            address_addressTypes                  =       32,
            user_relationshipList                 =       64,
            user_photoList                        =      128,
            user_roleList                         =      256
        }

        public static bool isFlagSet(eFlags eRefs, eFlags singleFlag)
        {
            // Returns true when the two values share any bit: all with user_phoneList gives 4,
            // which is above zero, while none gives 0; if singleFlag holds several flags, the
            // method returns true when any one of them is set.
            return ( (eRefs & singleFlag) > 0 );
        }

    }
}
