/*
 * Holds a school's Brightcove tokens and player settings, which BrightcoveSettingsGet builds from
 * vendor parameter rows. Only PlayerId and PlayerKey carry DataMember, so a DataContract
 * serializer writes just those two.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using sellaRel.nCommon;
using sellaRel.nSchoolInfo;
using sellaRel.nTools;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nMedia
{
    [DataContract(Namespace = "")]
    [KnownType(typeof(BrightcoveSettings))]
    public class BrightcoveSettings
    {

        string _writeToken;
        public string WriteToken { get { return _writeToken; } set { _writeToken = value; } }

        string _readToken;
        public string ReadToken { get { return _readToken; } set { _readToken = value; } }

        string _playerId;
        [DataMember(Name = "PlayerId")]
        public string PlayerId { get { return _playerId; } set { _playerId = value; } }

        string _playerKey;
        [DataMember(Name="PlayerKey")]
        public string PlayerKey { get { return _playerKey; } set { _playerKey = value; } }

        /// <summary>
        /// Reads every row into a list first and closes the reader before building the object, so
        /// the reader is not held open during the loop.
        /// </summary>
        public static BrightcoveSettings BrightcoveSettingsGet(int schoolId)
        {
            BrightcoveSettings vpbc = new BrightcoveSettings();
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).BrightcoveSettingsGet();

            List<VendorParameter> vps = cCBO.FillList<VendorParameter>(dr);
            if (dr != null && !dr.IsClosed)
                dr.Close();

            // Build the object
            foreach (VendorParameter vp in vps)
            {
                // Each recognised param_id fills one property from internal_value. Unlisted ids
                // are ignored, a repeated id keeps the last row's value, and a property with no
                // matching row stays null.
                switch (vp.param_id)
                {
                    case 80:
                        vpbc.ReadToken = vp.internal_value;
                        break;
                    case 81:
                        vpbc.WriteToken = vp.internal_value;
                        break;
                    case 87:
                        vpbc.PlayerId = vp.internal_value;
                        break;
                    case 88:
                        vpbc.PlayerKey = vp.internal_value;
                        break;
                }
            }

            return vpbc;
        }

    }
}
