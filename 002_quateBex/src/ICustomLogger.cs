/*
 * Contract for a logger that takes one BLLogMessage on each call.
 */
using quateBex.nLog;

namespace quateBex
{
    public interface ICustomLogger
    {
        void LogBlMessage(BLLogMessage blLogMsg);
    }
}
