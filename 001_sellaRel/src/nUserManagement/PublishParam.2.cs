/*
 * Holds a user's directory publishing flags (hide allowed, privacy, publish page), which are
 * loaded from and saved through the school's database provider. PublishParamGet maps the
 * provider's reader onto the three tagged flag properties, then sets the school and user ids from
 * its arguments. UpdateObject depends on school_id being set: it logs the action, then saves the
 * whole object in one provider call.
 */
namespace sellaRel.nUserManagement
{
    using System;
    using quateBex;
    using quateBex.nBusObjInterfaces.nUserManagement;
    using quateBex.nDalInterfaces;
    using clEnum.cEnum;
	using sellaRel;
	using sellaRel.nAuthorization;

    public class PublishParam   : BaseObj
        , IPublishParam
    {
        private int _userId;
        private bool _allowHide;
        private bool _privacy;
        private bool _publish;

        public int UserId
        {
            get
            {
                return this._userId;
            }
            set
            {
                this._userId = value;
            }
        }

        /// <summary>
        /// The DALColumn names tie each flag to a reader column when cCBO.FillType maps the row.
        /// </summary>
        [DALColumn("allow_dir_user_hide")]
        public bool AllowHide
        {
            get
            {
                return this._allowHide;
            }
            set
            {
                this._allowHide = value;
            }
        }

        [DALColumn("privacy_ind")]
        public bool Privacy
        {
            get
            {
                return this._privacy;
            }
            set
            {
                this._privacy = value;
            }
        }

        [DALColumn("publish_user_page")]
        public bool Publish
        {
            get
            {
                return this._publish;
            }
            set
            {
                this._publish = value;
            }
        }

        public static PublishParam PublishParamGet(int schoolId, int userId)
        {
			
            PublishParam publishParam = cCBO.FillType<PublishParam>(
				DbProviderFactory.GetDbProvider(schoolId).PublishParamsGet(userId));
            // Set after the fill so UpdateObject can later read school_id.Value to choose the
            // provider.
            publishParam.school_id = schoolId;
            publishParam.UserId = userId;
            return publishParam;
        }

		/// <summary>
		/// Passes the object itself to PublishParamsSave, so all three flags are written together.
		/// </summary>
		protected override int UpdateObject(int loggedInUserId)
		{
			cLogger.LogBLAction(Convert.ToInt32(this.school_id.Value), loggedInUserId, "PublishParamUpdate", ActionType.Update);

			DbProviderFactory.GetDbProvider(this.school_id.Value).PublishParamsSave(this);
			// Returns a constant 1, not a count or key from the provider.
			return 1;
		}

	}
}
