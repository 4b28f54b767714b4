/*
 * Builds UPC-E barcodes. validateBarCodeString accepts 7, 8, 11 or 12 digits, expands short input
 * to UPC-A, recomputes the check digit and compresses the result into 8 digits: number system, six
 * data digits and check digit. determineBarCode must run after validation, since it reads that
 * 8-digit form to fill a 33-element stripe array using parity chosen by number system and check
 * digit. drawBarCodeText places the digits by summing those stripe widths, while the other
 * overrides return fixed sizes, fonts and guard positions.
 */
using System;
using System.Linq;
using System.Drawing;
using log4net;

namespace ObteDex.Sticker.Barcode
{
	public class UPCE:BarCode
	{
		private static readonly ILog log = LogManager.GetLogger("UPCE");
		
		private static String START_CODE = "111";
	    private static String STOP_CODE = "111";
	    private static String LEFT_BAR_CODE = "11111";
	    private static String RIGHT_GUARD_BAR = "1";
	    /// <summary>
	    /// One row per digit, each with two 4-element width patterns that sum to 7; in every row
	    /// the second pattern is the first reversed.
	    /// </summary>
	    private static String[][] eanCharacterSet = {
	        new String[]{"3211", "1123"}, new String[]{"2221", "1222"}, 
	        new String[]{"2122", "2212"}, new String[]{"1411", "1141"}, 
	        new String[]{"1132", "2311"}, new String[]{"1231", "1321"}, 
	        new String[]{"1114", "4111"}, new String[]{"1312", "2131"}, 
	        new String[]{"1213", "3121"}, new String[]{"3112", "2113"}
		};
		private static int[][] numberSystem_0_Map = {
			new int[]{1, 1, 1, 0, 0, 0}, 
			new int[]{1, 1, 0, 1, 0, 0}, 
			new int[]{1, 1, 0, 0, 1, 0}, 
			new int[]{1, 1, 0, 0, 0, 1}, 
			new int[]{1, 0, 1, 1, 0, 0}, 
			new int[]{1, 0, 0, 1, 1, 0}, 
			new int[]{1, 0, 0, 0, 1, 1}, 
			new int[]{1, 0, 1, 0, 1, 0}, 
			new int[]{1, 0, 1, 0, 0, 1}, 
			new int[]{1, 0, 0, 1, 0, 1}
		};
	    /// <summary>
	    /// Each row is the element-wise complement of the same row in numberSystem_0_Map, whose
	    /// rows are indexed by check digit and whose six entries pick the eanCharacterSet column
	    /// for each data digit.
	    /// </summary>
	    private static int[][] numberSystem_1_Map = {
	        new int[]{0, 0, 0, 1, 1, 1}, new int[]{0, 0, 1, 0, 1, 1}, 
	        new int[]{0, 0, 1, 1, 0, 1}, new int[]{0, 0, 1, 1, 1, 0}, 
	        new int[]{0, 1, 0, 0, 1, 1}, new int[]{0, 1, 1, 0, 0, 1}, 
	        new int[]{0, 1, 1, 1, 0, 0}, new int[]{0, 1, 0, 1, 0, 1}, 
	        new int[]{0, 1, 0, 1, 1, 0}, new int[]{0, 1, 1, 0, 1, 0}
		};

		public UPCE()
		{
			mDefaultData = "04955106";
		}
		
		override public void determineBarCode() {
            startWith = 0;
            // 3 start elements, 6 digits of 4 elements, then 5 and 1 closing elements: 3 + 24 + 5
            // + 1 = 33.
            int stripeLength = 33;
            stripes = new int[stripeLength];

            int[] numberArr = convertString(START_CODE);

            int stripeIndex = 0;
            fillIn(numberArr, stripes, stripeIndex);
            stripeIndex += numberArr.Length;


            String barCodeWithoutCheckDigit = barCodeString;
            int BarCodeWithoutCheckDigitLength = barCodeWithoutCheckDigit.Length;

		    // Subtracting 48, the code of '0', gives the digit's value; the check digit at index 7
		    // selects the parity row.
		    int firstDigit = System.Convert.ToChar (barCodeString.ElementAt(0)) - 48;
            int[] numberSystemMap = null;
            int lastDigit = System.Convert.ToInt32(barCodeString.Substring(7));
            if (firstDigit == 0) {
                numberSystemMap = numberSystem_0_Map[lastDigit];
            }
            else if (firstDigit == 1) 
            {
                numberSystemMap = numberSystem_1_Map[lastDigit];
            }

            for (int j = 0; j < 6; j++) {//Initial 6 digits after START_CODE
            	// Data digits sit at indices 1 to 6; digit d with parity p uses
            	// eanCharacterSet[d][p].
            	int digit = System.Convert.ToChar(barCodeString.ElementAt(j+1)) - 48;
                String characterCode = eanCharacterSet[digit][numberSystemMap[j]];
                numberArr = convertString(characterCode);
                fillIn(numberArr, stripes, stripeIndex);
                stripeIndex += numberArr.Length;
            }

            numberArr = convertString(LEFT_BAR_CODE);
            fillIn(numberArr, stripes, stripeIndex);
            stripeIndex += numberArr.Length;

            numberArr = convertString(RIGHT_GUARD_BAR);
            fillIn(numberArr, stripes, stripeIndex);
		}


