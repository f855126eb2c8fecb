namespace quateBex.nBusObjInterfaces.nUserManagement {
    public interface IPublishParam
    {
        /// <summary>
        /// user.user_id
        /// </summary>
        int UserId { get; set; }
        /// <summary>
        /// institution_profile.allow_hide_ind
        /// </summary>
        bool AllowHide { get; set; }
        /// <summary>
        /// institution_profile.privacy_ind
        /// </summary>
        bool Privacy { get; set; }
        /// <summary>
        /// user.user_id
        /// </summary>
        bool Publish { get; set; }
    }
}
