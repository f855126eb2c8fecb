/*
 * Loads the calendar views a user can choose from, filling CalendarView objects with cCBO.FillList
 * from one of two provider queries, the standard one or the podium one. Each view maps preset_id
 * onto the base object's internal_id and calendar onto title. The personal flag is derived from
 * user_id, which is kept out of the Web API.
 */
using System.Collections.Generic;
using quateBex;

// ReSharper disable once CheckNamespace

namespace sellaRel.nContent {
    #region Calendar View

    /// <summary>
    /// Represents a single calendar, which is a flexible user-defined structure that determines which categories/Groups to show.
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContract(Namespace = "")]
    public class CalendarView : BaseObj {
        private string _title;        
        private int _user_id;

        /// <summary>
        /// Gets or sets the ID of the preset view.
        /// </summary>
        /// <value>ID of the preset view.</value>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("preset_id")]
        public int view_id {
            get {
                // A null internal_id reads as 0.
                return internal_id ?? 0;
            }

            set {
                internal_id = value;
            }
        }

        /// <summary>
        /// Gets or sets the title of the calendar preset.
        /// </summary>
        /// <value>The calendar preset title.</value>
        [System.Runtime.Serialization.DataMember]
        [quateBex.DALColumn("calendar")]
        public string title {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this preset is "personal", meaning: only visible to the user who created it.
        /// </summary>
        /// <value><c>true</c> if personal; otherwise, <c>false</c>.</value>
        [quateBex.DBNotExposed]
        [System.Runtime.Serialization.DataMember]
        public bool personal {
            // Any nonzero user_id, negative values included, makes the view personal; only 0 makes
            // it not personal.
            get { return (user_id == 0) ? false : true; }
            // Assigning this property always throws NotSupportedException, so personal can only
            // change through user_id.
            set { throw new System.NotSupportedException("Set user_id instead"); }
        }

        /// <summary>
        /// Gets or sets the user id, if this particular Calendar View is specific to the user.
        /// </summary>
        /// <value>The user ID.</value>
        [quateBex.WebApiNotExposed]
        public int user_id { get { return _user_id; } set { _user_id = value; } }


        /// <summary>
        /// Gets the list of calendar views/presets for the logged-in user.
        /// </summary>
        /// <param name="schoolId">The school id (required).</param>
        /// <param name="loggedInUserId">The current logged-in user id (required).</param>
        /// <returns>List of CalendarViews.</returns>
        public static List<CalendarView> CalendarViewsGet(int schoolId, int loggedInUserId) {
            var dr = DbProviderFactory.GetDbProvider(schoolId).CalendarViewsGet(loggedInUserId);
            return (List<CalendarView>)cCBO.FillList<CalendarView>(dr);
        }

        /// <summary>
        /// Same mapping as CalendarViewsGet, but the rows come from the provider's
        /// CalendarViewsPodiumGet query.
        /// </summary>
        public static List<CalendarView> CalendarViewsPodiumGet(int schoolId, int loggedInUserId) {
            var dr = DbProviderFactory.GetDbProvider(schoolId).CalendarViewsPodiumGet(loggedInUserId);
            return (List<CalendarView>)cCBO.FillList<CalendarView>(dr);
        }
    }

    #endregion
}