	    /// <summary>
	    /// Weights the first 11 digits: even indices 0 to 10 count three times, odd indices 1 to 9
	    /// once, and the result tops the total up to a multiple of 10. For 04210000526:
	    /// (0+2+0+0+5+6)×3 = 39, plus 4+1+0+0+2 = 7, sum 46, check digit 4.
	    /// </summary>
	    public int getCheckDigit() {
	        String digitString = getBarCodeString().Length == 11 ? getBarCodeString() : getBarCodeString().Substring(0, 11);

	        int[] digits = convertString(digitString);
	        int even = 0;
	        for (int i = 10; i >= 0; i = i - 2) {
	            even = even + digits[i];
	        }
	        even = even * 3;
	        int odd = 0;
	        for (int i = 9; i > 0; i = i - 2) {
	            odd = odd + digits[i];
	        }
	        int sum = even + odd;
	        return (10 - sum % 10) == 10 ? 0 : (10 - sum % 10);
	    }

	    override public void validateBarCodeString() {
			if (barCodeString.Any(c => c < '0' || c > '9')) {
				setBarcodeErrorMessage("error.903");
				setBarCodeStringValid (false);
				return;
			}

			// A 7-digit input expands to 11 digits and an 8-digit one to 12, so both continue into
			// the UPC-A branch.
			if (barCodeString.Length == 7 || barCodeString.Length == 8)
			{
				barCodeString = expandToUPCA(barCodeString);
			}
			if (barCodeString.Length == 11 || barCodeString.Length == 12) {
				String dataString = null;
		        // A supplied 12th digit is replaced by the computed one, so a wrong check digit is
		        // corrected, not rejected.
		        if (barCodeString.Length == 11) {
					barCodeString = barCodeString + getCheckDigit ();
		        }
				else if (barCodeString.Length == 12) 
				{
					barCodeString = barCodeString.Substring(0, 11) + getCheckDigit ();
				}
		
		        // leftHand holds indices 1 to 5 and rightHand indices 6 to 10; the number system
		        // and check digit stay outside both.
		        String leftHand = barCodeString.Substring(1, 5);
				String rightHand = barCodeString.Substring(6, 5);
				int rightHandValue = Convert.ToInt32(rightHand);
				String leftHandLast3Chars = leftHand.Substring(2);
				String leftHandLast2Chars = leftHand.Substring(3);
				String leftHandLastChar = leftHand.Substring(4);
		
				// Each rule keeps the significant digits and ends in a marker telling expandToUPCA
				// how to rebuild them. For 042100005264, leftHand 42100 ends in 100 and rightHand
				// 00526 is at most 999, so dataString is 42 + 526 + 1 = 425261.
				if (leftHandLast3Chars.Equals("000") || leftHandLast3Chars.Equals("100") || leftHandLast3Chars.Equals("200")) {
					if (!(rightHandValue < 0 || rightHandValue > 999)) {
						dataString = leftHand.Substring(0, 2)
								+ rightHand.Substring(2)
								+ leftHand.Substring(2, 1);
					}
		        } 
				else if (leftHandLast2Chars.Equals("00")) {
					if (!(rightHandValue < 0|| rightHandValue > 99)) {
						dataString = leftHand.Substring(0, 3)
								+ rightHand.Substring(3)
								+ "3";
						}
		        } 
				else if (leftHandLastChar.Equals("0")) {
					if (!(rightHandValue < 0 || rightHandValue > 9)) {
						dataString = leftHand.Substring(0, 4)
						        + rightHand.Substring(4) + "4";
				    }
		        } 
				else if (!leftHandLastChar.Equals("0")) {
					if (!(rightHandValue < 5 || rightHandValue > 9)) {
						dataString = leftHand + rightHand.Substring(4);
					}
		        }
		
		        // A null dataString means the UPC-A code fits no compression rule, giving
		        // error.906, as does a number system other than 0 or 1, which has no parity map.
		        if (dataString != null && (barCodeString[0] == '0' || barCodeString[0] == '1')) {
					// 042100005264 becomes 04252614.
					barCodeString = barCodeString.Substring(0, 1) + dataString  + barCodeString.Substring(11);
					setBarCodeStringValid(true);
					return;
		        }
				setBarcodeErrorMessage("error.906");
				setBarCodeStringValid (false);
				return;
			}
			else {
				// Lengths other than 7, 8, 11 and 12 end here with error.905.
				if (barCodeString.Length == 8) {
			           setBarCodeStringValid(true);
			}
			else {
					setBarcodeErrorMessage("error.905");
					setBarCodeStringValid(false);
					return;
				}
			}
		}

