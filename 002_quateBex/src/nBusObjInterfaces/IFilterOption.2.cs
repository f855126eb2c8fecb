namespace quateBex.nBusObjInterfaces
{
  public interface IFilterOption
  {
    string Label { get; set; }
    string ControlClassName { get; set; }
    string ParamName { get; set; }
  }
}
