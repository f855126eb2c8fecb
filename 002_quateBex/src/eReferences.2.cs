/*
 * Bit flags choosing which related lists accompany a record, with a test of a combined value for
 * one flag.
 */
using System;

namespace quateBex
{
    public static class eReferences
    {
        [Flags]
        public enum eFlags
        {
            none = 0x00000000,
            // 0
            user_addressList = 0x00000002,
            // 2
            user_phoneList = 0x00000004,
            // 4 
            user_occupationList = 0x00000008,
            // 8
            user_educationList = 0x00000010,
            // 16
            address_addressTypes = 0x00000020,
            // 32
            user_relationshipList = 0x00000040,
            // 64
            user_photoList = 0x00000080,
            // 128
            user_roleList = 0x00000100,
            // 256
            all = 0x7FFFFFFF
            // all flags set
        }

        static public bool isFlagSet(eFlags eRefs, eFlags singleFlag)
        {
            // Any shared bit counts: for eRefs 6 (address and phone lists) and user_phoneList 4, 6
            // & 4 = 4 gives true; none (0) always gives false.
            return ((eRefs & singleFlag) > 0);
        }

    }
}
