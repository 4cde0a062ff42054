/*
 * Hosts an ActiveX control, identified by a fixed CLSID, as a Windows Forms AxHost so that managed
 * code can read its properties, call AboutBox and receive its events. AttachInterfaces casts the
 * hosted control to mshtml.IWebBridge and keeps it in ocx, and every property and method forwards
 * to ocx, throwing InvalidActiveXStateException while ocx is still null. CreateSink links an
 * AxScriptletEventMulticaster to the control's DWebBridgeEvents connection point. Each callback on
 * the multicaster builds an argument object and calls the matching internal Raise method, which
 * fires the public event on AxScriptlet. The click, double-click and key-press callbacks return a
 * bool to the control, which is false when no handler is attached.
 */
namespace Axmshtml
{
  using System;
  using System.Runtime.InteropServices;
  using System.ComponentModel;
  using System.Windows.Forms;
  using Microsoft.Win32;

  //  Summary:
  //    Host for the Scriptlet Control.
  [
    DefaultEvent("onscriptletevent"),
    AxHost.Clsid("{ae24fdae-03c6-11d1-8b76-0080c744f389}"),
    DesignTimeVisible(true),
    ]
  public class AxScriptlet : AxHost
  {
    /// <summary>
    /// Stays null until AttachInterfaces manages the cast, and every property and method checks it
    /// before forwarding.
    /// </summary>
    private mshtml.IWebBridge ocx = null;
    /// <summary>
    /// Created in CreateSink and kept here for as long as the connection lasts.
    /// </summary>
    private AxScriptletEventMulticaster eventMulticaster = null;
    /// <summary>
    /// Set by CreateSink and used by DetachSink to end the connection-point link.
    /// </summary>
    private AxHost.ConnectionPointCookie cookie = null;

    public event DWebBridgeEvents_onscriptleteventEventHandler onscriptletevent;
    public event EventHandler onreadystatechange;
    public event DWebBridgeEvents_onclickEventHandler onclick;
    public event DWebBridgeEvents_ondblclickEventHandler ondblclick;
    public event EventHandler onkeydown;
    public event EventHandler onkeyup;
    public event DWebBridgeEvents_onkeypressEventHandler onkeypress;
    public event EventHandler onmousedown;
    public event EventHandler onmousemove;
    public event EventHandler onmouseup;

    /// <summary>
    /// Passes the same CLSID as the class attribute, without braces, to AxHost.
    /// </summary>
    public AxScriptlet() : base("ae24fdae-03c6-11d1-8b76-0080c744f389")
    {
      // Registers AboutBox with AxHost, so the about-box request is also routed through the ocx
      // null check.
      SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
    }

