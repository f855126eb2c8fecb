/*
 * Represents one location where an opponent plays, read from the school's database provider. It
 * also carries the opponent's name and the postal address fields. The location id lives in the
 * inherited internal_id, and the other values sit in plain backing fields that start as empty
 * strings or zero. OpponentLocationGet logs the read, fetches one row for the given school and
 * location, fills an object from it, and stamps the school id on the result.
 */
using System;
using System.Web.UI;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Data;
using System.Web;

using quateBex;
using clEnum;

using sellaRel.nTools;



namespace sellaRel.nAthletics
{
    public class OpponentLocation : BaseObj
    {
        #region OpponentLocation Class Variables & Properties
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


        #region references clAthletics.OpponentLocations
        /// <summary>
        /// Reads and writes the inherited internal_id, so the location id is not kept in a field of
        /// its own. A null internal_id reads as 0, and any assigned value is stored as a non-null
        /// int?.
        /// </summary>
        public int location_id
        {

            get { return (internal_id == null ? 0 : (int)internal_id); }
            set { internal_id = (int?)value; }
        }
        public string location_name
        {
            get { return _location_name; }
            set { _location_name = value; }
        }
        public string directions
        {
            get { return _directions; }
            set { _directions = value; }
        }
        public string map_url
        {
            get { return _map_url; }
            set { _map_url = value; }
        }
        public int travel_time
        {
            get { return _travel_time; }
            // Values that cNull.IsNull reports as null are stored as 0, so the backing field never
            // holds whatever sentinel that check recognizes.
            set { if (cNull.IsNull(value)) _travel_time = 0; else { _travel_time = value; } }
        }
        #endregion


        [WebApiNotExposed]
        public int address_id
        {
            get { return _address_id; }
            set { _address_id = value; }
        }



        //calculated from WebSite.Opponents.OpponentID
        public string opponent_name
        {
            get { return _opponent_name; }
            set { _opponent_name = value; }
        }
        [WebApiNotExposed]
        public int opponent_id
        {
            get { return _opponent_id; }
            // Uses the same null-to-zero rule as travel_time.
            set { if (cNull.IsNull(value)) _opponent_id = 0; else { _opponent_id = value; } }
        }

        //calculated from WebSite.Addresses.AddressID (related to this OpponentLocation)
        public string line_one
        {
            get { return _line_one; }
            set { _line_one = value; }
        }
        public string line_two
        {
            get { return _line_two; }
            set { _line_two = value; }
        }
        public string line_three
        {
            get { return _line_three; }
            set { _line_three = value; }
        }
        public string city
        {
            get { return _city; }
            set { _city = value; }
        }
        public string state_short
        {
            get { return _state_short; }
            set { _state_short = value; }
        }
        public string zip
        {
            get { return _zip; }
            set { _zip = value; }
        }
        public string country
        {
            get { return _country; }
            set { _country = value; }
        }
        public string province
        {
            get { return _province; }
            set { _province = value; }
        }


        #endregion

        #region OpponentLocation Methods

        /// <summary>
        /// The action is logged before the provider is queried, so a read is recorded even if the
        /// query or fill throws. When FillType returns null (no object filled), null is returned
        /// and no school id is set. Otherwise the caller's school_id is copied onto the object,
        /// because the reader data does not supply it.
        /// </summary>
        public static OpponentLocation OpponentLocationGet(Int32 school_id, Int32 loggedInUserId, Int32 location_id)
        {
            cLogger.LogBLAction(school_id, loggedInUserId, "OpponentLocationGet", cEnum.ActionType.Read);
            IDataReader result = DbProviderFactory.GetDbProvider(school_id).OpponentLocationGet(loggedInUserId, location_id);
            OpponentLocation locationResult = FillType<OpponentLocation>(result, true);
            if (locationResult != null) { locationResult.school_id = school_id; }

            return locationResult;
        }


        #endregion
    }
}
