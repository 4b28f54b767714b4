/*
 * Adapts the EAN13 encoder to book numbers. A 9- or 10-digit ISBN is turned into 12 digits
 * starting with 978, EAN13 appends its own check digit, and the inherited encoding builds the
 * bars. validateBarCodeString must run before determineBarCode, because it rewrites barCodeString
 * to 13 digits and sets isbnCheckDigit. A second mod-11 check value is computed from characters 4
 * to 12 and printed in an ISBN line above the bars.
 */
using System.Linq;
using System;
using System.Drawing;

namespace ObteDex.Sticker.Barcode
{
///<summary> Provides access to ISBN (Bookland) barcode font and encoding.  </summary>         
    public class Bookland :  EAN13
    {
        public Bookland()
        {
            mShowLabelAbove = true;  //#BOXSTICKER
            // Traced: the 10 digits become 978067162964, EAN13 appends 9, and the ISBN label reads
            // 067162964-6.
            mDefaultData = "0671629646"; //#BOXSTICKER - Default data
        }

        #region Methods
        /// <summary>
        /// ISBN-10 check value from 0 to 10, refreshed each time validateBarCodeString accepts
        /// input.
        /// </summary>
        protected int isbnCheckDigit;

        
        public override void determineBarCode()
        {

            // Only a 9- or 10-digit value is rewritten. The tenth digit is dropped and 978 is
            // prepended, giving 12 digits. Any other length passes through unchanged, and
            // EAN13.determineBarCode then adds or replaces the 13th digit.
            var barCode = getBarCodeString();
            //adding preffix 978 for 9 and 10 digit ISBN       
            if ((barCode.Length == 9) || (barCode.Length == 10))           
                barCode = "978" + barCode.Substring(0,9);

            barCodeString = barCode;                                   

            //calculating ISBN-13 for 12 digits data
            
            base.determineBarCode();
        }
        


        //replacing method inherited from EAN13
        public override void validateBarCodeString()
        {
            // A non-digit fails first, so an ISBN-10 ending in X is refused here. Empty input
            // passes this test and falls through to error.909.
            if (barCodeString.Any(c => c < '0' || c > '9'))
            {
                setBarcodeErrorMessage("error.903");
                setBarCodeStringValid(false);
                return;
            }
            
            // A 12- or 13-digit value must already start with 978; other prefixes get error.908
            // even though EAN13 itself would accept them.
            if((barCodeString.Length == 12) || (barCodeString.Length == 13))
            {
                //adding check digit for 12 and 13 digits EAN ISBN
                
                if(! barCodeString.Substring(0,3).Equals("978"))
                {
                     setBarcodeErrorMessage("error.908");
                     setBarCodeStringValid(false);                     
                     return;
                }
                
                // Any 13th digit that was entered is replaced by the computed EAN check digit, so
                // a wrong one is corrected rather than refused.
                barCodeString = barCodeString.Substring(0, 12) + getCheckDigit(); 
                isbnCheckDigit = getIsbnCheckDigit();
                setBarCodeStringValid(true);
                return;
            }
            
            // Only the first nine digits are kept and prefixed with 978, then the EAN check digit
            // brings the length to 13.
            if ((barCodeString.Length == 9) || (barCodeString.Length == 10))
            {
                //adding preffix 978 for 9 and 10 digit ISBN

                barCodeString = "978" + barCodeString.Substring(0, 9);

                //calculating ISBN-13 for 9 and 10 digit ISBN
                barCodeString = barCodeString + getCheckDigit();
                isbnCheckDigit = getIsbnCheckDigit();                
                setBarCodeStringValid(true);
                return;
            }
                
            setBarcodeErrorMessage("error.909");
            setBarCodeStringValid(false);
            return;
        }


