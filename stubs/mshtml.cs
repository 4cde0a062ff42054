//  Stand-in for the interop interfaces of Windows' mshtml type library,
//  holding only the members that src/AxScriptlet.cs calls or implements.
//  A Windows build references the mshtml interop assembly in its place.
namespace mshtml
{
  #region interfaces
  public interface IWebBridge
  {
    string url { get; set; }
    bool Scrollbar { get; set; }
    bool embed { get; set; }
    object @event { get; }
    int readyState { get; }
    void AboutBox();
  }

  public interface DWebBridgeEvents
  {
    void onscriptletevent(string name, object eventData);
    void onreadystatechange();
    bool onclick();
    bool ondblclick();
    void onkeydown();
    void onkeyup();
    bool onkeypress();
    void onmousedown();
    void onmousemove();
    void onmouseup();
  }
  #endregion
}
