namespace sellaRel.nAthletics
{
    /// <summary>
    /// This class will handle the practice, game, and facts rooms
    /// </summary>
    public class PlayingField : BaseObj

    {
        #region Properties

        private int p_RoomId;
        /// <summary>
        /// Gets or sets the RoomId
        /// </summary>
        [quateBex.DALColumn("room_id")]
        public int RoomId
        {
            get { return p_RoomId; }
            set { p_RoomId = value; }
        }

        private string p_RoomName;
        /// <summary>
        /// Gets or sets the RoomName
        /// </summary>
        [quateBex.DALColumn("room_name")]
        public string RoomName
        {
            get { return p_RoomName; }
            set { p_RoomName = value; }
        }

        private string p_RoomNumber;
        /// <summary>
        /// Gets or sets the RoomNumber
        /// </summary>
        [quateBex.DALColumn("room_number")]
        public string RoomNumber
        {
            get { return p_RoomNumber; }
            set { p_RoomNumber = value; }
        }

        private string p_RoomCapacity;
        /// <summary>
        /// Gets or sets the RoomCapacity
        /// </summary>
        [quateBex.DALColumn("room_capacity")]
        public string RoomCapacity
        {
            get { return p_RoomCapacity; }
            set { p_RoomCapacity = value; }
        }

        private string p_Directions;
        /// <summary>
        /// Gets or sets the Directions
        /// </summary>
        public string Directions
        {
            get { return p_Directions; }
            set { p_Directions = value; }
        }

        #endregion

        #region BaseObj Functions

        protected override int DeleteObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(school_id.Value).PlayingFieldDelete(this.RoomId, last_modify_user_id.Value);
            return 0;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(school_id.Value).PlayingFieldSave(0, RoomName, RoomNumber, RoomCapacity, Directions, last_modify_user_id.Value);
            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(school_id.Value).PlayingFieldSave(RoomId, RoomName, RoomNumber, RoomCapacity, Directions, last_modify_user_id.Value);
            return 0;
        }

        #endregion
    }
}
