/*
 * Loads and saves a school's unsubscribe settings: whether to show an unsubscribe-all option, its
 * text, and the unsubscribe-selected value. OptOutSettingsGet logs the read and fills a new object
 * through cCBO.FillType. OptOutSettingsUpdate logs an Update and passes the whole current object
 * to the provider.
 */
using quateBex;
using clEnum.cEnum;
using quateBex.nDalInterfaces;
using System.Data;

namespace sellaRel.nPushpage
{
    public class cOptOutSettings : BaseObj, quateBex.nBusObjInterfaces.nPushpage.IOptOutSetting
    {
        public cOptOutSettings()
        {

        }

        private bool _ShowUnsubscribeAll;
        private string _UnsubscribeAllText;
        private string _UnsubscribeSelected;

        
        #region IOptOutSetting Members

        [DALColumn("pu_show_unsubscribe_all")]
        public bool ShowUnsubscribeAll
        {
            get
            {
                return _ShowUnsubscribeAll;
            }
            set
            {
                _ShowUnsubscribeAll = value;
            }
        }

        [DALColumn("pu_unsubscribe_all_text")]
        public string UnsubscribeAllText
        {
            get
            {
                return _UnsubscribeAllText;
            }
            set
            {
                _UnsubscribeAllText = value;
            }
        }

        /// <summary>
        /// UnsubscribeSelected holds a string, unlike the boolean ShowUnsubscribeAll.
        /// </summary>
        [DALColumn("pu_unsubscribe_selected")]
        public string UnsubscribeSelected
        {
            get
            {
                return _UnsubscribeSelected;
            }
            set
            {
               
                _UnsubscribeSelected = value;
            }
        }

        #endregion

        /// <summary>
        /// Static, so it returns a new object instead of filling an existing one.
        /// </summary>
        public static cOptOutSettings OptOutSettingsGet(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "OptOutSettingsGet");
            IDataReader r = ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolId)).OptOutSettingsGet();
            return cCBO.FillType<cOptOutSettings>(r);
        }

        /// <summary>
        /// All three properties go to the provider together, so set each one before calling.
        /// </summary>
        public void OptOutSettingsUpdate(int schoolID, int loggedInuserID)
        {
            cLogger.LogBLAction(schoolID, loggedInuserID, "OptOutSettingsUpdate", cEnum.ActionType.Update);
            ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).OptOutSettingsUpdate(loggedInuserID,this);
        }

    }
}
