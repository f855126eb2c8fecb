/*
 * Contract shared by the business objects. It carries audit fields and a FieldsToNull list, and
 * offers create, update and delete calls that each take the acting user's id. It also provides
 * dirty-state tracking, loading of references chosen by eReferences flags, and display and tooltip
 * text for a repository browser.
 */
using System;
using System.Collections.Generic;
using clEnum;
using quateBex.nLog;

namespace quateBex.nBusObjInterfaces
{
    public interface IBaseObj
    {

        int? school_id { get; set; }
        string insert_by { get; set; }
        DateTime? insert_date { get; set; }
        string modified_by { get; set; }
        DateTime? modified_date { get; set; }
        int? last_modify_user_id { get; set; }
        int? master_user_id { get; set; }

        List<string> FieldsToNull { get; set; }

        /// <summary>
        /// Both properties are tagged WebApiNotExposed and DBNotExposed.
        /// </summary>
        [WebApiNotExposed] [DBNotExposed] int? internal_id { get; set; }
        [DBNotExposed] [WebApiNotExposed] string vendor_external_id { get; set; }
        void LoadReferencedProperties(int loggedInUserId, eReferences.eFlags references);
        int Create(int loggedInUserId);
        /// <summary>
        /// propertiesToUpdate lists the names of the properties this call is asked to write.
        /// </summary>
        void Update(int loggedInUserId, string[] propertiesToUpdate);
        void MakeDirty();
        bool IsDirty();
        void ResetDirty();
        int Delete(int loggedInUserId);

        string RepoBrowserDisplay();
        string RepoBrowserTooltip();

    }

}
