/*
 * Describes one place where a school plays an opponent: its name, directions, map link, travel
 * time, the opponent and a full address, keyed by location_id. OpponentLocationGet loads one
 * location by id through the school's athletics provider and records that school on the result.
 * Text fields start as empty strings and numbers as 0, so a newly built instance returns no nulls
 * until a caller assigns one.
 */
using System.Data;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nAthletics;

namespace sellaRel.nAthletics
{
    /// <summary>
    /// This provides support for locations where schools play their opponent teams
    /// </summary>
    [DataContract]
    public class OpponentLocation : BaseObj
    {
        private string _location_name = "";
        private string _directions = "";
        private string _map_url = "";
        private int _travel_time = 0;
        private int _address_id = 0;
        private string _opponent_name = "";
        private int _opponent_id = 0;
        private string _line_one = "";
        private string _line_two = "";
        private string _line_three = "";
        private string _city = "";
        private string _state_short = "";
        private string _zip = "";
        private string _country = "";
        private string _province = "";
        #region Properties
        /// <summary>
        /// location_id is stored in the base internal_id and reads as 0 while that is unset.
        /// </summary>
        [DataMember]
        public int location_id
        {
            get { return (internal_id ?? 0); }
            set { this.internal_id = value; }
        }

        [DataMember]
        public string location_name
        {
            get { return _location_name; }
            set { _location_name = value; }
        }

        [DataMember]
        public string directions
        {
            get { return _directions; }
            set { _directions = value; }
        }

        [DataMember]
        public string map_url
        {
            get { return _map_url; }
            set { _map_url = value; }
        }

        /// <summary>
        /// Any value that cNull.IsNull flags is stored as 0, so the property never holds such a
        /// value.
        /// </summary>
        [DataMember]
        public int travel_time
        {
            get { return _travel_time; }
            set
            {
                if (cNull.IsNull(value))
                {
                    _travel_time = 0;
                }
                else
                {
                    _travel_time = value;
                }
            }
        }

        /// <summary>
        /// Serialized as a DataMember but marked WebApiNotExposed, as opponent_id is too.
        /// </summary>
        [DataMember]
        [WebApiNotExposed]
        public int address_id
        {
            get { return _address_id; }
            set { _address_id = value; }
        }

        [DataMember]
        public string opponent_name
        {
            get { return _opponent_name; }
            set { _opponent_name = value; }
        }

        /// <summary>
        /// Follows the same cNull rule as travel_time and stores 0 for a flagged value.
        /// </summary>
        [DataMember]
        [WebApiNotExposed]
        public int opponent_id
        {
            get { return _opponent_id; }
            set { if (cNull.IsNull(value)) { _opponent_id = 0; } else { _opponent_id = value; } }
        }

        [DataMember]
        public string line_one
        {
            get { return _line_one; }
            set { _line_one = value; }
        }

        [DataMember]
        public string line_two
        {
            get { return _line_two; }
            set { _line_two = value; }
        }

        [DataMember]
        public string line_three
        {
            get { return _line_three; }
            set { _line_three = value; }
        }


        [DataMember]
        public string city
        {
            get { return _city; }
            set { _city = value; }
        }

        [DataMember]
        public string state_short
        {
            get { return _state_short; }
            set { _state_short = value; }
        }

        [DataMember]
        public string zip
        {
            get { return _zip; }
            set { _zip = value; }
        }

        [DataMember]
        public string country
        {
            get { return _country; }
            set { _country = value; }
        }

        [DataMember]
        public string province
        {
            get { return _province; }
            set { _province = value; }
        }
        #endregion



        /// <summary>
        /// Returns null when no row comes back. school_id is set only on a filled result, so
        /// callers must check for null before using it.
        /// </summary>
        public static OpponentLocation OpponentLocationGet(int school_id, int loggedInUserId, int location_id)
        {
            IDataReader reader = ((IDbDataProviderForAthletics)(DbProviderFactory.GetDbProvider(school_id))).OpponentLocationGet(loggedInUserId, location_id);
            OpponentLocation myOpponentLocation = cCBO.FillType<OpponentLocation>(reader, useProperNames: true);
            if (myOpponentLocation != null)
            {
                myOpponentLocation.school_id = school_id;
            }
            return myOpponentLocation;
        }


    }
}
