/*
 * Abstract callbacks for RTF events: document and group start and end, control words and keywords
 * with an optional integer parameter, and text.
 */
using System;

namespace FrameworkBase.Utils.RTF
{
  public abstract class SarParser
  {
    public abstract void RtfControl(String aKey, bool aHasParameter, int aParameter);
    public abstract void RtfDocumentEnd();
    public abstract void RtfDocumentStart();
    public abstract void RtfGroupEnd();
    public abstract void RtfGroupStart();
    public abstract void RtfKeyword(String aKey, bool aHasParameter, int aParameter);
    public abstract void RtfText(String aText);
  }
}
