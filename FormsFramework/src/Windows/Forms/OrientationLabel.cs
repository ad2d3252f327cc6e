/*
 * Provides a control in which the user sets a direction by clicking or dragging. It draws a
 * background image, a rotated "Text" label and an arrow from a pivot point. OrientationType
 * selects one of three layouts, each with its own image, fixed size, pivot, arrow length and angle
 * range. Mouse input sets the angle in radians, snapped to 5-degree steps on press and continuous
 * while dragging. OnPaint converts that angle to whole degrees and raises EventEditValueChanged
 * when the degrees change. Releasing the mouse raises EventAngleChanged if the degrees differ from
 * the value held at press time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace FormsFramework.Windows.Forms
{
  public class OrientationLabel : System.Windows.Forms.Control
  {
    const string TEXT = "Text";

    static readonly Image _bottomImage;
    static readonly Image _leftImage;
    static readonly Image _rightImage;

    static readonly object _EventAngleChanged = new object();
    static readonly object _EventEditValueChanged = new object();

    private void EventAngleChangedRaise()
    {
      if (Events[_EventAngleChanged] != null)
        ((EventHandler)Events[_EventAngleChanged])(this, EventArgs.Empty);
    }

    private void EventEditValueChangedRaise()
    {
      if (Events[_EventEditValueChanged] != null)
        ((EventHandler)Events[_EventEditValueChanged])(this, EventArgs.Empty);
    }

    #region static

    /// <summary>
    /// The three background images are loaded once for the type and shared by every instance.
    /// </summary>
    static OrientationLabel()
    {
      var tDescriptionType = typeof(OrientationLabel);
      _bottomImage = AdvancedImageCollection.ImageGet(tDescriptionType, "OrientationBottom.png");
      _leftImage = AdvancedImageCollection.ImageGet(tDescriptionType, "OrientationLeft.png");
      _rightImage = AdvancedImageCollection.ImageGet(tDescriptionType, "OrientationRight.png");
    }

    /// <summary>
    /// The result lies in (−π/2, π/2). A vertical line divides by a double zero, giving an
    /// infinity, so the result is ±π/2.
    /// </summary>
    static private double AngleGet(float x1, float y1, float x2, float y2)
    {
      return Math.Atan((double)(y2 - y1) / (double)(x2 - x1));
    }

    #endregion

    #region Private Fields
    private bool _mouseDown = false;
    private int _Angle;
    private int _AngleOld;
    private Image _image;
    private OrientationControlType _OrientationType;
    private double _rAngle;
    private float _radius;
    private float _x1;
    private float _y1;
    private double _maxAngle;
    private double _minAngle;

    #endregion

    #region Private Methods

    /// <summary>
    /// Returns true when the radian angle changed, which tells callers whether to repaint.
    /// </summary>
    private bool AnglePrepare(int aX, int aY, bool aClick)
    {
      double tAngleOld = this._rAngle;
      switch (this._OrientationType)
      {
        case OrientationControlType.octBottom:
          {
            // Bottom layout: the pivot sits near the top, so points at or above it clamp to 0 on
            // the right or π on the left. Below the pivot, a negative arctangent (point down-left)
            // gets π added. For example, pivot (63,6) and click (53,16) give atan(10/−10) = −π/4,
            // which becomes 3π/4, or 135° down-left, because screen y grows downward.
            if (aY <= this._y1)
            {
              this._rAngle = aX >= this._x1 ? _minAngle : _maxAngle;
            }
            else
            {
              this._rAngle = OrientationLabel.AngleGet(this._x1, this._y1, (float)aX, (float)aY);
              if (this._rAngle < 0.0)
                this._rAngle += Math.PI;
            }
            break;
          }
        case OrientationControlType.octLeft:
          {
            // Left layout: points at or right of the pivot clamp to π/2 below or 3π/2 above. Other
            // points get π added, which keeps the angle inside (π/2, 3π/2).
            if (aX >= this._x1)
            {
              this._rAngle = aY >= this._y1 ? _minAngle : _maxAngle;
            }
            else
            {
              this._rAngle = OrientationLabel.AngleGet(this._x1, this._y1, (float)aX, (float)aY);

              this._rAngle += Math.PI;
            }
            break;
          }
        case OrientationControlType.octRight:
          {
            if (aX <= this._x1)
            {
              // Right layout: points at or left of the pivot clamp to ±π/2, the same as this
              // layout's min and max.
              this._rAngle = aY >= this._y1 ? (Math.PI / 2) : -(Math.PI / 2);
            }
            else
            {
              this._rAngle = OrientationLabel.AngleGet(this._x1, this._y1, (float)aX, (float)aY);
            }
            break;
          }
      }
      if (aClick)
      {
        // Rounds to whole degrees, cuts toward zero to a multiple of 5, then rounds by the
        // remainder. For example, 47° → 45, 48° → 50, and −48° → −45 with remainder −3 → −50.
        int step = Convert.ToInt32((180.0 * this._rAngle) / Math.PI);
        int angleStep = (step / 5) * 5;
        if ((step % 5) > 2) angleStep += 5;
        else if ((step % 5) < -2) angleStep -= 5;
        this._rAngle = (angleStep * Math.PI) / 180.0;
      }
      return this._rAngle != tAngleOld;
    }

    protected override void OnMouseDown(MouseEventArgs aEventArgs)
    {
      base.OnMouseDown(aEventArgs);
      this._mouseDown = true;
      // The degree value from before this press is kept so OnMouseUp can tell whether the drag
      // changed anything.
      this._AngleOld = this._Angle;
      if (this.AnglePrepare(aEventArgs.X, aEventArgs.Y, true))
        this.Invalidate();
    }

    protected override void OnMouseMove(MouseEventArgs aEventArgs)
    {
      base.OnMouseMove(aEventArgs);
      if (this._mouseDown && this.AnglePrepare(aEventArgs.X, aEventArgs.Y, false))
        this.Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs aEventArgs)
    {
      base.OnMouseUp(aEventArgs);
      this._mouseDown = false;
      // Compares the current radian angle converted to degrees, not _Angle, because _Angle is
      // updated only when painting.
      if (Convert.ToInt32(180.0 * this._rAngle / Math.PI) != this._AngleOld)
        this.EventAngleChangedRaise();
    }

    protected override void OnPaint(PaintEventArgs aEventArgs)
    {
      var tGraphics = aEventArgs.Graphics;
      tGraphics.SmoothingMode = SmoothingMode.AntiAlias;
      tGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
      // The previous degree value is kept so the end of OnPaint can detect a change and raise
      // EventEditValueChanged.
      var tAngle = this._Angle;
      this._Angle = Convert.ToInt32(180.0 * this._rAngle / Math.PI);
      tGraphics.DrawImage(this._image, 0, 0);
      var tWidthString = tGraphics.MeasureString(TEXT, this.Font).Width;
      int tTextRotation = 0;
      double tTextAngle = 0.0;
      float cos = 0, sin = 0;
      switch (this._OrientationType)
      {
        case OrientationControlType.octBottom:
          tTextRotation = this._Angle;
          tTextAngle = this._rAngle;
          // These are pixel offsets for the label along and across the arrow. The left layout adds
          // 180° so the text is not drawn upside down, and it shifts by the text width.
          cos = 6;
          sin = 3;
          break;
        case OrientationControlType.octLeft:
          tTextRotation = this._Angle + 180;
          tTextAngle = this._rAngle + Math.PI;
          cos = 10;
          sin = tWidthString - 3;
          break;
        case OrientationControlType.octRight:
          tTextRotation = this._Angle;
          tTextAngle = this._rAngle;
          cos = 7;
          sin = 3;
          break;
      }

      // Rotates the (cos, sin) offset by the text angle around the pivot, then moves the origin
      // there before rotating the text.
      tGraphics.TranslateTransform(this._x1 + (float)((double)cos * Math.Sin(tTextAngle)) - (float)((double)sin * Math.Cos(tTextAngle)),
        this._y1 - (float)((double)cos * Math.Cos(tTextAngle)) - (float)((double)sin * Math.Sin(tTextAngle)));
      tGraphics.RotateTransform((float)tTextRotation);
      using (Brush brush = new SolidBrush(this.ForeColor))
      {
        tGraphics.DrawString(TEXT, this.Font, brush, 0.0f, 0.0f);
      }
      tGraphics.ResetTransform();
      // The arrow starts one text-width out from the pivot, past the label, and ends at the
      // layout's radius, with its head at the far end.
      var tX1 = (float)(this._x1 + tWidthString * Math.Cos(this._rAngle));
      var tY1 = (float)(this._y1 + tWidthString * Math.Sin(this._rAngle));
      var tX2 = (float)(this._x1 + this._radius * Math.Cos(this._rAngle));
      var tY2 = (float)(this._y1 + this._radius * Math.Sin(this._rAngle));
      using (Pen tPen = new Pen(this.ForeColor, 1f)
      {
        EndCap = LineCap.ArrowAnchor
      })
        tGraphics.DrawLine(tPen, tX1, tY1, tX2, tY2);

      if (this._Angle != tAngle)
        this.EventEditValueChangedRaise();
    }
    #endregion

    #region Public Methods

    public OrientationLabel()
    {
      OrientationType = OrientationControlType.octBottom;
    }
    #endregion
    #region Public Properties

    public int Angle
    {
      get
      {
        return this._Angle;
      }
      set
      {
        if (this._Angle != value)
        {
          this._Angle = value;
          // Both degree and radian values are set here, so the following paint sees no change and
          // does not raise EventEditValueChanged for this assignment. For example, 90 becomes π/2.
          this._rAngle = (double)value / 180.0 * Math.PI;
          this.Invalidate();
        }
      }
    }

    public OrientationControlType OrientationType
    {
      get { return _OrientationType; }
      set
      {
        _OrientationType = value;
        // Each case sets Size before reading ClientRectangle, so the pivot and radius come from
        // the new size. For a 127×66 client area, bottom gives a pivot of (63,6) and a radius of
        // 66 − 17 = 49. The 66×127 layouts give a pivot of (59,63) for left or (6,63) for right,
        // both with radius 49. The angle is reset to that layout's start direction.
        switch (this._OrientationType)
        {
          case OrientationControlType.octBottom:
            {
              this._image = OrientationLabel._bottomImage;
              this.MinimumSize = new Size(127, 66);
              this.Size = new Size(127, 66);
              _minAngle = 0;
              _maxAngle = Math.PI;

              int revertX = 0, revertY = 17;
              this._x1 = ((this.ClientRectangle.Width) / 2) + revertX;
              this._y1 = 6;
              this._radius = (this.ClientRectangle.Height) - revertY;
              this._Angle = 0;
              this._rAngle = 0;
              break;
            }
          case OrientationControlType.octLeft:
            {
              this._image = OrientationLabel._leftImage;
              this.MinimumSize = new Size(66, 127);
              this.Size = new Size(66, 127);
              _minAngle = Math.PI / 2;
              _maxAngle = ((double)3 * Math.PI) / 2;

              int revertX = 17, revertY = 0;
              this._x1 = ((this.ClientRectangle.Width) - 7);
              this._y1 = ((this.ClientRectangle.Height) / 2) + revertY;
              this._radius = (this.ClientRectangle.Width) - revertX;
              this._Angle = 180;
              this._rAngle = Math.PI;
              break;
            }
          case OrientationControlType.octRight:
            {
              this._image = OrientationLabel._rightImage;
              this.MinimumSize = new Size(66, 127);
              this.Size = new Size(66, 127);
              _minAngle = -Math.PI / 2;
              _maxAngle = Math.PI / 2;

              int revertX = 17, revertY = 0;
              this._x1 = 6;
              this._y1 = ((this.ClientRectangle.Height) / 2) + revertY;
              this._radius = ((float)this.ClientRectangle.Width) - revertX;
              this._Angle = 0;
              this._rAngle = 0;
              break;
            }
        }
        this.Invalidate();
      }
    }

    #endregion
    #region Events
    public event EventHandler EventAngleChanged
    {
      add
      {
        this.Events.AddHandler(OrientationLabel._EventAngleChanged, value);
      }
      remove
      {
        this.Events.RemoveHandler(OrientationLabel._EventAngleChanged, value);
      }
    }

    public event EventHandler EventEditValueChanged
    {
      add
      {
        this.Events.AddHandler(OrientationLabel._EventEditValueChanged, value);
      }
      remove
      {
        this.Events.RemoveHandler(OrientationLabel._EventEditValueChanged, value);
      }
    }

    #endregion
  }
}
