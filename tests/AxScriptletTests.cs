/*
 * Tests check that an AxScriptlet's event sink turns each DWebBridgeEvents call into the matching
 * .NET event on that control, and that the control's members throw before an ActiveX control is
 * attached. Event tests call the sink's methods directly, so no ActiveX control is needed. Each
 * test builds its own AxScriptlet.
 */
namespace Axmshtml.Tests
{
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using Xunit;

  public class AxScriptletTests
  {
    #region events
    [Fact]
    public void ScriptletEventReachesHandlerWithNameAndData()
    {
      AxScriptlet control = new AxScriptlet();
      object data = new object();
      object sender = null;
      DWebBridgeEvents_onscriptleteventEvent args = null;
      control.onscriptletevent += (s, e) => { sender = s; args = e; };

      // Calling the sink directly stands in for the control firing the event; the handler should
      // see the control, not the sink, as sender.
      new AxScriptletEventMulticaster(control).onscriptletevent("selected", data);

      Assert.Same(control, sender);
      Assert.Equal("selected", args.name);
      Assert.Same(data, args.eventData);
    }

    [Fact]
    public void EachControlEventRaisesItsOwnEventAndReturnsTheHandlersAnswer()
    {
      AxScriptlet control = new AxScriptlet();
      AxScriptletEventMulticaster sink = new AxScriptletEventMulticaster(control);
      // With no handler, the bool events answer false; handlers returning s == control then make
      // true prove both that they ran and that the sender was the control.
      Assert.False(sink.onclick());
      Assert.False(sink.ondblclick());
      Assert.False(sink.onkeypress());
      control.onclick += (s, e) => s == control;
      control.ondblclick += (s, e) => s == control;
      control.onkeypress += (s, e) => s == control;
      Assert.True(sink.onclick());
      Assert.True(sink.ondblclick());
      Assert.True(sink.onkeypress());

      List<string> raised = new List<string>();
      control.onreadystatechange += (s, e) => raised.Add("onreadystatechange");
      control.onkeydown += (s, e) => raised.Add("onkeydown");
      control.onkeyup += (s, e) => raised.Add("onkeyup");
      control.onmousedown += (s, e) => raised.Add("onmousedown");
      control.onmousemove += (s, e) => raised.Add("onmousemove");
      control.onmouseup += (s, e) => raised.Add("onmouseup");
      sink.onreadystatechange();
      sink.onkeydown();
      sink.onkeyup();
      sink.onmousedown();
      sink.onmousemove();
      sink.onmouseup();
      // Calls run in a fixed order, so comparing the exact list also catches a sink method raising
      // another method's event.
      Assert.Equal(new[] { "onreadystatechange", "onkeydown", "onkeyup", "onmousedown", "onmousemove", "onmouseup" }, raised);
    }
    #endregion

    #region no control attached
    [Fact]
    public void PropertiesAndAboutBoxThrowWithNoControlAttached()
    {
      // A new AxScriptlet has no ActiveX control attached, so each getter, setter and ShowAboutBox
      // below should throw.
      AxScriptlet control = new AxScriptlet();
      Action[] calls =
      {
        () => { string value = control.url; },
        () => control.url = "about:blank",
        () => { bool value = control.Scrollbar; },
        () => control.Scrollbar = true,
        () => { bool value = control.embed; },
        () => control.embed = true,
        () => { object value = control.@event; },
        () => { int value = control.readyState; },
        () => control.ShowAboutBox(),
      };
      foreach (Action call in calls)
        Assert.Throws<AxHost.InvalidActiveXStateException>(call);
    }
    #endregion
  }
}
