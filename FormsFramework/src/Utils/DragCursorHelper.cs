/*
 * Builds custom drag-and-drop cursors that show a caption, optionally with an icon, and hands them
 * out during a drag. SetDragCursor renders the caption into a bitmap and passes it to three
 * builders. Each builder combines it with a trimmed system cursor image and stores the result in a
 * shared static field under _syncRoot. SetCursorFeedback, used as a GiveFeedback handler, picks
 * the stored cursor that matches the current effect. A timer started in the static constructor
 * frees all three cursors once no mouse button is held, so the default cursors return after the
 * drag.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace FormsFramework.Utils
{
  public static class DragCursorHelper
  {
    #region Private Vars

    /// <summary>
    /// These are the cursors for each drag effect. Null means none has been built yet or it was
    /// freed, and SetCursorFeedback then falls back to the default cursors.
    /// </summary>
    private static Cursor _copyCursor;
    private static Cursor _moveCursor;
    private static Cursor _nodropCursor;
    private static readonly object _syncRoot = new object();
    /// <summary>
    /// A Windows Forms timer, so its ticks run on the UI thread's message loop; it polls the mouse
    /// state to detect the end of a drag.
    /// </summary>
    private static readonly Timer _timer = new Timer();
    private static readonly Font FONT_TEXT = FontUtils.FontCreate("Verdana", 8);

    #endregion

    #region Private Methods

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern bool DestroyIcon(IntPtr aHandle);

    /// <summary>
    /// Takes the field by reference, so setting it to null clears the static field itself; a null
    /// field is left as it is. DestroyIcon releases the icon handle that GetHicon created for the
    /// cursor.
    /// </summary>
    private static void DestroyCursor(ref Cursor aCursor)
    {
      lock (_syncRoot)
      {
        if (aCursor != null)
        {
          if (Environment.OSVersion.Platform == PlatformID.Win32NT)   // user32 exists on Windows only; elsewhere Dispose frees the cursor
            DestroyIcon(aCursor.Handle);
          aCursor.Dispose();
          aCursor = null;
        }
      }
    }

    /// <summary>
    /// Returns a new bitmap, owned by the caller, that holds only the visible part of a cursor. The
    /// corner pixel is taken as the background, and the image is cropped to the box around every
    /// pixel that differs from it. For example, an arrow drawn in a 32x32 area with marks at x
    /// 0..11 and y 0..18 gives a 12x19 result.
    /// </summary>
    private static Bitmap GetCursorImage(Cursor aBaseCursor)
    {
      Size cursorSize = aBaseCursor.Size;
      if (cursorSize.IsEmpty)   // Mono: the standard cursors report no size
        cursorSize = SystemInformation.CursorSize;
      using (var image = new Bitmap(cursorSize.Width, cursorSize.Height))
      {
        using (Graphics graph = Graphics.FromImage(image))
        {
          var rBounds = new Rectangle(0, 0, cursorSize.Width, cursorSize.Height);
          aBaseCursor.Draw(graph, rBounds);
          Color cornerPixel = image.GetPixel(0, 0);
          // The bounds start inverted so that the first differing pixel sets all four.
          int top = image.Height;
          int right = 0;
          int left = image.Width;
          int bottom = 0;

          // Find the smallest rectangle that surrounds all
          // pixels not the color of the corner pixel.

          for (int y = 0; y < cursorSize.Height; y++)
          {
            for (int x = 0; x < cursorSize.Width; x++)
            {
              if (!image.GetPixel(x, y).Equals(cornerPixel))
              {
                if (x < left)
                  left = x;
                if (x > right)
                  right = x;
                if (y < top)
                  top = y;
                if (y > bottom)
                  bottom = y;
              }
            }
          }

          int width = right - left + 1;
          int height = bottom - top + 1;
          var rTarget = new Rectangle(0, 0, width, height);
          var result = new Bitmap(width, height);

          using (Graphics g = Graphics.FromImage(result))
            g.DrawImage(image, rTarget, left, top, width, height, GraphicsUnit.Pixel);

          return result;
        }
      }
    }

    /// <summary>
    /// Called after the icon is drawn and before the text, so these settings affect only the text;
    /// single-bit grid-fit text draws solid pixels without blended edges.
    /// </summary>
    private static void GraphicsDefaultPropertiesSet(Graphics aGraphics)
    {
      aGraphics.CompositingMode = CompositingMode.SourceOver;
      aGraphics.CompositingQuality = CompositingQuality.Default;
      aGraphics.InterpolationMode = InterpolationMode.Bilinear;
      aGraphics.PageScale = 1;
      aGraphics.PageUnit = GraphicsUnit.Display;
      aGraphics.PixelOffsetMode = PixelOffsetMode.Default;
      aGraphics.SmoothingMode = SmoothingMode.None;
      aGraphics.TextContrast = 4;
      aGraphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
    }

    /// <summary>
    /// The canvas gets 20 spare pixels on each axis; the caption is centred and the arrow's
    /// top-left corner is placed at the centre. For example, a 100x20 caption and a 12x19 arrow
    /// give a 132x59 canvas with centre (66, 30). The caption goes at (16, 20), the arrow at (66,
    /// 30), and the 9x9 plus box at (79, 50), just past the arrow's lower right.
    /// </summary>
    private static void MakeCopyCursor(Image aBaseImage)
    {
      using (var arrowImage = GetCursorImage(Cursors.Arrow))
      {
        using (var image = new Bitmap(arrowImage.Width + aBaseImage.Width + 20, arrowImage.Height + aBaseImage.Height + 20))
        {
          var midX = (int) System.Math.Round(image.Width/2d);
          var midY = (int) System.Math.Round(image.Height/2d);

          using (Graphics graph = Graphics.FromImage(image))
          {
            graph.DrawImage(aBaseImage, midX - aBaseImage.Width/2, midY - aBaseImage.Height/2);
            graph.DrawImage(arrowImage, midX, midY);

            using (var plusImage = new Bitmap(9, 9))
            {
              Rectangle plusImageRect;

              using (Graphics plusGraph = Graphics.FromImage(plusImage))
              {
                plusImageRect = new Rectangle(0, 0, 8, 8);
                plusGraph.Clear(Color.White);

                using (var plusPen = new Pen(Color.Black, -1))
                {
                  plusGraph.DrawRectangle(plusPen, plusImageRect);
                  plusGraph.DrawLine(plusPen, 4, 2, 4, 6);
                  plusGraph.DrawLine(plusPen, 2, 4, 6, 4);
                }
              }

              var point = new
              Point(midX + arrowImage.Width + 1, midY +arrowImage.Height + 1);
              graph.DrawImage(plusImage, point);
            }

            // The old cursor is freed before the new one is stored, so repeated calls do not keep
            // earlier handles alive.
            DestroyCursor(ref _copyCursor);

            lock (_syncRoot)
            {
              _copyCursor = new Cursor(image.GetHicon());
            }
          }
        }
      }
    }

    /// <summary>
    /// Uses the same layout as MakeCopyCursor, without the plus box.
    /// </summary>
    private static void MakeMoveCursor(Image aBaseImage)
    {
      using (var arrowImage = GetCursorImage(Cursors.Arrow))
      {
        using (var image = new Bitmap(arrowImage.Width + aBaseImage.Width + 20, arrowImage.Height + aBaseImage.Height + 20))
        {
          var midX = (int) System.Math.Round(image.Width/2d);
          var midY = (int) System.Math.Round(image.Height/2d);

          using (Graphics graph = Graphics.FromImage(image))
          {
            graph.DrawImage(aBaseImage, midX - aBaseImage.Width/2, midY - aBaseImage.Height/2);
            graph.DrawImage(arrowImage, midX, midY);
          }

          DestroyCursor(ref _moveCursor);

          lock (_syncRoot)
          {
            _moveCursor = new Cursor(image.GetHicon());
          }
        }
      }
    }

    /// <summary>
    /// Uses the same layout as the move cursor, with the trimmed no-drop cursor image in place of
    /// the arrow.
    /// </summary>
    private static void MakeNoDropCursor(Image aBaseImage)
    {
      using (var noImage = GetCursorImage(Cursors.No))
      {
        using (var image = new Bitmap(noImage.Width + aBaseImage.Width + 20, noImage.Height + aBaseImage.Height + 20))
        {
          var midX = (int)System.Math.Round(image.Width / 2d);
          var midY = (int)System.Math.Round(image.Height / 2d);

          using (Graphics graph = Graphics.FromImage(image))
          {
            graph.DrawImage(aBaseImage, midX - aBaseImage.Width/2, midY - aBaseImage.Height/2);
            graph.DrawImage(noImage, midX, midY);
          }

          DestroyCursor(ref _nodropCursor);

          lock (_syncRoot)
          {
            _nodropCursor = new Cursor(image.GetHicon());
          }
        }
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Every 100 ms, if no mouse button is down, all three cursors are freed. So SetDragCursor must
    /// be called while the drag button is held; otherwise the next tick discards the cursors before
    /// the drag uses them.
    /// </summary>
    static DragCursorHelper()
    {
      _timer.Interval = 100;
      _timer.Tick += (delegate
      {
        if (Control.MouseButtons == MouseButtons.None)
        {
          DestroyCursor(ref _moveCursor);
          DestroyCursor(ref _nodropCursor);
          DestroyCursor(ref _copyCursor);
        }
      });

      Application.ApplicationExit += (delegate
      {
        _timer.Dispose();
      });

      _timer.Start();
    }

    /// <summary>
    /// Only an effect exactly equal to None, Copy or Move is handled; combined flags or other
    /// effects leave UseDefaultCursors as it was.
    /// </summary>
    public static void SetCursorFeedback(object aSender, GiveFeedbackEventArgs aEventArgs)
    {
      switch (aEventArgs.Effect)
      {
          case DragDropEffects.None:
          {
            if (_nodropCursor != null)
            {
              Cursor.Current = _nodropCursor;
              aEventArgs.UseDefaultCursors = false;
            }
            else
              aEventArgs.UseDefaultCursors = true;

            break;
          }
          case DragDropEffects.Copy:
          {
            if (_copyCursor != null)
            {
              Cursor.Current = _copyCursor;
              aEventArgs.UseDefaultCursors = false;
            }
            else
              aEventArgs.UseDefaultCursors = true;

            break;
          }
          case DragDropEffects.Move:
          {
            if (_moveCursor != null)
            {
              Cursor.Current = _moveCursor;
              aEventArgs.UseDefaultCursors = false;
            }
            else
              aEventArgs.UseDefaultCursors = true;

            break;
          }
      }
    }

    /// <summary>
    /// The caption is measured on a throwaway 1x1 bitmap before the real canvas size is known. The
    /// width is the icon width plus the rounded-up text width, and the height is the larger of the
    /// two. For example, a 16x16 icon and text measuring 40.3x13.2 give 57x16, with the text drawn
    /// at x 16, y 1.4.
    /// </summary>
    public static void SetDragCursor(string aText, Image aIcon)
    {
      SizeF stringSize;

      using (var measure = new Bitmap(1, 1))
      using (Graphics graph = Graphics.FromImage(measure))
        stringSize = graph.MeasureString(aText, FONT_TEXT);

      var imageSize = new Size(aIcon.Width + (int)System.Math.Ceiling((double)stringSize.Width), System.Math.Max(aIcon.Height, (int) System.Math.Ceiling((double) stringSize.Height)));

      // Returning early leaves any cursors from an earlier call in place.
      if (imageSize.IsEmpty)
        return;

      using (var image = new Bitmap(imageSize.Width, imageSize.Height))
      {
        using (Graphics graph = Graphics.FromImage(image))
        {
          graph.DrawImage(aIcon, 0, 0);
          GraphicsDefaultPropertiesSet(graph);
          graph.DrawString(aText, FONT_TEXT, Brushes.Black, aIcon.Width, (imageSize.Height - stringSize.Height) / 2);
        }

        MakeCopyCursor(image);
        MakeMoveCursor(image);
        MakeNoDropCursor(image);
      }
    }

    /// <summary>
    /// Caption-only variant: the canvas is exactly the rounded-up text size, and the text is drawn
    /// at the origin.
    /// </summary>
    public static void SetDragCursor(string aText)
    {
      using (var image = new Bitmap(1, 1))
      {
        using (Graphics imageGraph = Graphics.FromImage(image))
        {
          SizeF stringSize = imageGraph.MeasureString(aText, FONT_TEXT);
          var imageSize = new Size((int)System.Math.Ceiling((double)stringSize.Width), (int)System.Math.Ceiling((double)stringSize.Height));

          if (imageSize.IsEmpty)
            return;

          using (var image2 = new Bitmap(imageSize.Width, imageSize.Height))
          {
            using (Graphics image2Graph = Graphics.FromImage(image2))
            {
              GraphicsDefaultPropertiesSet(image2Graph);
              image2Graph.DrawString(aText, FONT_TEXT, Brushes.Black, 0, 0);
            }

            MakeCopyCursor(image2);
            MakeMoveCursor(image2);
            MakeNoDropCursor(image2);
          }
        }
      }
    }

    #endregion
  }
}