		public static void MainTest() {
	        UPCE e = new UPCE ();
	        e.barCodeString = "042100005264"; 
	        e.validateBarCodeString();
	        e.determineBarCode();

	        Console.WriteLine ("e.barCodeString =>>" + e.barCodeString + "<==");
				
	        foreach (int num in e.getStripes ()){
	            Console.Write(num); Console.Write(" ");
	        }
	        Console.WriteLine ();
	    }
		
		override public bool alphaCharsAllowed() {
			return false;
		}
		
		override public bool variableWidthBarcode() {
			return false;
		}
		
		override public int maxBarcodeLength() {
			return 8;
		}
		
		public override string enterInstruction ()
		{
			return "Enter 7 or 8 numeric digits:";
		}
		
		public override string enterTooltipInstruction ()
		{
			return "UPCE. Compressed version of UPCA. Not every UPC-A code qualifies for compressing to UPC-E.";
		}
		
		public override string getBarcodeName ()
		{
			return "UPCE";
		}
		
		public override string getBarcodeGroupName ()
		{
			return "UPC";
		}
		
		public override string getCharsetinfo ()
		{
			return "numbers-only";
		}
		
		
		public override float getNominalSizeINCH(){ 
			return 0.013f; 
		}
		
	    public override int getNominalLeftMargin(){ 
			return 9; 
		} 
		
		public override int getNominalRightMargin(){ 
			return 7; 
		} 
	
	    public override float getNominalWidthInch(){  
			return 0.8704f; 
		} 
	
	    public override float getNominalHeightInch(){  
			return 1.0208f; 
		} 		
	    	
	    public virtual float getNominalHeightBarsInch(){ 
			return 0.8996f; 
		} 
		
		
		
		
	    public override bool autoCheckDigitCalc(){ 
			return true; 
		} 
		
		/// <summary>
		/// Inverse of the compression in validateBarCodeString: the sixth data digit chooses how
		/// the other five spread over the two halves. For 04252614 it is 1, giving 42100 and 00526,
		/// so 042100005264. A 7-digit input has no check digit, so the result has 11 digits.
		/// </summary>
		public static string expandToUPCA(string upceStr) {
			string sixDigits = upceStr.Substring (1, 6);
	        int c = Convert.ToChar(sixDigits.ElementAt(5)) - 48;
	        string leftHand = null;
	        string rightHand = null;
	        switch (c) {
	            case 0:
	                leftHand = sixDigits.Substring(0, 2) + sixDigits.Substring(5) + "00";
	                rightHand = "00" + sixDigits.Substring(2, 3);
	                break;
	            case 1:
	                leftHand = sixDigits.Substring(0, 2) + sixDigits.Substring(5) + "00";
	                rightHand = "00" + sixDigits.Substring(2, 3);
	                break;
	            case 2:
	                leftHand = sixDigits.Substring(0, 2) + sixDigits.Substring(5) + "00";
	                rightHand = "00" + sixDigits.Substring(2, 3);
	                break;
	            case 3:
	                leftHand = sixDigits.Substring(0, 3) + "00";
	                rightHand = "000" + sixDigits.Substring(3, 2);
	                break;
	            case 4:
	                leftHand = sixDigits.Substring(0, 4) + "0";
	                rightHand = "0000" + sixDigits.Substring(4, 1);
	                break;
	            default:
	                leftHand = sixDigits.Substring(0, 5);
	                rightHand = "0000" + sixDigits.Substring(5, 1);
	                break;
	        }
			return upceStr.Substring (0, 1) + leftHand + rightHand + upceStr.Substring(7);
	    }
	    
	    
		public override float GetPercentChunk ()
        {
            //You can override this if you have fixed sized barcodes....
            return (5.0f);
        }

