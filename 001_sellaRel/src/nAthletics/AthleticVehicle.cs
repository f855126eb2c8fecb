using System;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;

namespace sellaRel.nAthletics
{
    /// <summary>
    /// Business object for a vehicle in the Athletics system.
    /// </summary>
    public class AthleticVehicle : BaseObj
    {
        int transportation_id;
        bool entire_day;
        DateTime begin;
        DateTime end;
        string name;
        string message;

        /// <summary>
        /// Id of the transportation vehicle.
        /// </summary>
        [DataMember]
        [DALColumn("transportation_id")]
        public int TransportationId
        {
            get { return this.transportation_id; }
            set { this.transportation_id = value; }
        }

        /// <summary>
        /// Indicator when the transportation is used for the entire current day.
        /// </summary>
        public bool EntireDate
        {
            get { return this.entire_day; }
            set { this.entire_day = value; }
        }

        /// <summary>
        /// Transportation "begin_use" column.
        /// </summary>
        [DataMember]
        [DALColumn("begin_use")]
        public DateTime BeginDate
        {
            get { return this.begin; }
            set { this.begin = value; }
        }

        /// <summary>
        /// Transportation "end_use" column.
        /// </summary>
        [DataMember]
        [DALColumn("end_use")]
        public DateTime EndDate
        {
            get { return this.end; }
            set { this.end = value; }
        }

        /// <summary>
        /// The name of the transportation vehicle.
        /// </summary>
        [DataMember]
        [DALColumn("transportation_name")]
        public string VehicleName
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Additional information about the vehicle when unavailable.
        /// </summary>
        [DataMember]
        public string InUseMessage
        {
            get { return this.message; }
            set { this.message = value; }
        }
    }
}
