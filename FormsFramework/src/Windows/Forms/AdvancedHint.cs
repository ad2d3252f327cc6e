/*
 * A floating callout with wrapped text and an optional triangular pointer aimed at a point on a
 * horizontal or vertical segment of a controlled control. SettingsSet or PositionSet supply the
 * segment and the side. HintShow either shows at once or starts a timer whose tick shows the hint,
 * and the same timer later hides it. HintShowNow calls DataPrecalculate, which measures the
 * caption, builds an eight-point outline, rotates it for the side, places the control so the
 * pointer tip hits the anchor, and keeps it inside the hint area. Redraw then renders into a
 * cached bitmap that OnPaint copies. The parent is found lazily unless one was given, and a
 * dragged offset overrides automatic placement.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using Brush = System.Drawing.Brush;
using Font = System.Drawing.Font;
using Pen = System.Drawing.Pen;
using FormsFramework.Utils;

namespace FormsFramework.Windows.Forms
{
public partial class AdvancedHint : AdvancedUserControl
{
  //=========================================================================================
  #region Constants
  private const float HINT_SHOW_TIME = 0.2f; // sec
  /// <summary>
  /// Pixels the text is moved in from the outline when the caption spans several lines.
  /// </summary>
  private const float HIGHLIGHT_DELTA = 2.5f;
  private const int LINE_THICKNESS = 2;
  /// <summary>
  /// Half the base width of the pointer triangle: its base runs from the tip X minus 2 to the tip X
  /// plus 2.
  /// </summary>
  private const int POINTER_DELTA = 2;
  /// <summary>
  /// Vertical room reserved above the box for the pointer; the box's top edge starts at this Y.
  /// </summary>
  private const int POINTER_WIDTH = 6;

  private static readonly Color BORDER_COLOR = Color.FromArgb(111, 111, 111);
  /// <summary>
  /// Static drawing objects shared by every hint instance.
  /// </summary>
  private static readonly Brush BRUSH_TEXT = new SolidBrush(Color.Black);
  private static readonly Brush BRUSH_TEXTBACK = new SolidBrush(Color.White);
  private static readonly Font FONT_TEXT = FontUtils.FontCreate("Verdana", 7f);
  private static readonly Pen PEN_LINE = new Pen(BORDER_COLOR, LINE_THICKNESS);

  /// <summary>
  /// Keys into the control's Events list, one per event.
  /// </summary>
  private static readonly object _EventBoundsUpdate = new object();
  private static readonly object _EventClose = new object();
  private static readonly object _EventDragEnd = new object();
  private static readonly object _EventDragStart = new object();
  private static readonly object _EventLocationShiftChanged = new object();
  #endregion

  //=========================================================================================
  #region Variables
  private bool _CanDrag = false;
  private bool _CanShow = true;

  /// <summary>
  /// Created on first show and recreated whenever the control's size no longer matches it.
  /// </summary>
  private FormsFramework.Utils.CachedBmp _cachedBitmap;
  private string _Caption;
  private Control _controlledControl;
  private Point _dragStart = Point.Empty;
  private bool _dragStarted = false;
  /// <summary>
  /// Segment endpoints in _controlledControl client coordinates; SettingsSet requires a shared X or
  /// a shared Y.
  /// </summary>
  private Point _first;
  private bool _Highlighted = false;
  private Color _HighlightColor;

  /// <summary>
  /// Shared within the instance and mutated on every Redraw (Alignment, FormatFlags), hence the
  /// lock there.
  /// </summary>
  private readonly StringFormat _HintStringFormat = new StringFormat
  {
    LineAlignment = StringAlignment.Center,
    // gave trailing dots when clipped
    Trimming = StringTrimming.EllipsisCharacter,
  };

  // form computes this automaticly
  // set by developer, if he wants to limit hint area
  private Rectangle _HintArea;

  // if property HintArea was used
  private bool _hintAreaSet;
  // did user dragged anything at this hint
  private bool _hintDragged;
  private HintPosition _HintPosition;
  private int _Id;
  private Point _last;
  private Point _location;
  /// <summary>
  /// Offset of the hint's top-left from the segment midpoint in parent coordinates. Empty means
  /// automatic placement.
  /// </summary>
  private Point _locationShift = Point.Empty;
  private Size _MaxTextSize; // 200x100 by default
  /// <summary>
  /// Shift computed during a drag; it is copied into _locationShift only when the drag ends.
  /// </summary>
  private Point _newLocationShift;
  private readonly Pen _PenLineHighlight;
  private HintPointerLocation _PointerLocation;
  /// <summary>
  /// Interpolation factor for PointerPointGet: 0 gives _first, 1 gives _last, and 0.5 the midpoint.
  /// </summary>
  private float _PointerPosition; // where in first-to-last pointer will be shown

  // internally used.
  // 1 pixel width triangle
  private Point[] _points;

  /// <summary>
  /// False until Parent is assigned; HintShow and DataPrecalculate assign it on demand through
  /// ParentSet.
  /// </summary>
  private bool _parentSet = false;

  private Point _PreviousLocation;

  private bool _ShowPointer = true;

  private HintTextOrientation _TextOrientation;
  /// <summary>
  /// One timer serves as both the show delay and the auto-hide timeout; Timer_Tick decides which by
  /// visibility.
  /// </summary>
  private readonly System.Windows.Forms.Timer _timer;

  /// <summary>
  /// Auto-hide time in milliseconds; 0 keeps the hint up until it is hidden explicitly.
  /// </summary>
  private int _visibleTime;
  #endregion

  //=========================================================================================
  #region Constructor
  public AdvancedHint(Control aControlledControl)
    : this(aControlledControl, /*aUseTopLevelControl*/ true)
  {
  }

  /// <summary>
  /// With aUseTopLevelControl false, the controlled control itself is the parent from the start.
  /// Otherwise the outermost ancestor is looked up at first use. A null control throws
  /// ArgumentException.
  /// </summary>
  public AdvancedHint(Control aControlledControl, bool aUseTopLevelControl)
  {
    if (aControlledControl == null)
      throw new ArgumentException("ContainerControl can not be null", "aContainerControl");

    // keep control, to know it's parent;
    aControlledControl.SizeChanged += ControlledControl_SizeChanged;
    _controlledControl = aControlledControl;

    _HighlightColor = BORDER_COLOR;
    _PenLineHighlight = new Pen(_HighlightColor, LINE_THICKNESS)
    {
      Alignment = PenAlignment.Inset,
    };

    if (!aUseTopLevelControl)
    {
      Parent = aControlledControl;
      _parentSet = true;
    }

    // double-buffering is needed
    SetStyle(ControlStyles.DoubleBuffer, true);
    // Together with the empty OnPaintBackground, every pixel is painted in OnPaint from the cached
    // bitmap.
    SetStyle(ControlStyles.AllPaintingInWmPaint, true);
    SetStyle(ControlStyles.UserPaint, true);

    Visible = false;

    // actual show will follow later
    _timer = new System.Windows.Forms.Timer
    {
      Interval = (int)(HINT_SHOW_TIME * 1000),
    };
    // The initial interval is 0.2 s × 1000 = 200 ms.
    _timer.Tick += Timer_Tick;

    _MaxTextSize = new Size(200, 100);
    _location = Point.Empty;

    _PreviousLocation = Location;
  }

  /// <summary>
  /// Notifies listeners of a bounds change only once the hint has a parent.
  /// </summary>
  private void ControlledControl_SizeChanged(object aSender, EventArgs aEventArgs)
  {
    if (Parent != null) EventBoundsUpdateRaise();
  }

  /// <summary>
  /// Unhooks SizeChanged so the controlled control no longer references this hint. The finally
  /// ensures base disposal runs even if that cleanup throws.
  /// </summary>
  protected override void Dispose(bool aDisposing)
  {
    try
    {
      if (aDisposing)
      {
        _timer.Dispose();
        if (_cachedBitmap != null) _cachedBitmap.Dispose();
        if (_controlledControl != null) _controlledControl.SizeChanged -= ControlledControl_SizeChanged;
        _controlledControl = null;
      }
    }
    finally
    {
      base.Dispose(aDisposing);
    }
  }
  #endregion

  //=========================================================================================
  #region Properties
  public bool CanDrag
  {
    get { return _CanDrag; }
    set { _CanDrag = value; }
  }

  public bool CanShow
  {
    get { return _CanShow; }
    // Turning this off hides the hint at once; HintShow then returns early until it is turned back
    // on.
    set
    {
      _CanShow = value;
      if (!_CanShow) HintHide();
    }
  }

  public string Caption
  {
    // Write-only; takes effect on the next show.
    set { _Caption = value; }
  }

  public Rectangle HintArea
  {
    // Once set, this rectangle replaces the parent's client area for clamping; there is no way to
    // clear it.
    set
    {
      _HintArea = value;
      _hintAreaSet = true;
    }
  }

  public HintPointerLocation HintPointerLocation
  {
    get { return _PointerLocation; }
    set { _PointerLocation = value; }
  }

  public HintPosition HintPosition
  {
    get { return _HintPosition; }
    set { _HintPosition = value; }
  }

  public Color HighlightColor
  {
    get { return _HighlightColor; }
    set
    {
      // Repaints only when the new color would actually be visible.
      if (_HighlightColor != value)
      {
        _HighlightColor = value;
        if (_Highlighted && Visible) Redraw();
      }
    }
  }

  public bool Highlighted
  {
    get { return _Highlighted; }
    // BringToFront runs on every change, even while hidden.
    set
    {
      if (value != _Highlighted)
      {
        _Highlighted = value;
        if (Visible) Redraw();
        BringToFront();
      }
    }
  }

  public int ID
  {
    get { return _Id; }
    set { _Id = value; }
  }

  /// <summary>
  /// True once a drag or the LocationShift setter leaves a non-zero shift.
  /// </summary>
  public bool IsCustomPosition
  {
    get { return _locationShift != Point.Empty; }
  }

  /// <summary>
  /// True from a dragging press until the drag ends, since the grab point is reset to Empty then.
  /// </summary>
  public bool IsDragging
  {
    get { return _dragStart != Point.Empty; }
  }

  public Point LocationShift
  {
    get { return _locationShift; }
    set
    {
      // A change repositions a shown hint at once and always raises EventLocationShiftChanged.
      if (_locationShift != value)
      {
        _locationShift = value;
        if (VisibleInternal) HintShowNow();
        EventLocationShiftChangedRaise();
      }
    }
  }

  public Size MaxTextSize
  {
    get { return _MaxTextSize; }
    set { _MaxTextSize = value; }
  }

  public float PointerPosition
  {
    get { return _PointerPosition; }
    set { _PointerPosition = value; }
  }

  public Point PreviousLocation
  {
    get { return _PreviousLocation; }
  }

  public bool ShowPointer
  {
    get { return _ShowPointer; }
    set { _ShowPointer = value; }
  }

  public HintTextOrientation TextOrientation
  {
    set { _TextOrientation = value; }
  }
  #endregion

  //=========================================================================================
  #region Methods : Type - PublicMembers
  /// <summary>
  /// Just redraws, without checks
  /// </summary>
  /// <param name="aGraphics"></param>
  /// <param name="aDestPoint">Where to print</param>
  public void DrawToGraphics(Graphics aGraphics, Point aDestPoint)
  {
    // The transform is saved, translated so the hint's origin lands on aDestPoint, and then
    // restored. The current _points are used, so a layout must already have been computed.
    Matrix savedTransform = aGraphics.Transform;

    aGraphics.TranslateTransform(aDestPoint.X, aDestPoint.Y);
    Redraw(aGraphics);

    aGraphics.Transform = savedTransform;
  }

  public void HintHide()
  {
    // Stopping the timer also cancels a pending delayed show.
    _timer.Stop();
    Visible = false;

    _visibleTime = 0;
  }

  public void HintShow()
  {
    HintShow(true, 0.0f);
  }

  public void HintShow(bool aWithDelay)
  {
    HintShow(aWithDelay, 0.0f);
  }

  public void HintShow(bool aWithDelay, float aVisibleTime)
  {
    // The sequence is: ensure a parent, hide any shown instance, and return on an empty caption or
    // when CanShow is off. Otherwise, store the auto-hide time and either start the delay or show
    // now.
    if (!_parentSet) ParentSet();

    if (Visible)
    {
      HintHide();
    }

    if (string.IsNullOrEmpty(_Caption)
      || !_CanShow) return;

    // Seconds to milliseconds, e.g. 1.5f gives 1500; 0 means no auto-hide.
    _visibleTime = (int)(aVisibleTime * 1000);

    if (aWithDelay)
    {
      _timer.Interval = (int)(HINT_SHOW_TIME * 1000);
      _timer.Start();
    }
    else
    {
      HintShowNow();
      // don't believe in magic when something is not happening:
      // first try is to move it front;
      BringToFront();
    }
  }

  public void HintShow(String aCaption, float aPosition)
  {
    // Always delayed, with no auto-hide.
    _Caption = aCaption;
    _PointerPosition = aPosition;
    HintShow(true, 0.0f);
  }


  public void PositionSet(Point aFirst, Point aLast)
  {
    // Updates only the endpoints, without the line check; a shown hint is laid out again at once.
    _first = aFirst;
    _last = aLast;

    if(VisibleInternal)
      HintShowNow();
  }

  public void SettingsSet(Point aFirst, Point aLast)
  {
    SettingsSet(aFirst, aLast, HintPosition.hpBottom, HintTextOrientation.htoHorizontal, HintPointerLocation.hplCenter);
  }

  public void SettingsSet(Point aFirst, Point aLast, HintPosition aHintPosition, HintTextOrientation aTextOrientation)
  {
    SettingsSet(aFirst, aLast, aHintPosition, aTextOrientation, HintPointerLocation.hplCenter);
  }

  public void SettingsSet(Point aFirst, Point aLast, HintPosition aHintPosition, HintTextOrientation aTextOrientation, HintPointerLocation aPointerLocation)
  {
    // The fields are assigned before the check, so invalid points are still stored when it throws.
    // (0,5)-(20,5) passes, and (0,0)-(3,4) throws.
    _first = aFirst;
    _last = aLast;

    _HintPosition = aHintPosition;
    _TextOrientation = aTextOrientation;
    _PointerLocation = aPointerLocation;

    if (_first.X != _last.X
        && _first.Y != _last.Y)
      throw new ArgumentException("Points must lie at one line: horizontal or vertical");
  }

  public void SizePrecalculate()
  {
    // Running the layout sets Width, Height and Location, letting callers read the hint's size
    // before it is shown.
    DataPrecalculate();
  }
  #endregion

  //=========================================================================================
  #region Methods : Dynamic - PrivateMembers

  private void DataPrecalculate()
  {
    // it takes time to detect it, so we can't do it in OnParentChange;
    // mostly OnParentChange is never happend;
    if (!_parentSet) ParentSet();

    // size of the text with orientation not taken into account
    SizeF textSize;
    // Measuring uses the same quality setting as painting, wrapping within _MaxTextSize.
    using (Graphics g = CreateGraphics())
    {
      DefaultQualitySet(g);
      textSize = g.MeasureString(_Caption, FONT_TEXT, _MaxTextSize);
    }

    // Extra width padding.
    textSize.Width += 5;

    // swap text size if need to be orientated. To make things easier
    if (_TextOrientation == HintTextOrientation.htoVertical 
     && (_HintPosition == HintPosition.hpTop || _HintPosition == HintPosition.hpBottom)
     || _TextOrientation == HintTextOrientation.htoHorizontal 
     && (_HintPosition == HintPosition.hpLeft || _HintPosition == HintPosition.hpRight))
      textSize = new SizeF(textSize.Height, textSize.Width);

    // lifting text when triangle exists
    int lift = _ShowPointer ? POINTER_WIDTH : 1;

    // paintings with hint outer frame
    Width = (int)Math.Ceiling(textSize.Width + 4);
    // Example: a measured size of 50×12 becomes 55×12, giving Width 59 and Height 16 + 6 = 22 with
    // a pointer.
    Height = (int)Math.Ceiling(textSize.Height + 4) + lift;
    int width = Width;
    int height = Height;
    // The outline is built for a pointer on the top edge: 0 and 4 are the top corners at the lift,
    // 1–3 form the triangle with tip 2 at the top centre, 5 and 6 are the bottom corners, and 7
    // returns to the left. With Width 59 the triangle X values are 27, 29 and 31.
    _points = new Point[8];
    _points[0] = new Point(0, lift);
    _points[1] = new Point(width / 2 - POINTER_DELTA, lift);
    _points[2] = new Point(width / 2, LINE_THICKNESS / 2);
    _points[3] = new Point(width / 2 + POINTER_DELTA, lift);
    _points[4] = new Point(width - 1, lift);
    _points[5] = new Point(width - 1, height - 1);
    _points[6] = new Point(1, height - 1);
    _points[7] = new Point(1, lift);

    // Near slides the triangle so its left base meets corner 0, and Far so its right base meets
    // corner 4. Example with Width 59 and Near: the shift is 27, so the points move to 0, 2 and 4.
    switch (_PointerLocation)
    {
      case HintPointerLocation.hplNear:
        _points[3].X -= (_points[1].X - _points[0].X);
        _points[2].X -= (_points[1].X - _points[0].X);
        _points[1].X = _points[0].X;
        if( _HintPosition == HintPosition.hpTop || _HintPosition == HintPosition.hpLeft)
          _points[1].X += 1; // small adjust
        break;
      case HintPointerLocation.hplFar:
        _points[1].X += (_points[4].X - _points[3].X);
        _points[2].X += (_points[4].X - _points[3].X);
        _points[3].X = _points[4].X;
        break;
    }

    // necessary rotation
    int i;
    // The anchor in parent coordinates, taken before any rotation.
    Point pPointer = PointerPointGet(_PointerPosition);
    Point pLocation = Location;

    // Left maps (x,y) to (Width−y, x) after the size swap, moving the pointer to the right edge.
    // Right transposes, putting it on the left edge. Top mirrors vertically, putting it at the
    // bottom. Each case then places the control so tip 2 lands on the anchor, with a 1-pixel nudge
    // for Right and Bottom.
    switch (_HintPosition)
    {
      case HintPosition.hpLeft:
        Size = new Size(Height, Width);
        for (i = 0; i < 8; i++)
          _points[i] = new Point(Width - _points[i].Y, _points[i].X);
        pLocation = new Point(pPointer.X - _points[2].X, pPointer.Y - _points[2].Y);
        break;
      
      case HintPosition.hpRight:
        Size = new Size(Height, Width);
        for (i = 0; i < 8; i++)
          _points[i] = new Point(_points[i].Y, _points[i].X);
        pLocation = new Point(pPointer.X - _points[2].X + 1, pPointer.Y - _points[2].Y);
        break;
      
      case HintPosition.hpTop:
        for (i = 0; i < 8; i++)
          _points[i] = new Point(_points[i].X, Height - _points[i].Y);
        pLocation = new Point(pPointer.X - _points[2].X, pPointer.Y - _points[2].Y);
        break;
      
      case HintPosition.hpBottom:
        pLocation = new Point(pPointer.X - _points[2].X, pPointer.Y - _points[2].Y + 1);
        break;
    }

    // *********************************************
    int dx, dy;
    if (!_ShowPointer)
    {
      // Without a pointer, the hint is moved 5 pixels away from the anchor on its own side; for
      // example, Top moves it up.
      dx = 0; dy = 0;
      switch (_HintPosition)
      {
        case HintPosition.hpTop: dy = 5; break;
        case HintPosition.hpBottom: dy = -5; break;
        case HintPosition.hpLeft: dx = 5; break;
        case HintPosition.hpRight: dx = -5; break;
      }
      pLocation = new Point(pLocation.X - dx, pLocation.Y - dy);
    }

    // shift by move
    if (IsCustomPosition && !IsDragging)
    {
      // новое расположение при наличии сдвига: указатель в серидине, показывается за последней точкой
      pLocation = PointerPointGet(0.5f);
      // A custom shift ignores the side and is applied from the segment midpoint; it is skipped
      // while a drag is in progress.
      pLocation.Offset(_locationShift);
    }

    // *********************************************
    LocationToHintAreaCoefGet(pLocation, out dx, out dy);

    // necessary move pointer
    if (_ShowPointer)
    {
      // With a pointer, only the overflow along the pointer's edge is corrected. The box slides
      // back while points 1–3 move the opposite way, so the tip stays on the anchor. Example: 10
      // pixels past the right edge gives X −10 and triangle X +10.
      if(_HintPosition == HintPosition.hpBottom || _HintPosition == HintPosition.hpTop)
        dy = 0;
      else dx = 0;

      _points[1].Offset(dx, dy);
      _points[2].Offset(dx, dy);
      _points[3].Offset(dx, dy);
    }

    pLocation = new Point(pLocation.X - dx, pLocation.Y - dy);

    Location = pLocation;
  }

  private static void DefaultQualitySet(Graphics aGraphics)
  {
    // disable smoothing mode to make text clear;
    aGraphics.SmoothingMode = SmoothingMode.Default;
  }

  /// <summary>
  /// Stopping the timer cancels a pending delayed show, so a direct call wins over the delay.
  /// </summary>
  private void HintShowNow()
  {
    // after initialization
    _timer.Stop();

    DataPrecalculate();
    if(!Visible) BringToFront();

    // to avoid double painting: first to graphics, second to form
    if (_cachedBitmap == null
      || _cachedBitmap.Size != Size)
    {
      // to save memory
      if (_cachedBitmap != null)
        _cachedBitmap.Dispose();

      // The bitmap is reused unless the layout changed the control's size.
      _cachedBitmap = new FormsFramework.Utils.CachedBmp(Width, Height, CreateGraphics());
    }

    Redraw(_cachedBitmap.BufferedGraphics);

    Visible = true;
    // With no auto-hide time, the timer stays stopped after showing.
    if (_visibleTime > 0)
    {
      _timer.Interval = _visibleTime;
      _timer.Start();
    }
  }

  private void EventBoundsUpdateRaise()
  {
    // Invokes the delegate stored under the key; the entry is null when nothing is subscribed.
    if (Events[_EventBoundsUpdate] != null)
      ((EventHandler)Events[_EventBoundsUpdate])(this, EventArgs.Empty);
  }

  private void EventCloseRaise()
  {
    if (Events[_EventClose] != null)
      ((EventHandler)Events[_EventClose])(this, EventArgs.Empty);
  }

  private void EventDragEndRaise()
  {
    if (Events[_EventDragEnd] != null)
      ((EventHandler)Events[_EventDragEnd])(this, EventArgs.Empty);
  }

  private void EventDragStartRaise()
  {
    if (Events[_EventDragStart] != null)
      ((EventHandler)Events[_EventDragStart])(this, EventArgs.Empty);
  }

  private void EventLocationShiftChangedRaise()
  {
    if (Events[_EventLocationShiftChanged] != null)
      ((EventHandler)Events[_EventLocationShiftChanged])(this, EventArgs.Empty);
  }

  private void LocationToHintAreaCoefGet(Point aLocation, out int aDx, out int aDy)
  {
    // Returns how far the control, placed at aLocation with its current size, extends past the
    // area. The value is positive beyond the right or bottom and negative before the left or top.
    // Example: area width 300, X 280 and Width 59 give dx 39, while X −5 gives −5.
    aDx = 0; aDy = 0;

    // Without a HintArea this needs Parent, so ParentSet must have run.
    Rectangle rect = _hintAreaSet ? _HintArea : new Rectangle(new Point(0, 0), Parent.Size);
    if (aLocation.X + Width > rect.Right) aDx = aLocation.X + Width - rect.Right;
    if (aLocation.Y + Height > rect.Bottom) aDy = aLocation.Y + Height - rect.Bottom;

    // When both sides overflow, the left or top result replaces the other.
    if (aLocation.X < rect.Left) aDx = aLocation.X - rect.Left;
    if (aLocation.Y < rect.Top) aDy = aLocation.Y - rect.Top;
  }

  private void ParentSet()
  {
    // Uses the outermost ancestor, so the hint can extend beyond the controlled control's bounds.
    Parent = TopLevelControlGet(_controlledControl);
    _parentSet = true;

    EventBoundsUpdateRaise();
  }

  private Point PointerPointGet(float aPointerPosition)
  {
    // The endpoints are mapped through screen coordinates into the parent's client space.
    Point pFirst = Parent.PointToClient(_controlledControl.PointToScreen(_first));
    Point pLast = Parent.PointToClient(_controlledControl.PointToScreen(_last));

    // Linear interpolation truncated to int. Example: (10,20) to (110,20) at 0.25 gives (35,20).
    return new Point(
      (int)(pFirst.X + (pLast.X - pFirst.X) * aPointerPosition),
      (int)(pFirst.Y + (pLast.Y - pFirst.Y) * aPointerPosition));
  }

  private void Redraw()
  {
    // Needs _cachedBitmap, which exists only after the first HintShowNow.
    Redraw(_cachedBitmap.BufferedGraphics);
  }

  private void Redraw(Graphics aGraphics)
  {
    // The drawing order is: copy the screen behind (pointer only, so the corners beside the
    // triangle match the background), fill the outline, draw the border or highlight, then draw
    // the text.
    DefaultQualitySet(aGraphics);

    // красим кэшированное ывозможно не отрисованное на арифическом экране, потому из глобальных координат
    if (_ShowPointer)
      aGraphics.CopyFromScreen(Parent.PointToScreen(Location), new Point(0, 0), Size);

    // заполдняем фон
    aGraphics.FillPolygon(BRUSH_TEXTBACK, _points);

    // выделяем фокус
    if (_Highlighted)
    {
      // With highlighting, a full-color border is drawn, then three outlines at alpha 100, each
      // moved 1 pixel toward the centre, forming an inner glow.
      lock (_PenLineHighlight)
      {
        _PenLineHighlight.Color = _HighlightColor;
        aGraphics.DrawLines(_PenLineHighlight, _points);

        _PenLineHighlight.Color = Color.FromArgb(100, _HighlightColor);
        RectangleF rect;
        using (GraphicsPath path = new GraphicsPath())
        {
          path.AddLines(_points);
          rect = path.GetBounds();
        }
        PointF pCenter = new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);

        Point[] p = new Point[_points.Length];
        Array.Copy(_points, p, _points.Length);
        for (int i = 0; i < 3; i++)
        {
          aGraphics.DrawLines(_PenLineHighlight, p);
          for (int j = 0; j < p.Length; j++)
          {
            p[j].X += p[j].X < pCenter.X ? 1 : -1;
            p[j].Y += p[j].Y < pCenter.Y ? 1 : -1;
          }
        }
      }
    }
    else
    {
      PEN_LINE.Alignment = PenAlignment.Inset;
      aGraphics.DrawLines(PEN_LINE, _points);
    }

    // рисуем текст
    Matrix transform = aGraphics.Transform;
    Matrix m = null;
    // The text box spans corners 0 and 5, which stay opposite corners of the box after any
    // rotation.
    RectangleF rectText = new RectangleF(
      Math.Min(_points[0].X, _points[5].X),
      Math.Min(_points[0].Y, _points[5].Y),
      Math.Abs(_points[0].X - _points[5].X),
      Math.Abs(_points[0].Y - _points[5].Y));
    
    lock (_HintStringFormat)
    {
      _HintStringFormat.Alignment = StringAlignment.Near;
      // When fewer than two font heights fit, the text is treated as one line and centred;
      // otherwise it is left-aligned and inset.
      if (rectText.Height / FONT_TEXT.Height < 2) // one line
      {
        _HintStringFormat.Alignment = StringAlignment.Center;
      }
      else if (_TextOrientation != HintTextOrientation.htoVertical)
        rectText.X += HIGHLIGHT_DELTA;

      if (_TextOrientation == HintTextOrientation.htoVertical)
      {
        // Vertical text uses the vertical direction flags, with the transform turned 180° about
        // the text box centre; the original transform is restored afterwards.
        m = transform.Clone();
        m.RotateAt(180, new PointF(rectText.X + rectText.Width / 2, rectText.Y + rectText.Height / 2));
        aGraphics.Transform = m;
        _HintStringFormat.FormatFlags = StringFormatFlags.DirectionRightToLeft | StringFormatFlags.DirectionVertical;

        if (rectText.Width / FONT_TEXT.Height < 2) // one line
        {
          _HintStringFormat.Alignment = StringAlignment.Center;
        }
        else rectText.Y += HIGHLIGHT_DELTA;
      }
      else _HintStringFormat.FormatFlags = 0;

      aGraphics.DrawString(_Caption, FONT_TEXT, BRUSH_TEXT, rectText, _HintStringFormat);
    }

    if (m != null)
    {
      aGraphics.Transform = transform;
      m.Dispose();

    }

    // Schedules OnPaint to show the updated cache.
    Invalidate();
  }

  private void Timer_Tick(object aSender, EventArgs aEventArgs)
  {
    // If shown, the auto-hide time has elapsed; otherwise the show delay has.
    if (VisibleInternal)
    {
      HintHide();
    }
    else
    {
      HintShowNow();
      BringToFront();
    }
  }

  private static Control TopLevelControlGet(Control aControl)
  {
    // Climbs the Parent chain; a control with no parent is returned as is.
    Control result = aControl;
    while (result.Parent != null) result = result.Parent;
    return result;
  }
  #endregion
}
}
