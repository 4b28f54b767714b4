/*
 * Extends EAN13 with a two-digit supplement. Input must be exactly 15 digits. determineBarCode
 * itself splits off characters 14 and 15 as the supplement and encodes the first 13 through EAN13,
 * which recomputes the 13th. It then builds a 13-element supplement pattern and appends it after
 * one gap element. Text drawing adds the supplement digits after the inherited ones.
 */
using System;
using System.Linq;

namespace ObteDex.Sticker.Barcode
{
///<summary> Provides access to an EAN13 with addon 2 barcode font and encoding.  </summary>         
    public class EAN13AddOn2 : EAN13
    {
        public EAN13AddOn2()
        {
            setAddOn(true);
            // Main part 4890008100309, supplement 01.
            mDefaultData = "489000810030901"; //#BOXSTICKER - Default data
        }

        #region Elements and methods

        private const string START_CODE = "112";
        private const string CHARACTER_SEPARATOR = "11";        
        /// <summary>
        /// Module widths appended for the supplement: 4 for the start, 7 per digit and 2 for the
        /// separator, 20 in all.
        /// </summary>
        private int stripesNum;
        private String addOnBarcodeString;

        #endregion


        #region Methods

        public override void determineBarCode()
        {
            stripesNum = 0;

            // The split happens here rather than in validation, so all 15 characters must still be
            // in barCodeString when this runs.
            addOnBarcodeString = barCodeString.Substring(13, 2);
            barCodeString = barCodeString.Substring(0, 13);         
            base.determineBarCode();

            startWith = 0;

            int[] stripe;

            // 3 start elements, 4 per digit for two digits, and 2 for the one separator: 13
            // elements.
            int length = 3 + 2 * 4 + 2;
            int[] temp = new int[length];

            var pos = 0;
            stripe = convertString(START_CODE);
            fillIn(stripe, temp, pos);
            stripesNum = stripesNum + 4;
            pos += 3;


            Int32 value;

            // The two-digit value modulo 4 picks the column pattern. For 01 the value is 1, so row
            // 0,1 encodes digit 0 from column 0 and digit 1 from column 1.
            value = (Convert.ToInt32(addOnBarcodeString)) % 4;

           

            int[][] AddOnTable = { new int[]{0, 0}, new int[]{0, 1},
                              new int[]{1, 0}, new int[]{1, 1}
                };

            int[] 
             mapping = AddOnTable[value];
            String c;

            int charPos;

            for (var i = 0; i < 2; i++)
            {
                charPos = addOnBarcodeString.ElementAt(i) - 48;
                c = eanCharacterSet[charPos][mapping[i]];
                stripe = convertString(c);
                fillIn(stripe, temp, pos);
                pos = pos + 4;
                stripesNum = stripesNum + 7;
                if (i < 1)
                {
                    stripe = convertString(CHARACTER_SEPARATOR);
                    fillIn(stripe, temp, pos);
                    pos = pos + 2;
                    stripesNum = stripesNum + 2;
                }
            }

            int[] newStripes;

            // 59 main elements, one gap and 13 supplement elements make 73, and the supplement
            // starts at index 60.
            newStripes = new int[stripes.Length + temp.Length + 1];

            int i2;
            int Loop_To;
            Loop_To = stripes.Length - 1;
            for (i2 = 0; i2 <= Loop_To; i2++)
                newStripes[i2] = stripes[i2];

            // The gap is twice the nominal right margin, 14.
            newStripes[stripes.Length] = getNominalRightMargin() * 2;
            setAddOnStartIndex(stripes.Length + 1);

            int k;
            Loop_To = temp.Length - 1;
            for (k = 0; k <= Loop_To; k++)
                newStripes[stripes.Length + k + 1] = temp[k];
            
            stripes = newStripes;            
        }


        public override void validateBarCodeString()
        {
            if (barCodeString.Any(c => c < '0' || c > '9'))
            {
                setBarcodeErrorMessage("error.903");
                setBarCodeStringValid(false);
                return;
            }
            
            // 15 is the only accepted length, so the main part must have all 13 digits; its 13th
            // is later replaced by the computed check digit.
            if(barCodeString.Length == 15)
            {
                setBarCodeStringValid(true);
                return;
            }            
                
            setBarcodeErrorMessage("error.913");
            setBarCodeStringValid(false);

        }

        public override Int32 maxBarcodeLength()
        {
            return 15;
        }

        public override string enterInstruction()
        {            
            return "Enter 15 numeric digits:";
        }

        public override String enterTooltipInstruction()
        {
            return "EAN13 with addon 2. Enter 15 numeric digits.\nThis industry standard barcode accepts only digits.\n15 characters - no spaces";
        }
        
        public override String getBarcodeName()
        {
              return "EAN13AddOn2";
        }
        
        public override void drawBarCodeText(System.Drawing.Graphics g2d, System.Drawing.Rectangle barcodeArea, System.Drawing.Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth, int leftIndent, int topIndent, System.Drawing.Color pTextColor)
        {
            base.drawBarCodeText(g2d, barcodeArea, stickerSectionPhysicalDimension, pSingleLineWidth, leftIndent, topIndent, pTextColor);
            drawBarCodeTextAddOn(g2d, barcodeArea, stickerSectionPhysicalDimension, pSingleLineWidth, leftIndent, topIndent, pTextColor, addOnBarcodeString);
        }

        #endregion Methods
    }
}
