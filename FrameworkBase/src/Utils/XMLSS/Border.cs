/*
 * Holds the four settings of one cell border (colour text, line style, position and weight) as
 * read-write properties with no validation. modStyles.GetBorder reads each instance from a Style's
 * Borders collection and renders it as one Border element. There an empty Color is left out and
 * Weight is written as its integer value.
 */
namespace FrameworkBase.Utils.XMLSS
{    
    public class Border
    {
        string mBorderColor;
        nlBorderLineStyle mBorderLineStyle;
        nlBorderPosition mBorderPosition;
        nlBorderWeight mBorderWeight;
        public string Color
        {
            get
            {
                return mBorderColor; 
            }
            set
            {
                mBorderColor = value;
            }
        }
        public nlBorderLineStyle LineStyle
        {
            get
            {
                return mBorderLineStyle;
            }
            set
            {
                mBorderLineStyle = value;
            }
        }
        public nlBorderPosition Position
        {
            get
            {
                return mBorderPosition;
            }
            set
            {
                 mBorderPosition = value ;
            }
        }
        public nlBorderWeight Weight
        {
            get
            {
                return mBorderWeight;
            }
            set
            {
                mBorderWeight = value;
            }
        }
    }
}
