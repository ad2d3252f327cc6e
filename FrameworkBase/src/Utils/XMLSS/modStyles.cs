/*
 * Renders a collection of Style objects as the Styles section of SpreadsheetML workbook markup,
 * writing text lines to a StreamWriter or an HtmlTextWriter. WriteStyles and WriteStylesHtml are
 * the only public entry points: each writes the opening Styles tag, a fixed Default style, one
 * Style element per item in enumeration order and the closing tag. WriteStyle and WriteStyleHtml
 * build each element from six helpers, always in the order Alignment, Borders, Font, Interior,
 * NumberFormat, Protection. The helpers map enum values to keywords and return attribute fragments
 * that each begin with a space, so they can be joined directly; most optional attributes are left
 * out when their value is empty, zero or false. The ss: and x: prefixes must be declared by the
 * markup that encloses this section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
namespace FrameworkBase.Utils.XMLSS
{
    /// <summary>
    /// Every member is static and works only on its arguments, so the writers share no state
    /// between calls.
    /// </summary>
    internal sealed class modStyles
    {
        static string FontFamily(ref Style mstyle)
        {
            string sFontFamily = string.Empty;
            // An x:Family attribute is always returned: nlFFSwiss gives x:Family="Swiss", and any
            // value outside the listed members falls back to Automatic, as nlFFautomatic does.
            switch(mstyle.Font_Familyx )
            {
                case  Style.nlFontFamily.nlFFautomatic:
                    sFontFamily = "Automatic";
                    break;
                case  Style.nlFontFamily.nlFFDecorative:
                    sFontFamily = "Decorative";
                    break;
                case  Style.nlFontFamily.nlFFModern:
                    sFontFamily = "Modern";
                    break;
                case  Style.nlFontFamily.nlFFRoman:
                    sFontFamily = "Roman";
                    break;
                case  Style.nlFontFamily.nlFFScript:
                    sFontFamily = "Script";
                    break;
                case  Style.nlFontFamily.nlFFSwiss:
                    sFontFamily = "Swiss";
                    break;
                default:
                    sFontFamily = "Automatic";
                    break;
            }
            return " x:Family=\"" + sFontFamily + "\"";
        }
        static string FontCharSet(ref Style mstyle)
        {
            string sFontCharSet =  string.Empty;
            // A char set of 0 yields an empty string and the attribute is omitted; a value of 161
            // would give x:CharSet="161".
            if ( mstyle.Font_CharSetx != 0 )
            {
                sFontCharSet = " x:CharSet=\"" + mstyle.Font_CharSetx.ToString() + "\"";            
            }
            return sFontCharSet; 
        }
        static string FontUnderline (ref Style mstyle)
        {
            string sFontUnderLine = string.Empty;
            // The attribute is always emitted, and values outside the listed members fall back to
            // None.
            switch( mstyle.Font_UnderLine )
            {
                case Style.nlUnderline.nlULNone:
                    sFontUnderLine = "None";
                    break;
                case Style.nlUnderline.nlULSingle:
                    sFontUnderLine = "Single";
                    break;
                case Style.nlUnderline.nlULDouble:
                    sFontUnderLine = "Double";
                    break;
                case Style.nlUnderline.nlULSingleAccounting:
                    sFontUnderLine = "SingleAccounting";
                    break;
                case Style.nlUnderline.nlULDoubleAccounting:
                    sFontUnderLine = "DoubleAccounting";
                    break;
                default:
                    sFontUnderLine = "None"; 
                    break;  
            }
            return " ss:Underline=\"" + sFontUnderLine + "\"";
        }
        static string FontVerticalAlign ( ref Style mstyle)
        {
            string sVerticalAlign = string.Empty;
            // Maps the three listed members to their keywords and wraps the result in an
            // ss:VerticalAlign attribute in every case.
            switch( mstyle.Font_VerticalAlign )
            {
                case Style.nlVerticalAlign.nlVANone:
                    sVerticalAlign = "None";
                    break;
                case Style.nlVerticalAlign.nlVASubscript:
                    sVerticalAlign = "Subscript";
                    break;
                case Style.nlVerticalAlign.nlVASuperscript:
                    sVerticalAlign = "Superscript";
                    break;
            }
            return  " ss:VerticalAlign=\"" + sVerticalAlign + "\"";
        }
        static string GetBorder( ref Border bord)
        {
           string sBorder = string.Empty;
            // Attributes are built in the order Position, Color, LineStyle, Weight; a left,
            // continuous border coloured #000000 whose weight casts to 1 gives Border
            // ss:Position="Left" ss:Color="#000000" ss:LineStyle="Continuous" ss:Weight="1".
            sBorder  += BorderPosition(ref bord);
            // Color is written only when StringComparator.Compare reports it as different from an
            // empty string, so an empty colour leaves the attribute out.
            if (StringComparator.Compare( bord.Color, "",false) != 0) 
            {
                sBorder = sBorder + " ss:Color=\"" + bord.Color + "\"";
            }
            sBorder  += LineStyle( ref bord );
            // Weight is written as the enum member's underlying integer, not its name, so the
            // numeric values of nlBorderWeight are what appear in the markup.
            sBorder = sBorder + " ss:Weight=\"" + ((int)bord.Weight).ToString() + "\"";
            // Returns a single indented line without a line break; GetBorders adds the break after
            // each border.
            return "       <Border "   + sBorder  +" />";           
        }
        static string LineStyle ( ref Border bord)
        {
            string sBorderLineStyle = string.Empty;            
            // Each listed line style maps to the keyword with the same name minus the nlBord
            // prefix.
            switch( bord.LineStyle)
            {
                case nlBorderLineStyle.nlBordNone:
                    sBorderLineStyle = "None"; 
                    break;
                case nlBorderLineStyle.nlBordContinuous:
                    sBorderLineStyle = "Continuous";
                    break;
                case  nlBorderLineStyle.nlBordDash:
                    sBorderLineStyle = "Dash";
                    break;
                case  nlBorderLineStyle.nlBordDot:
                    sBorderLineStyle = "Dot";
                    break;
                case  nlBorderLineStyle.nlBordDashDot:
                    sBorderLineStyle = "DashDot";
                    break;
                case  nlBorderLineStyle.nlBordDashDotDot:
                    sBorderLineStyle = "DashDotDot";
                    break;
                case  nlBorderLineStyle.nlBordSlantDashDot:
                    sBorderLineStyle = "SlantDashDot";
                    break;
                case  nlBorderLineStyle.nlBordDouble:
                    sBorderLineStyle = "Double";
                    break;
            }
            return " ss:LineStyle=\"" + sBorderLineStyle +"\"";             
        }
        static string BorderPosition(ref Border bord)
        {
            string sPosition =  String.Empty;
            // Position values outside the listed members fall back to Bottom.
            switch (  bord.Position )
            {
                case  nlBorderPosition.nlBordLeft:
                    sPosition = "Left";
                    break;                
                case  nlBorderPosition.nlBordTop:
                    sPosition = "Top";
                    break;
                case nlBorderPosition.nlBordRight:
                    sPosition = "Right";
                    break;
                case  nlBorderPosition.nlBordBottom:
                    sPosition = "Bottom";
                    break;
                case  nlBorderPosition.nlBordDiagonalLeft:
                    sPosition = "DiagonalLeft";
                    break;
                case  nlBorderPosition.nlBordDiagonalRight:
                    sPosition = "DiagonalRight";
                    break;
                default:
                    sPosition = "Bottom";
                    break;
            }
            return " ss:Position=\"" + sPosition + "\"";             
        }
        static string GetAlignMent(ref Style mstyle)
         {
             string sAlignment = string.Empty;
             // Horizontal and ReadingOrder appear only when their helpers return text, Indent is
             // always written even when it is 0, Rotate only when non-zero, and the three flags
             // only when set, each as "1".
             sAlignment += HorAlignVal(ref mstyle );
             sAlignment = sAlignment + " ss:Indent=\"" + mstyle.Alignment_Indent.ToString() + "\"";
             sAlignment += ReadOrder(ref mstyle);
             if (mstyle.Alignment_Rotate != 0.0d)
             {                 
                 sAlignment = sAlignment + " ss:Rotate=\"" + mstyle.Alignment_Rotate.ToString() + "\"";
             }
             if (mstyle.Alignment_ShrinkToFit == true)
             {
                 sAlignment += " ss:ShrinkToFit=\"1\"";
             }
             // Alignment_Vertical has an effect only for the nlVertical value, and it becomes
             // ss:VerticalText rather than a vertical alignment keyword.
             if (mstyle.Alignment_Vertical == Style.nlVertical.nlVertical)
             {
                 sAlignment += " ss:VerticalText=\"1\"";
             }
             if (mstyle.Alignment_WrapText == true)
             {
                 sAlignment += " ss:WrapText=\"1\"";
             }
             return "      <Alignment " + sAlignment + " />";
         }
         static string ReadOrder(ref Style mstyle)
         {
             string sReadingOrder = string.Empty;
             string sTemp = string.Empty;
             // A value not listed leaves sTemp empty, the check below then fails and an empty
             // string is returned, so no ReadingOrder attribute is written.
             switch (mstyle.Alignment_ReadOrder)
             {
                 case Style.nlReadingOrder.nlRightToLeft:
                     sTemp = "RightToLeft";                    
                     break;
                 case Style.nlReadingOrder.nlLeftToRight:
                     sTemp = "LeftToRight";
                     break;
                 case Style.nlReadingOrder.nlContext:
                     sTemp = "Context";
                     break;             
             }
             if (StringComparator.Compare(sTemp, "", false) != 0)
             {
                 sTemp = " ss:ReadingOrder=\"" + sTemp + "\"";
                 sReadingOrder = sTemp;
             }
             return sReadingOrder;
         }
         static string HorAlignVal(ref Style mstyle)
         {
             string sReturn = string.Empty;
             string sHorizontal = string.Empty;
             // For nlHorAutomatic, or any value not listed, sHorizontal stays empty and the
             // Horizontal attribute is omitted; nlHorCenter gives ss:Horizontal="Center".
             switch( mstyle.Alignment_Horizontal )
             {
                 case Style.nlHorizAlignment.nlHorAutomatic:
                    break;
                 case Style.nlHorizAlignment.nlHorLeft:
                    sHorizontal = "Left";
                    break;
                 case  Style.nlHorizAlignment.nlHorRight:
                    sHorizontal = "Right";
                    break;
                 case  Style.nlHorizAlignment.nlHorCenter:
                    sHorizontal = "Center";
                    break;
                 case  Style.nlHorizAlignment.nlHorFill:
                    sHorizontal = "Fill";
                    break;
                case  Style.nlHorizAlignment.nlHorJustify:
                    sHorizontal = "Justify";
                    break;
                case  Style.nlHorizAlignment.nlHorCenterAcrossSelection:
                    sHorizontal = "CenterAcrossSelection";
                    break;
                case  Style.nlHorizAlignment.nlHorDistributed:
                    sHorizontal = "Distributed";         
                    break;
                case  Style.nlHorizAlignment.nlHorJustifyDistributed:
                    sHorizontal = "JustifyDistributed";
                    break;
             }
             if ( StringComparator.Compare( sHorizontal ,"",false ) != 0 )
             {                 
                sHorizontal =  " ss:Horizontal=\"" + sHorizontal + "\"";
                sReturn = sHorizontal;
             }             
             return sReturn;
         }
         static string GetBorders( ref Style mstyle)
         {
            System.Text.StringBuilder SBorder = new System.Text.StringBuilder();
            // An empty Borders collection yields a self-closing tag that ends in a line break,
            // while a filled one ends on the closing tag without a trailing break.
            if ( mstyle.Borders.Count == 0)
            {
                SBorder.Append( "      <Borders />\r\n");                
            }
            else
            {
                SBorder.Append( "      <Borders>\r\n");
                // The non-generic enumerator hands back objects, so each item must be a Border or
                // the cast below throws InvalidCastException.
                System.Collections.IEnumerator myEnum = mstyle.Borders.GetEnumerator();
                while ( myEnum.MoveNext() )  
                {
                    Border currentBorder = (Border) myEnum.Current;
                    SBorder.Append(GetBorder (ref currentBorder) + "\r\n");                                      
                }
                SBorder.Append( "      </Borders>");                
            }
            return SBorder.ToString();            
         }
         static string GetFont(ref Style mstyle)
         {
             string sFont = string.Empty;
             // Each boolean font flag emits its attribute with value "1" only when true; false
             // flags are omitted rather than written as "0".
             if (mstyle.Font_Bold == true)
             {
                 sFont += " ss:Bold=\"1\"";
             }
             // Color and FontName are written only when they compare as non-empty.
             if (StringComparator.Compare(mstyle.Font_Color, "", false) != 0)
             {
                 sFont = sFont + " ss:Color=\"" + mstyle.Font_Color + "\"";
             }
             if (  StringComparator.Compare(mstyle.Font_Name,"",false) != 0)
             {
                 sFont = sFont + " ss:FontName=\"" + mstyle.Font_Name + "\"";
             }
             if (mstyle.Font_Italic == true)
             {
                 sFont += " ss:Italic=\"1\"";
             }
             if (mstyle.Font_Outline == true)
             {
                 sFont += " ss:OutLine=\"1\"";
             }
             if (mstyle.Font_Shadow == true)
             {
                 sFont += " ss:Shadow=\"1\"";
             }
             if (mstyle.Font_Strikethrough == true)
             {
                 sFont += " ss:StrikeThrough=\"1\"";
             }
             // Underline, VerticalAlign and Family are always appended, CharSet only when
             // non-zero; with only Font_Bold set, Font_Name "Arial", an empty colour, nlULNone,
             // nlVANone, char set 0 and nlFFSwiss the element becomes Font ss:Bold="1"
             // ss:FontName="Arial" ss:Underline="None" ss:VerticalAlign="None" x:Family="Swiss".
             sFont += FontUnderline(ref mstyle);
             sFont += FontVerticalAlign(ref mstyle);
             sFont += FontCharSet(ref mstyle);
             sFont += FontFamily(ref mstyle);
             return "      <Font " + sFont + " />";             
         }
         static string GetInterior( ref Style mstyle )
         {
             string Interior = string.Empty;
             // Interior Color and PatternColor are optional and skipped when empty, while the
             // Pattern attribute between them is always written.
             if (StringComparator.Compare(mstyle.Color, "",false) != 0)
             {
                 Interior = Interior + " ss:Color=\"" + mstyle.Color + "\"";
             }
             Interior += ReadPattern(ref mstyle);
             if (StringComparator.Compare(mstyle.Pattern_Color,"",false) != 0)
             {
                 Interior = Interior + " ss:PatternColor=\"" + mstyle.Pattern_Color + "\"";
             }
             return "      <Interior " + Interior + " />";
         }
        static string ReadPattern ( ref Style mstyle)
        {
            string sPattern = string.Empty;
            // Values outside the listed members fall back to None, the same as nlIPNone.
            switch (mstyle.Pattern)
            {
                case Style.nlInteriorPattern.nlIPNone:
                    sPattern = "None";
                    break;
                case Style.nlInteriorPattern.nlIPSolid:
                    sPattern = "Solid";
                    break;
                case Style.nlInteriorPattern.nlIPGray75:
                    sPattern = "Gray75";
                    break;
                case Style.nlInteriorPattern.nlIPGray50:
                    sPattern = "Gray50";
                    break;
                case Style.nlInteriorPattern.nlIPGray25:
                    sPattern = "Gray25";
                    break;
                case Style.nlInteriorPattern.nlIPGray125:
                    sPattern = "Gray125";
                    break;
                case Style.nlInteriorPattern.nlIPGray0625:
                    sPattern = "Gray0625";
                    break;
                case Style.nlInteriorPattern.nlIPHorzStripe:
                    sPattern = "HorzStripe";
                    break;
                case Style.nlInteriorPattern.nlIPVertStripe:
                    sPattern = "VertStripe";
                    break;
                case Style.nlInteriorPattern.nlIPReverseDiagStripe:
                    sPattern = "ReverseDiagStripe";
                    break;
                case Style.nlInteriorPattern.nlIPDiagStripe:
                    sPattern = "DiagStripe";
                    break;
                case Style.nlInteriorPattern.nlIPDiagCross:
                    sPattern = "DiagCross";
                    break;
                case Style.nlInteriorPattern.nlIPThickDiagCross:
                    sPattern = "ThickDiagCross";
                    break;
                case Style.nlInteriorPattern.nlIPThinHorzStripe:
                    sPattern = "ThinHorzStripe";
                    break;
               case Style.nlInteriorPattern.nlIPThinVertStripe:
                    sPattern = "ThinVertStripe";
                    break;
                case Style.nlInteriorPattern.nlIPThinReverseDiagStripe:
                    sPattern = "ThinReverseDiagStripe";
                    break;
                case Style.nlInteriorPattern.nlIPThinDiagStripe:
                    sPattern = "ThinDiagStripe";
                    break;
                case Style.nlInteriorPattern.nlIPThinHorzCross:
                    sPattern = "ThinHorzCross";
                    break;
                case Style.nlInteriorPattern.nlIPThinDiagCross:
                    sPattern = "ThinDiagCross";
                    break;
                default:
                    sPattern = "None";
                    break;
            }                      
            return " ss:Pattern=\"" + sPattern + "\"";        
        }
        static string GetNumberFormat( ref Style mstyle )
         {
             string sNumberFormat = string.Empty;
             // ss:NumberFormat from the enum always comes first, and ss:Format is added after it
             // whenever a custom format string is set, so both can appear together.
             sNumberFormat += ReadNumberFormat( ref mstyle);
             if ( StringComparator.Compare( mstyle.Number_Cust_Format,"",false) != 0)
             {
                 // The custom format is XML-escaped, so a format such as 0.00 "kg" has its quotes
                 // turned into &quot; and cannot end the attribute value early.
                 sNumberFormat = sNumberFormat + " ss:Format=\"" + System.Security.SecurityElement.Escape(mstyle.Number_Cust_Format) + "\"";
             }
             return "      <NumberFormat " + sNumberFormat + " />";
         }
         static string ReadNumberFormat(ref Style mstyle)
         {
             string sNumberFormat = string.Empty;
             // Each listed member maps to the keyword with the same name minus the nlNF prefix.
             switch (mstyle.Number_Format)
             {
                 case Style.nlNumberFormat.nlNFGeneral:
                     sNumberFormat = "General";                    
                     break;
                 case Style.nlNumberFormat.nlNFGeneralNumber:
                     sNumberFormat = "GeneralNumber";
                     break;
                 case  Style.nlNumberFormat.nlNFGeneralDate:
                     sNumberFormat  = "GeneralDate";
                     break;
                 case Style.nlNumberFormat.nlNFLongDate:
                     sNumberFormat = "LongDate";
                     break;
                case  Style.nlNumberFormat.nlNFMediumDate:
                     sNumberFormat = "MediumDate";
                     break;
                case  Style.nlNumberFormat.nlNFShortDate:
                     sNumberFormat = "ShortDate";
                     break;
                case  Style.nlNumberFormat.nlNFLongTime:
                     sNumberFormat = "LongTime";
                     break;
                case Style.nlNumberFormat.nlNFMediumTime:
                     sNumberFormat = "MediumTime";
                     break;
                case  Style.nlNumberFormat.nlNFShortTime:
                     sNumberFormat = "ShortTime";
                     break;
                case  Style.nlNumberFormat.nlNFCurrency:
                     sNumberFormat = "Currency";
                     break;
                case  Style.nlNumberFormat.nlNFEuroCurrency:
                     sNumberFormat = "EuroCurrency";
                     break;
                case  Style.nlNumberFormat.nlNFFixed:
                     sNumberFormat = "Fixed";
                     break;
                case  Style.nlNumberFormat.nlNFStandard:
                     sNumberFormat = "Standard"; 
                     break;
                case  Style.nlNumberFormat.nlNFPercent:
                     sNumberFormat = "Percent";
                     break;
                case  Style.nlNumberFormat.nlNFScientific:
                     sNumberFormat = "Scientific";
                     break;
                case  Style.nlNumberFormat.nlNFYesNo:
                     sNumberFormat = "YesNo";
                     break;
                case Style.nlNumberFormat.nlNFTrueFalse:
                     sNumberFormat = "TrueFalse";
                     break;
                case Style.nlNumberFormat.nlNFOnOff:
                     sNumberFormat = "OnOff";
                     break;            
             }
            return " ss:NumberFormat=\"" + sNumberFormat + "\"";
         }
         static string GetProtection(ref Style mstyle)
         {
             string sProtection = string.Empty;
             // With neither flag set the element is just Protection with no attributes; Protected
             // uses the ss: prefix and HideFormula the x: prefix.
             if (mstyle.Protection_Protected == true)
             {
                 sProtection += " ss:Protected=\"1\"";
             }
             if (mstyle.Protection_HideFormula == true)
             {
                 sProtection += " x:HideFormula=\"1\"";
             }           
             return "      <Protection " + sProtection +"/>";
         }
         static void WriteDefaultStyle(ref System.IO.StreamWriter TxtStream)
         {
             System.Text.StringBuilder SData = new System.Text.StringBuilder();
             // The Default style is fixed text named Normal, with bottom vertical alignment and
             // empty child elements, and it does not depend on any Style object.
             SData.Append("    <Style ss:ID=\"Default\" ss:Name=\"Normal \">\r\n");
             SData.Append("      <Alignment ss:Vertical=\"Bottom\" />\r\n");
             SData.Append("      <Borders />\r\n");
             SData.Append("      <Font />\r\n");
             SData.Append("      <Interior />\r\n");
             SData.Append("      <NumberFormat />\r\n");
             SData.Append("      <Protection />\r\n");
             SData.Append("    </Style>\r\n");
             // WriteLine adds one more line break after the block's own trailing one.
             TxtStream.WriteLine( SData.ToString () );
         }
         static void WriteDefaultStyleHtml(ref System.Web.UI.HtmlTextWriter TxtStream)
         {
             System.Text.StringBuilder SData = new System.Text.StringBuilder();
             // Produces the same text as WriteDefaultStyle, but for an HtmlTextWriter; changes to
             // one should be made to the other so both outputs stay identical.
             SData.Append("    <Style ss:ID=\"Default\" ss:Name=\"Normal \">\r\n");
             SData.Append("      <Alignment ss:Vertical=\"Bottom\" />\r\n");
             SData.Append("      <Borders />\r\n");
             SData.Append("      <Font />\r\n");
             SData.Append("      <Interior />\r\n");
             SData.Append("      <NumberFormat />\r\n");
             SData.Append("      <Protection />\r\n");
             SData.Append("    </Style>\r\n");
             TxtStream.WriteLine(SData.ToString());
         }
         static void  WriteStyle(ref System.IO.StreamWriter TxtStream, ref Style mstyle)
         {
             System.Text.StringBuilder SStyle = new System.Text.StringBuilder();
             // When Parent compares equal to an empty string the ss:Parent attribute is omitted;
             // otherwise its value is written as given.
             if (StringComparator.Compare(mstyle.Parent, "", false) == 0)
             {
                 SStyle.Append("    <Style ss:ID=\"" + mstyle.ID + "\" ss:Name=\"" + mstyle.Name + "\">\r\n");
             }
             else
             {
                 SStyle.Append("    <Style ss:ID=\"" + mstyle.ID + "\" ss:Name=\"" + mstyle.Name + "\" ss:Parent=\"" + mstyle.Parent + "\">\r\n");
             }
             // Child elements are appended in a fixed order, each followed by a line break, so
             // every Style element lists the same six children even when they carry no attributes.
             SStyle.Append(GetAlignMent(ref mstyle) + "\r\n");
             SStyle.Append(GetBorders(ref mstyle) + "\r\n");
             SStyle.Append(GetFont(ref mstyle) + "\r\n");
             SStyle.Append(GetInterior(ref mstyle) + "\r\n");
             SStyle.Append(GetNumberFormat(ref mstyle) + "\r\n");
             SStyle.Append(GetProtection(ref mstyle) + "\r\n");
             SStyle.Append("    </Style>\r\n");
             TxtStream.WriteLine( SStyle.ToString() ); 
         }
         static void  WriteStyleHtml(ref System.Web.UI.HtmlTextWriter TxtStream, ref Style mstyle)
         {
             // Mirrors WriteStyle line for line, writing to an HtmlTextWriter instead of a
             // StreamWriter.
             System.Text.StringBuilder SStyle = new System.Text.StringBuilder();
             if (StringComparator.Compare(mstyle.Parent, "", false) == 0)
             {
                 SStyle.Append("    <Style ss:ID=\"" + mstyle.ID + "\" ss:Name=\"" + mstyle.Name + "\">\r\n");
             }
             else
             {
                 SStyle.Append("    <Style ss:ID=\"" + mstyle.ID + "\" ss:Name=\"" + mstyle.Name + "\" ss:Parent=\"" + mstyle.Parent + "\">\r\n");
             }
             SStyle.Append(GetAlignMent(ref mstyle) + "\r\n");
             SStyle.Append(GetBorders(ref mstyle) + "\r\n");
             SStyle.Append(GetFont(ref mstyle) + "\r\n");
             SStyle.Append(GetInterior(ref mstyle) + "\r\n");
             SStyle.Append(GetNumberFormat(ref mstyle) + "\r\n");
             SStyle.Append(GetProtection(ref mstyle) + "\r\n");
             SStyle.Append("    </Style>\r\n");
             TxtStream.WriteLine(SStyle.ToString());
         }
         public static void WriteStyles(ref System.IO.StreamWriter TxtStream, ref Styles cStyles)
         {
             // The Default style is always written first, then each item of cStyles in the order
             // its enumerator yields them; each item must be a Style or the cast throws.
             TxtStream.WriteLine("   <Styles>");
             WriteDefaultStyle(ref TxtStream);
             System.Collections.IEnumerator myEnum = cStyles.GetEnumerator();
             {
                 while (myEnum.MoveNext())
                 {
                     Style StyleItem = (Style)myEnum.Current;
                     WriteStyle(ref TxtStream, ref StyleItem);
                 }
             }
             TxtStream.WriteLine("   </Styles>");
         }
         public static void WriteStylesHtml(ref System.Web.UI.HtmlTextWriter TxtStream, ref Styles cStyles)
         {
             // Same sequence as WriteStyles, built on the HtmlTextWriter variants of the default
             // and per-item writers.
             TxtStream.WriteLine("   <Styles>");
             WriteDefaultStyleHtml(ref TxtStream);
             System.Collections.IEnumerator myEnum = cStyles.GetEnumerator();
             {
                 while (myEnum.MoveNext())
                 {
                     Style StyleItem = (Style)myEnum.Current;
                     WriteStyleHtml(ref TxtStream, ref StyleItem);
                 }
             }
             TxtStream.WriteLine("   </Styles>");
         }
    }
}
