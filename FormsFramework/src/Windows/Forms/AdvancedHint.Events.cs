/*
 * Mouse handling, painting and event plumbing for the hint. Each event is stored in the control's
 * Events list under its own static key. With CanDrag on, a left press starts a drag and each
 * left-button move shifts the hint while keeping it inside the hint area. The move also records
 * the hint's offset from the segment midpoint. Release commits that offset and raises DragEnd,
 * then LocationShiftChanged. A left release with no movement raises EventClose. Painting only
 * copies the cached bitmap and never erases the background.
 */
using System;
using System.Windows.Forms;
using Brush = System.Drawing.Brush;
using Font = System.Drawing.Font;
using Pen = System.Drawing.Pen;
using Point = System.Drawing.Point;

namespace FormsFramework.Windows.Forms
{
  partial class AdvancedHint
  {
    public event EventHandler EventBoundsUpdate
    {
      add { Events.AddHandler(_EventBoundsUpdate, value); }
      remove { Events.RemoveHandler(_EventBoundsUpdate, value); }
    }

    public event EventHandler EventClose
    {
      add { Events.AddHandler(_EventClose, value); }
      remove { Events.RemoveHandler(_EventClose, value); }
    }

    public event EventHandler EventDragEnd
    {
      add { Events.AddHandler(_EventDragEnd, value); }
      remove { Events.RemoveHandler(_EventDragEnd, value); }
    }

    public event EventHandler EventDragStart
    {
      add { Events.AddHandler(_EventDragStart, value); }
      remove { Events.RemoveHandler(_EventDragStart, value); }
    }

    public event EventHandler EventLocationShiftChanged
    {
      add { Events.AddHandler(_EventLocationShiftChanged, value); }
      remove { Events.RemoveHandler(_EventLocationShiftChanged, value); }
    }

    /// <summary>
    /// A press counts only when the left button alone is down. It clears the dragged flag and, with
    /// CanDrag on, stores the grab point and the current shift. Any other press during a drag ends
    /// it the same way a left release does.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs aEventArgs)
    {
      base.OnMouseDown(aEventArgs);
      if (aEventArgs.Button == MouseButtons.Left
        && MouseButtons == MouseButtons.Left)
      {
        _hintDragged = false;
        if (_CanDrag)
        {
          _dragStarted = true;
          _dragStart = aEventArgs.Location;
          _newLocationShift = _locationShift;
          EventDragStartRaise();
        }
      }
      else if (_CanDrag && _dragStarted)
      {
        _dragStarted = false;
        _dragStart = Point.Empty;
        bool buildPointerPointEvent = _newLocationShift != _locationShift;
        if (buildPointerPointEvent) _locationShift = _newLocationShift;
        EventDragEndRaise();
        if (buildPointerPointEvent)
          EventLocationShiftChangedRaise();
      }
    }

    protected override void OnMouseMove(MouseEventArgs aEventArgs)
    {
      base.OnMouseMove(aEventArgs);
      BringToFront(); // it is on top
      if (aEventArgs.Button == MouseButtons.Left)
      {
        _hintDragged = true;
        // Any left-button move marks the hint as dragged, which suppresses EventClose on release
        // even when CanDrag is off.
        if (_CanDrag && _dragStarted)
        {
          //  вычисляем границы экрана
          Point newLocation = new Point(Location.X + aEventArgs.X - _dragStart.X, Location.Y + aEventArgs.Y - _dragStart.Y);
          // The new top-left keeps the grab point under the cursor, and any overflow past the hint
          // area is then subtracted. Example: Location (100,50), grab (10,5), cursor (14,5) gives
          // (104,50). With Width 59 and an area right edge of 160, dx is 3, so X becomes 101.
          int dx, dy;
          LocationToHintAreaCoefGet(newLocation, out dx, out dy);

          Point oldPointerPoint = PointerPointGet(0.5f); // from-to middle

          newLocation.X -= dx;
          newLocation.Y -= dy;

          // The shift is measured from the segment midpoint, the same origin DataPrecalculate adds
          // it to for a custom position.
          _newLocationShift = new Point(newLocation.X - oldPointerPoint.X, newLocation.Y - oldPointerPoint.Y);
          Location = newLocation;
        }
      }
    }

    protected override void OnMouseUp(MouseEventArgs aEventArgs)
    {
      base.OnMouseUp(aEventArgs);
      if (aEventArgs.Button == MouseButtons.Left)
      {
        // A release with no movement since the press is treated as a click that asks for the hint
        // to close.
        if (!_hintDragged)
          EventCloseRaise();

        if (_CanDrag && _dragStarted)
        {
          _dragStarted = false;
          _dragStart = Point.Empty;
          // The drag markers are cleared and the shift is committed before the events fire, so
          // handlers see IsDragging false and the new LocationShift. LocationShiftChanged fires
          // only if the shift actually changed.
          bool buildPointerPointEvent = _newLocationShift != _locationShift;
          if (buildPointerPointEvent) _locationShift = _newLocationShift;
          EventDragEndRaise();
          if (buildPointerPointEvent)
            EventLocationShiftChangedRaise();
        }
      }
    }

    protected override void OnLocationChanged(EventArgs aEventArgs)
    {
      // PreviousLocation takes the value stored by the previous change before _location is
      // overwritten.
      _PreviousLocation = _location;
      _location = Location;
      base.OnLocationChanged(aEventArgs);
    }

    protected override void OnPaint(PaintEventArgs aEventArgs)
    {
      // Only the cached bitmap is drawn; HintShowNow and Redraw render the hint into it
      // beforehand.
      DefaultQualitySet(aEventArgs.Graphics);
      _cachedBitmap.Draw(aEventArgs.Graphics);
    }

    /// <summary>
    /// Left empty so nothing is erased before OnPaint, leaving the cached bitmap as the only source
    /// of pixels.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs aEventArgs)
    {
    }
  }
}
