/*
 * Creates, updates and deletes a playing field, stored with room columns, through the
 * playing-field data provider.
 */
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nAthletics
{
    [DataContract]
    public class PlayingField : BaseObj
    {
        [DataMember]
        [DALColumn("room_id")] public int RoomId { get; set; }

        [DataMember]
        [DALColumn("room_name")] public string RoomName { get; set; }

        [DataMember]
        [DALColumn("room_number")] public string RoomNumber { get; set; }

        [DataMember]
        [DALColumn("room_capacity")] public string RoomCapacity { get; set; }

        [DataMember]
        public string Directions { get; set; }

       
        protected override int DeleteObject(int loggedInUserId)
        {
            // school_id is nullable and cast to int, so it must hold a value. The audit user sent
            // to the provider is last_modify_user_id, not the loggedInUserId argument.
            quateBex.nDalInterfaces.IDbDataProviderForPlayingField dp = (quateBex.nDalInterfaces.IDbDataProviderForPlayingField)DbProviderFactory.GetDbProvider((int)school_id);
            dp.PlayingFieldDelete(this.RoomId, (int)(last_modify_user_id));
            return 0;
        }

        /// <summary>
        /// Create and update share one save call; create passes id 0 and update passes RoomId.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            quateBex.nDalInterfaces.IDbDataProviderForPlayingField dp = (quateBex.nDalInterfaces.IDbDataProviderForPlayingField)DbProviderFactory.GetDbProvider((int)school_id);
            dp.PlayingFieldSave(0, this.RoomName, this.RoomNumber, this.RoomCapacity, this.Directions, (int)(last_modify_user_id));
            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            quateBex.nDalInterfaces.IDbDataProviderForPlayingField dp = (quateBex.nDalInterfaces.IDbDataProviderForPlayingField)DbProviderFactory.GetDbProvider((int)school_id);
            dp.PlayingFieldSave(this.RoomId, this.RoomName, this.RoomNumber, this.RoomCapacity, this.Directions, (int)(last_modify_user_id));
            return 0;
        }
    }
}
