/// <summary>
/// Filters which fields a wrapped data reader exposes. While _drIsReallyOpen is true, a field is
/// withheld when CheckFieldIsPrivate(name, "primary_key", "publish_group_to_user") returns true.
/// Otherwise every field passes, and so does every record.
/// </summary>
public class ScoreboardPublishedFieldsEnforcer : sellaRel.PublishedFieldsDataReader
{
    public ScoreboardPublishedFieldsEnforcer(System.Data.IDataReader dataReader) : base(dataReader) { }

    protected override bool IsFieldAllowed(string name)
    {
        if (!_drIsReallyOpen) // we're not in dr read mode so can;t check values 
        {
            return true;
        }
        else if (CheckFieldIsPrivate(name, "primary_key", "publish_group_to_user"))
        {
            return false;
        }
        return true;
    }

    protected override bool isRecordAllowed()
    {
        return true;
    }
}
