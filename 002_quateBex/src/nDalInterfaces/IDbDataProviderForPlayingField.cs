/*
 * Declares the save and delete of playing fields; the save takes the room id, name, number,
 * capacity and directions, with capacity passed as a string.
 */

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForPlayingField

    {
        void PlayingFieldSave(int roomId,string roomName, string roomNumber, string roomCapactiy, string directions,
                               int lastModifyUserId);

        void PlayingFieldDelete(int fieldId, int lastModifyUserId);
    }
}