    #region properties
    [DispId(1)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual string url
    {
      get
      {
        if (ocx == null)
          throw new AxHost.InvalidActiveXStateException("url", AxHost.ActiveXInvokeKind.PropertyGet);
        return ocx.url;
      }
      set
      {
        if (ocx == null)
          throw new AxHost.InvalidActiveXStateException("url", AxHost.ActiveXInvokeKind.PropertySet);
        ocx.url = value;
      }
    }

    [DispId(2)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool Scrollbar
    {
      get
      {
        if (ocx == null)
          throw new AxHost.InvalidActiveXStateException("Scrollbar", AxHost.ActiveXInvokeKind.PropertyGet);
        return ocx.Scrollbar;
      }
      set
      {
        if (ocx == null)
          throw new AxHost.InvalidActiveXStateException("Scrollbar", AxHost.ActiveXInvokeKind.PropertySet);
        ocx.Scrollbar = value;
      }
    }

    [DispId(3)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool embed
    {
      get
      {
        if (ocx == null)
          throw new AxHost.InvalidActiveXStateException("embed", AxHost.ActiveXInvokeKind.PropertyGet);
        return ocx.embed;
      }
      set
      {
        if (ocx == null)
          throw new AxHost.InvalidActiveXStateException("embed", AxHost.ActiveXInvokeKind.PropertySet);
        ocx.embed = value;
      }
    }

    /// <summary>
    /// Read-only, and the @ prefix is needed because event is a C# keyword.
    /// </summary>
    [DispId(1152)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object @event
    {
      get
      {
        if (ocx == null)
          throw new AxHost.InvalidActiveXStateException("event", AxHost.ActiveXInvokeKind.PropertyGet);
        return ocx.@event;
      }
    }

    /// <summary>
    /// Read-only, with no setter forwarded to the control.
    /// </summary>
    [DispId(-525)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int readyState
    {
      get
      {
        if (ocx == null)
          throw new AxHost.InvalidActiveXStateException("readyState", AxHost.ActiveXInvokeKind.PropertyGet);
        return ocx.readyState;
      }
    }

    #endregion
    #region methods

    public virtual void AboutBox()
    {
      if (ocx == null)
        throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
      ocx.AboutBox();
    }

    #endregion methods
    /// <summary>
    /// Needs ocx from AttachInterfaces. Any exception is caught here, so if the connection cannot
    /// be made, cookie stays null and none of the events below is raised.
    /// </summary>
    protected override void CreateSink()
    {
      try
      {
        eventMulticaster = new AxScriptletEventMulticaster(this);
        cookie = new AxHost.ConnectionPointCookie(this.ocx, eventMulticaster, typeof(mshtml.DWebBridgeEvents));
      }
      catch (Exception)
      {
      }

    }

    /// <summary>
    /// If CreateSink left cookie null, calling Disconnect throws, and that exception is caught here
    /// as well.
    /// </summary>
    protected override void DetachSink()
    {
      try
      {
        cookie.Disconnect();
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// If the hosted object does not implement IWebBridge, the cast fails and the exception is
    /// caught, so ocx stays null and later member calls throw InvalidActiveXStateException.
    /// </summary>
    protected override void AttachInterfaces()
    {
      try
      {
        ocx = (mshtml.IWebBridge)this.GetOcx();
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Each Raise method is called only by the multicaster, with the AxScriptlet as sender, and
    /// returns without effect when nothing is subscribed.
    /// </summary>
    internal void RaiseOnonscriptletevent(object sender, DWebBridgeEvents_onscriptleteventEvent e)
    {
      if (onscriptletevent != null)
        onscriptletevent(sender, e);
    }
    internal void RaiseOnonreadystatechange(object sender, EventArgs e)
    {
      if (onreadystatechange != null)
        onreadystatechange(sender, e);
    }
    /// <summary>
    /// Returns the handler's bool to the control. With several subscribers, a multicast delegate
    /// yields only the last handler's result, and with none the result is false.
    /// </summary>
    internal bool RaiseOnonclick(object sender, DWebBridgeEvents_onclickEvent e)
    {
      if (onclick != null)
        return onclick(sender, e);
      return false;
    }
    internal bool RaiseOnondblclick(object sender, DWebBridgeEvents_ondblclickEvent e)
    {
      if (ondblclick != null)
        return ondblclick(sender, e);
      return false;
    }
    internal void RaiseOnonkeydown(object sender, EventArgs e)
    {
      if (onkeydown != null)
        onkeydown(sender, e);
    }
    internal void RaiseOnonkeyup(object sender, EventArgs e)
    {
      if (onkeyup != null)
        onkeyup(sender, e);
    }
    internal bool RaiseOnonkeypress(object sender, DWebBridgeEvents_onkeypressEvent e)
    {
      if (onkeypress != null)
        return onkeypress(sender, e);
      return false;
    }
    internal void RaiseOnonmousedown(object sender, EventArgs e)
    {
      if (onmousedown != null)
        onmousedown(sender, e);
    }
    internal void RaiseOnonmousemove(object sender, EventArgs e)
    {
      if (onmousemove != null)
        onmousemove(sender, e);
    }
    internal void RaiseOnonmouseup(object sender, EventArgs e)
    {
      if (onmouseup != null)
        onmouseup(sender, e);
    }
  }

  #region event delegates
  public delegate void DWebBridgeEvents_onscriptleteventEventHandler(object sender, DWebBridgeEvents_onscriptleteventEvent e);
  #endregion

  #region event classes
  /// <summary>
  /// Carries the name and eventData from the control's onscriptletevent callback unchanged, as
  /// public fields.
  /// </summary>
  public class DWebBridgeEvents_onscriptleteventEvent
  {
    public string name;
    public object eventData;
    public DWebBridgeEvents_onscriptleteventEvent(string name, object eventData)
    {
      this.name = name;
      this.eventData = eventData;
    }
  }

  #endregion event classes

  #region event delegates
  public delegate bool DWebBridgeEvents_onclickEventHandler(object sender, DWebBridgeEvents_onclickEvent e);
  #endregion

  #region event classes
  /// <summary>
  /// Has no members, because the control's onclick callback passes no data.
  /// </summary>
  public class DWebBridgeEvents_onclickEvent
  {
    public DWebBridgeEvents_onclickEvent()
    {
    }
  }

  #endregion event classes

  #region event delegates
  public delegate bool DWebBridgeEvents_ondblclickEventHandler(object sender, DWebBridgeEvents_ondblclickEvent e);
  #endregion

  #region event classes
  public class DWebBridgeEvents_ondblclickEvent
  {
    public DWebBridgeEvents_ondblclickEvent()
    {
    }
  }

  #endregion event classes

  #region event delegates
  public delegate bool DWebBridgeEvents_onkeypressEventHandler(object sender, DWebBridgeEvents_onkeypressEvent e);
  #endregion

  #region event classes
  public class DWebBridgeEvents_onkeypressEvent
  {
    public DWebBridgeEvents_onkeypressEvent()
    {
    }
  }

  #endregion event classes

  /// <summary>
  /// ClassInterfaceType.None keeps COM from generating a class interface, so callers reach this
  /// object only through the DWebBridgeEvents interface it implements.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  public class AxScriptletEventMulticaster : mshtml.DWebBridgeEvents
  {
    /// <summary>
    /// The host whose events are fired; it is also passed as sender, so handlers see the
    /// AxScriptlet and not this object.
    /// </summary>
    private AxScriptlet parent;

    public AxScriptletEventMulticaster(AxScriptlet parent)
    {
      this.parent = parent;
    }

    /// <summary>
    /// Wraps the two callback arguments into an event object before raising the event.
    /// </summary>
    public virtual void onscriptletevent(string name, object eventData)
    {
      DWebBridgeEvents_onscriptleteventEvent e = new DWebBridgeEvents_onscriptleteventEvent(name, eventData);
      parent.RaiseOnonscriptletevent(parent, e);
    }
    /// <summary>
    /// Callbacks without arguments receive a fresh, empty EventArgs.
    /// </summary>
    public virtual void onreadystatechange()
    {
      EventArgs e = new EventArgs();
      parent.RaiseOnonreadystatechange(parent, e);
    }
    /// <summary>
    /// The bool returned here goes back to the control across COM.
    /// </summary>
    public virtual bool onclick()
    {
      DWebBridgeEvents_onclickEvent e = new DWebBridgeEvents_onclickEvent();
      return parent.RaiseOnonclick(parent, e);
    }

    public virtual bool ondblclick()
    {
      DWebBridgeEvents_ondblclickEvent e = new DWebBridgeEvents_ondblclickEvent();
      return parent.RaiseOnondblclick(parent, e);
    }
    public virtual void onkeydown()
    {
      EventArgs e = new EventArgs();
      parent.RaiseOnonkeydown(parent, e);
    }
    public virtual void onkeyup()
    {
      EventArgs e = new EventArgs();
      parent.RaiseOnonkeyup(parent, e);
    }

    /// <summary>
    /// Like onclick, returns the handler's answer, or false when no handler is attached.
    /// </summary>
    public virtual bool onkeypress()
    {
      DWebBridgeEvents_onkeypressEvent e = new DWebBridgeEvents_onkeypressEvent();
      return parent.RaiseOnonkeypress(parent, e);
    }
    public virtual void onmousedown()
    {
      EventArgs e = new EventArgs();
      parent.RaiseOnonmousedown(parent, e);
    }
    public virtual void onmousemove()
    {
      EventArgs e = new EventArgs();
      parent.RaiseOnonmousemove(parent, e);
    }
    public virtual void onmouseup()
    {
      EventArgs e = new EventArgs();
      // Mouse callbacks carry no position or button data, so handlers get only an empty EventArgs.
      parent.RaiseOnonmouseup(parent, e);
    }
  }
}
