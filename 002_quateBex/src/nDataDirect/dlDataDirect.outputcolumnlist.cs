namespace quateBex.nDataDirect
{
  using System.Collections.Generic;

  /// <summary>
  /// OutputColumnList class
  /// </summary>
  public class OutputColumnList : Dictionary<string, string>
  {
  }
}