        /// <summary>
        /// Needs barCodeString to hold at least 12 digits, since it reads characters 4 to 12.
        /// Weights run from 2 on the rightmost of those nine digits up to 10 on the leftmost. For
        /// 067162964: 4*2+6*3+9*4+2*5+6*6+1*7+7*8+6*9+0*10 = 225; 225 % 11 = 5; (11 - 5) % 11 = 6.
        /// </summary>
        public int getIsbnCheckDigit()
        {
            Int32 result = 0;


            string digitString;

            digitString = barCodeString.Substring(3, 9);
            Int32 weight = 2;
            int sum = 0;
            int i;

            for (i = digitString.Length - 1; i >= 0; i--)
            {
                // Subtracting 48 turns the character code of a digit into its value.
                sum += (Convert.ToInt32(digitString.ElementAt(i) - 48)) * weight;
                weight++;
            }

            var mod = sum % 11;



            // A remainder of 0 gives 0. Any other remainder gives 11 - mod, which is 1-10; 10 is
            // written X.
            result = (11 - mod) % 11;

            
            return result;
        }


        public override bool alphaCharsAllowed()
        {
            return false;
        }
            
        public override bool variableWidthBarcode()
        {
            return false;
        }
    
        public override int maxBarcodeLength()
        {
            return 13;
        }

        public override string enterInstruction()
        {
            return "Enter 9,10,12 or 13 numeric digits:";
        }

        public override String enterTooltipInstruction()
        {
            return "Bookland. The ISBN consists of 13 Digits with prefix [978] - EAN13 standard";
        }
                
        public override String getBarcodeName()
        {
              return "Bookland";
        }
        
        public override String getBarcodeGroupName()
        {
              return getBarcodeName();
        }
        
        public override String getCharsetinfo()
        {
              return "Numbers-only. The ISBN consists of 13 digits - EAN standard";
        }
        
       public override float getNominalSizeINCH()
        {
            return 0.013F;
        }

        public override int getNominalLeftMargin()
        {
            return 11;
        }

        public override int getNominalRightMargin()
        {
            return 7;
        }
     
         //measured in INCH dimensions of the barcode with quiet zone using BarcodeTruck software
        public override float getNominalWidthInch()
        {
            return 1.469F;
        }
        
        //measured in INCH dimensions of the barcode with quiet zone using BarcodeTruck software
        public override float getNominalHeightInch() { return 1.0208F; } //#BOXSTICKER
        
        
        // it show only for barcodes, who's checkDigitCalculation is automatic
        public override bool autoCheckDigitCalc()
        {
            return true;
        }
        
        protected override string GetLabelTextAbove()
        {
            // A check value of 10 is printed as X; the default data yields ISBN:067162964-6.
            int checkDigit = getIsbnCheckDigit();
            return "ISBN:" + barCodeString.Substring(3, 9) + "-" + (checkDigit == 10 ? "X" : checkDigit.ToString());
        }

        /// <summary>
        /// Draws the label at the top edge of barcodeArea in a font at 80% of the barcode font
        /// size. The label is horizontally centred over the main EAN13 symbol.
        /// </summary>
        public override void drawBarCodeTextAbove(Graphics g2d, Rectangle barcodeArea, Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth, int leftIndent, int topIndent, Color pTextColor)
        {
            float leftValue;
            float topValue;


            //FONT
            leftValue = barcodeArea.X + LeftQuietZone * 100F ;
            topValue = barcodeArea.Y;



            String text = LabelTextAbove;
            float sizePercentage = 0.8F;
            Font customFont = new Font(Font.FontFamily, sizePercentage * Font.SizeInPoints);


            SizeF sizeF = g2d.MeasureString(text, customFont);
            // Only elements 0 to 58, the 59 built by EAN13, are summed, so supplement stripes
            // appended after them do not shift the centring.
            Int32 stripesLength = stripes.Where((pElement, pIndex) => ((pIndex <= 58))).Sum();
            float areaLeftValue = (stripesLength) * XDimension * 100f;
            leftValue = leftValue + ((areaLeftValue) - sizeF.Width) / 2;


            using (Brush b = new SolidBrush(pTextColor))
            {
                g2d.DrawString(text, customFont, b, new PointF(leftValue, topValue));
            }
            customFont.Dispose();

        }                

        #endregion
    }
}
