/*
 * Holds one athletic season as an id and a description, mapped from the 'season_id' and
 * 'season_description' columns. It is marked both for data-contract and [Serializable]
 * serialization, and has no base class.
 */
using System;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Web;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nAthletics
{
    [DataContract(Namespace = "")]
    [Serializable]
    public class AthleticSeason
    {
        #region Basic renlerex Methods - Get, etc.

        private string _name;
        private int _id;


        /// <summary>
        /// Both setters store the value as given, with no checks and no MakeDirty call.
        /// </summary>
        [DataMember, DALColumn("season_id")] 
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                
                _id = value;
            }
        }

        [DataMember, DALColumn("season_description")] 
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                 
                _name = value;
            }
        }
        #endregion


    }
}
