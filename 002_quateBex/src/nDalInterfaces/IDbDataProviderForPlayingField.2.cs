/*
 * Declares saving and deleting a playing field; the save passes roomCapactiy as a string.
 */
namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForPlayingField
    {
        void PlayingFieldSave(int roomId, string roomName, string roomNumber, string roomCapactiy, string directions, int lastModifyUserId);
        void PlayingFieldDelete(int fieldId, int lastModifyUserId);

    }
}
