/*
 * Holds one sport row for a store product: its id and the descriptions of the sport, season and
 * level. Several of the properties list more than one DALColumn name, so result sets using
 * different column names can fill the same property. The id lives in the inherited internal_id
 * field instead of a field of its own.
 */
namespace sellaRel.nFormsCommerce.nStore {
    public class StoreProductDeptSport:BaseObj {
        private string _sport_description;
        private int _season_id;
        private string _season_description;
        private string _level_description;
        #region Constructors and destructors ---------------------------
        #endregion Constructors and destructors ------------------------
        #region DB mapped properties -----------------------------------
        /// <summary>
        /// Three column names (category_id, sport_id and department_id) all map to this property,
        /// and sport_id is the one marked as the primary key.
        /// </summary>
        [quateBex.DALColumn("category_id"),
        quateBex.DALColumn("sport_id", quateBex.DALColumn.Primary.IsPrimaryKey),
        quateBex.DALColumn("department_id")]
        public int sport_id {
            // If internal_id is null, the getter returns 0, so callers never receive a null id.
            get {
                if (internal_id == null)
                    return 0;
                else
                    return (int)internal_id;
            }
            set {
                // Setting the id writes internal_id on BaseObj, so anything in the base class that
                // reads internal_id sees this value.
                internal_id = value;
            }
        }

        /// <summary>
        /// Either short_description or category fills this description, whichever column the result
        /// carries.
        /// </summary>
        [quateBex.DALColumn("short_description")]
        [quateBex.DALColumn("category")]
        public string sport_description {
            get {return _sport_description;}
            set {
                
                _sport_description=value;                
            }
        }

        /// <summary>
        /// Unlike its neighbours, season_id carries no DALColumn attribute.
        /// </summary>
        public int season_id {
            get {return _season_id;}
            set {
                
               _season_id=value;                
            }
        }

        /// <summary>
        /// Either duration or season_description fills this property.
        /// </summary>
        [quateBex.DALColumn("duration")]
        [quateBex.DALColumn("season_description")]
        public string season_description {
            get {return _season_description;}
            set {
                
               _season_description=value;                
            }
        }

        /// <summary>
        /// Either level or level_description fills this property.
        /// </summary>
        [quateBex.DALColumn("level")]
        [quateBex.DALColumn("level_description")]
        public string level_description {
            get {return _level_description;}
            set {
                
               _level_description=value;                
            }
        }
        #endregion DB mapped properties --------------------------------
    }
}