        protected override float GetPercentMin ()
        {
            return (80.0f);
        }

        protected override float GetPercentMax ()
        {
            return (200.0f);
        }

        /// <summary>
        /// With a PercentMin of 80 this gives 0.8 × 0.8996 = 0.71968 inch.
        /// </summary>
        protected override float GetMinBarHeight ()
		{
			return (PercentMin / 100.0f * getNominalHeightBarsInch ());//for UPCE
		}

        protected override float GetDefaultFontSize()
        {
            return 10.0f;
        }


        protected override string GetDefaultFontName()
        {
            return "OCR A Extended";
        }
		
        protected override bool GetHasGuardBars()
        {
            return true;
        }

        /// <summary>
        /// Indices 0 to 2 are the start elements and 28 to 32 the last five of the 33 stripe
        /// elements.
        /// </summary>
        public override bool IsGuardBar(int pIndex)
        {
            var result = false;
            if ((0 <= pIndex && pIndex <= 2) ||	(28 <= pIndex && pIndex <= 32))
            {
                result = true;
            }
            return result;
        } 

        protected override float GetGuardBarJut()
        {
            return 5f*XDimension;//for UPCE
        }
        
           
		/// <summary>
		/// Needs the 8-digit validated string: number system at index 0, data digits at 1 to 6,
		/// check digit at 7.
		/// </summary>
		public override void drawBarCodeText (Graphics g2d, Rectangle barcodeArea, Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth, int leftIndent, int topIndent, Color pTextColor)
        {
            //draw number char before 
            String numberSystemDigit = barCodeString.Substring (0, 1);
			String dataDigits = barCodeString.Substring (1, 6);
            String checkDigit = barCodeString.Substring (7, 1);

	            Font smallerFont = new System.Drawing.Font(this.Font.Name, 0.8f * this.Font.SizeInPoints);

            float x;
            float y;
            SizeF textSize = g2d.MeasureString(numberSystemDigit, smallerFont);
            float textWidth = textSize.Width;
            // Right-aligns the number system digit against the first stripe, inside the quiet
            // zone; every text is bottom-aligned using its own font height.
            x = barcodeArea.X + this.LeftQuietZone * 100 - textWidth;
            y = barcodeArea.Y + (barcodeArea.Height - smallerFont.GetHeight());

            using (Brush textBrush = new SolidBrush(pTextColor))
            {
                g2d.DrawString(numberSystemDigit, smallerFont, textBrush, new PointF(x, y));

                // after
                int widthOfStartGuard = stripes.Where((pElement, pIndex) => pIndex <= 2).Sum();
                x = barcodeArea.X + this.LeftQuietZone * 100 + widthOfStartGuard * XDimension * 100;

                // Centres the data digits over stripe elements 3 to 27.
                int widthOfDataStripes = stripes.Where((pElement, pIndex) => 2 < pIndex && pIndex < 28).Sum();

                textSize = g2d.MeasureString(dataDigits, Font);
                textWidth = textSize.Width;
                x = x + ((widthOfDataStripes * XDimension * 100 - textWidth)) / 2;

				y = barcodeArea.Y + (barcodeArea.Height - Font.GetHeight());
                g2d.DrawString (dataDigits, Font, textBrush, new PointF (x, y));

                //after
                x = barcodeArea.X + this.LeftQuietZone * 100;
                // The check digit starts just right of all 33 stripe elements.
                int widthOfAllStripes = stripes.Where((pElement, pIndex) => pIndex <= 32).Sum();
                x = x + XDimension * widthOfAllStripes * 100;
                y = barcodeArea.Y + (barcodeArea.Height - smallerFont.GetHeight());

                g2d.DrawString (checkDigit, smallerFont, textBrush, new PointF (x, y));
            }
            smallerFont.Dispose();
            
        }

	}
}
