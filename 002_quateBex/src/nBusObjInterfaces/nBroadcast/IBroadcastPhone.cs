/*
 * Describes the phone detail of a broadcast: its broadcast id, sender, text, file and an enum
 * voice option.
 */
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nBroadcast
{
    public interface IBroadcastPhone
    {
        int BroadcastId { get; set; }
        string From { get; set; }
        string Text { get; set; }
        string File { get; set; }
        BroadcastVoiceOption VoiceOption { get; set; }
    }
}
