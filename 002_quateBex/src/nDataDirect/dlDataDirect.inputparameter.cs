/*
 * Holds the name, System.Data DbType and value of one input parameter.
 */
namespace quateBex.nDataDirect
{
  using System.Data;

  /// <summary>
  /// InputParameter class
  /// </summary>
  public class InputParameter
  {
    public string Name
    {
      get;
      set;
    }

    public DbType DbType
    {
      get;
      set;
    }

    public object Value
    {
      get;
      set;
    }
  }
}
