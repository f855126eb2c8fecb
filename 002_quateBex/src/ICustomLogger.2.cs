using quateBex.nLog;

namespace quateBex
{
  public interface ICustomLogger
  {
    void LogBlMessage(BLLogMessage blLogMsg);
  }
}
