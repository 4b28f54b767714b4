/*
 * Extends the Bookland encoder with a five-digit supplement. validateBarCodeString splits the last
 * five characters into addOnBarcodeString and leaves the rest in barCodeString for Bookland
 * validation. It must therefore run before determineBarCode, which reads that field.
 * determineBarCode builds the 59-element main stripe array through the base classes, then encodes
 * the supplement into its own array. The two arrays are joined with one gap element, and the
 * add-on start index is recorded. Text drawing adds the supplement digits after the inherited
 * ones.
 */
using System.Linq;
using System;

namespace ObteDex.Sticker.Barcode
{

///<summary> Provides access to an Bookland with 5 digits addon EAN13 barcode font and encoding.  </summary>    
    public class BooklandAddOn5 : Bookland
    {
        public BooklandAddOn5()
        {
            setAddOn(true);
            // Splits into main part 0062068423, a 10-digit ISBN, and supplement 51299.
            mDefaultData = "006206842351299"; //#BOXSTICKER - Default data
        }

        #region Methods
        private const string START_CODE = "112";
        private const string CHARACTER_SEPARATOR = "11";
        private string addOnBarcodeString;
        /// <summary>
        /// Sum of module widths appended for the supplement: 4 for the start, 7 per digit and 2 per
        /// separator, 47 in all.
        /// </summary>
        private int stripesNum;
        

        public override void determineBarCode()
        {
            //first, determine Bookland barCode           
            stripesNum = 0;

            base.determineBarCode();



            startWith = 0;

            int[] stripe;

            // 3 start elements, 4 per digit for five digits, and 2 per separator for the four gaps
            // between digits: 31 elements.
            int length = 3 + 5 * 4 + 4 * 2;
            
            int[] temp = new int[length];

            var pos = 0;
            stripe = convertString(START_CODE);
            fillIn(stripe, temp, pos);
            stripesNum = stripesNum + 4;
            pos += 3;


            Int32 value;


            // Weighted sum 3 * (d1 + d3 + d5) + 9 * (d2 + d4); the 48 terms turn character codes
            // into digit values. For 51299 this is 3*16 + 9*10 = 138, and 138 % 10 = 8.
            value = 3 * (addOnBarcodeString.ElementAt(0) + addOnBarcodeString.ElementAt(2) + addOnBarcodeString.ElementAt(4) - 3 * 48) + 9 * (addOnBarcodeString.ElementAt(1) + addOnBarcodeString.ElementAt(3) - 2 * 48);      
            value = value % 10;


            int[][] AddOnTable = { new int[]{1, 1, 0, 0, 0}, new int[]{1, 0, 1, 0, 0},
                              new int[]{1, 0, 0, 1, 0},new int[]{1, 0, 0, 0, 1},new int[]{0, 1, 1, 0, 0},new int[]{0, 0, 1, 1, 0},new int[]{0, 0, 0, 1, 1},
                              new int[]{0, 1, 0, 1, 0},new int[]{0, 1, 0, 0, 1},new int[]{0, 0, 1, 0, 1}};
            // The remainder picks one of ten rows, each choosing column 0 or 1 of eanCharacterSet
            // for each digit. Row 8 is 0,1,0,0,1.
            int[] mapping = AddOnTable[value];

            String c;
            int charPos;

            for (var i = 0; i < 5; i++)
            {
                charPos = addOnBarcodeString.ElementAt(i) - 48;
                c = eanCharacterSet[charPos][mapping[i]];
                stripe = convertString(c);
                fillIn(stripe, temp, pos);
                pos = pos + 4;
                stripesNum = stripesNum + 7;
                // No separator follows the fifth digit, which keeps the total at the 31 elements
                // allocated.
                if (i < 4)
                {
                    stripe = convertString(CHARACTER_SEPARATOR);
                    fillIn(stripe, temp, pos);
                    pos = pos + 2;
                    stripesNum = stripesNum + 2;
                }
            }

            int[] newStripes;

            // Main stripes, one gap element and the supplement: 59 + 1 + 31 = 91 elements.
            newStripes = new int[stripes.Length + temp.Length + 1];

            int i2;
            int Loop_To;
            Loop_To = stripes.Length - 1;

            for (i2 = 0; i2 <= Loop_To; i2++)
                newStripes[i2] = stripes[i2];

            // The gap between symbol and supplement is twice the nominal right margin, 14.
            newStripes[stripes.Length] = getNominalRightMargin() * 2;
            // Index of the first supplement element, 60 for a 59-element main symbol.
            setAddOnStartIndex(stripes.Length + 1);

            int k;
            Loop_To = temp.Length - 1;
            for (k = 0; k <= Loop_To; k++)
                newStripes[stripes.Length + k + 1] = temp[k];

            stripes = newStripes;     
        }


        public override int maxBarcodeLength()
        {
            return 18;
        }
        /// <summary>
        /// The last five characters are always treated as the add-on, and the remaining 9, 10, 12
        /// or 13 digits are validated as Bookland. This gives totals of 14, 15, 17 or 18. An input
        /// shorter than five characters leaves the Bookland part empty, which is refused.
        /// </summary>
        public override void validateBarCodeString()
        {
            //remove last 5 characters - addon and checks
            addOnBarcodeString = barCodeString.Substring(Math.Max(0, barCodeString.Length - 5));

            // The Bookland check sees only the leading digits and also rewrites them to 13 digits
            // with the 978 prefix.
            barCodeString = barCodeString.Substring(0, Math.Max(0, barCodeString.Length - 5));

            base.validateBarCodeString();


            // An invalid main part keeps the Bookland error, and the supplement is never examined.
            if (!isBarCodeStringValid())
                return;
     
            
            // The supplement must be digits only as well.
            if (addOnBarcodeString.Any(c => c < '0' || c > '9'))
            {
                setBarcodeErrorMessage("error.903");
                setBarCodeStringValid(false);
                return;
            }
            
            if(addOnBarcodeString.Length == 5)
            {
                setBarCodeStringValid(true);
                return;
            }            
                
            setBarcodeErrorMessage("error.912");
            setBarCodeStringValid(false);
            
        }


        public override string enterInstruction()
        {
            return "Enter 14, 15 or 18 digits:";
        }

        public override String enterTooltipInstruction()
        {
            return "Bookland with 5 digits addon.";
        }
        
        public override String getBarcodeName()
        {
              return "BooklandAddOn5";
        }
        
        public override String getBarcodeGroupName()
        {
              return getBarcodeName();
        }
        
        public override String getCharsetinfo()
        {
              return "Numbers-only. The ISBN with 5 digits addon consists of 18 digits - EAN standard";
        }


        public override void drawBarCodeText(System.Drawing.Graphics g2d, System.Drawing.Rectangle barcodeArea, System.Drawing.Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth, int leftIndent, int topIndent, System.Drawing.Color pTextColor)
        {
            // EAN13 draws the main digits from stripe elements 0 to 58 only; the supplement text
            // is drawn separately.
            base.drawBarCodeText(g2d, barcodeArea, stickerSectionPhysicalDimension, pSingleLineWidth, leftIndent, topIndent, pTextColor);
            drawBarCodeTextAddOn(g2d, barcodeArea, stickerSectionPhysicalDimension, pSingleLineWidth, leftIndent, topIndent, pTextColor, addOnBarcodeString);
        }

        #endregion Methods
    }
}
