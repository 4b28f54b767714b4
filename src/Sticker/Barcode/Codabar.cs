using System;
using System.Linq;
using System.Collections.Generic;
using ObteDex.Utility;

namespace ObteDex.Sticker.Barcode
{
	public class Codabar : BarCode
	{
		private static List<string> barcodes = new List<string>();
		private static List<string> characters = new List<string>();
		/// <summary>
		/// Static initializers run in textual order, so both lists exist before init() fills them.
		/// The lists are filled once per AppDomain.
		/// </summary>
		private static int initMe = init();

		public Codabar() : base()	{}
		public static int init()
		{
			makeBarCodes();
			makeCharacters();            return 1;
		}
		#region Setup Helpers
		private const string START_CODE = "111141";
		private const string END_CODE = "111141";
		static private void makeBarCodes()
		{
			// These patterns are index-aligned with the characters list, so pattern i encodes
			// character i. Each pattern has seven elements.
			string[] codes = new string[]
                 {
                 "1111122",
				"1111221",
				"1112112",
				"2211111",
				"1121121",
				"2111121",
				"1211112",
				"1211211",
				"1221111",
				"2112111",
				"1112211",
				"1122111",
				"2111212",
				"2121112",
				"2121211",
				"1121212",
				"1122121",
				"1212112",
				"1112122",
				"1112221"
                 };
			foreach (string code in codes)
			{
				barcodes.Add(code);
			}
		}

		static private void makeCharacters()
		{
			string[] chars = new string[]
								 {
								"0", "1", "2", "3",
								"4", "5", "6", "7",
								"8", "9", "-", "$",
								":", "/", ".", "+",
								"A", "B", "C", "D"
								 };
			foreach (string ch in chars)
			{
				characters.Add(ch);
			}
		}
		#endregion

		#region BarCode Interface
		public override void determineBarCode()
		{
			startWith = 0;

			// The start character takes 8 slots (7 plus a gap), each inner character takes 8, and
			// the stop character takes 7. For "A12A": 8 + 8*2 + 7 = 31.
			int stripesLen = 8 + 8 * (getBarCodeString().Length - 2) + 7;
			stripes = new int[stripesLen];
			int stringLen = getBarCodeString().Length;
			string bc = getBarCodeString();
			// The first character is looked up as the start symbol, so the string is expected to
			// be validated beforehand.
			string barcodechar = "" + bc.ElementAt(0);
			//************************************
			//	ADD the start stripes
			//************************************
			int stripesIdx = characters.IndexOf(barcodechar);
			// The appended "1" is the narrow gap that separates this character from the next one.
			int[] stripesInfo = convertString(barcodes[stripesIdx] + "1");
			int stripesInfoIdx = 0;
			fillIn(stripesInfo, stripes, stripesInfoIdx);

			//************************************
			//	ADD the body stripes
			//************************************
			for (int stringIdx = 1; stringIdx < stringLen - 1; stringIdx++)
			{
				barcodechar = "" + bc.ElementAt(stringIdx);
				stripesIdx = characters.IndexOf(barcodechar);
				if (stripesIdx >= 0) //Unable to print if the value is wrong!
				{
					// The offset moves forward only for characters found in the table.
					stripesInfoIdx += 8;
					stripesInfo = convertString(barcodes[stripesIdx] + "1");
					fillIn(stripesInfo, stripes, stripesInfoIdx);
				}
			}

			//************************************
			//	ADD the stop stripes
			//************************************
			stripesInfoIdx += 8; //Advance to next set of stripes....
			barcodechar = "" + bc.ElementAt(stringLen - 1);
			stripesIdx = characters.IndexOf(barcodechar);
			// No gap is appended here, because the stop character ends the symbol.
			stripesInfo = convertString(barcodes[stripesIdx]);
			fillIn(stripesInfo, stripes, stripesInfoIdx);
		}

		///<summary>
		/// Adds the start/stop character 'A' where the string does not already begin or end with one,
		/// then checks that all characters in between belong to the 16 data characters.
		///</summary>
		public override void validateBarCodeString()
		{
			int len = barCodeString.Length;
			// ElementAt(0) throws on an empty string, so the input needs at least one character.
			string barcodechar = "" + barCodeString.ElementAt(0);
			int firstIndex = characters.IndexOf(barcodechar);
			barcodechar = "" + barCodeString.ElementAt(len - 1);
			int lastIndex = characters.IndexOf(barcodechar);
			// Indexes 16 to 19 are the start/stop letters A to D. A value of -1 (unknown
			// character) also passes the <= 15 test, so an unknown end character gets an "A" added
			// and becomes an inner character, which the loop below then rejects.
			if (firstIndex <= 15 || lastIndex <= 15)
			{
				barCodeString = (firstIndex <= 15 ? "A" + barCodeString : barCodeString);
				barCodeString = (lastIndex <= 15 ? barCodeString + "A" : barCodeString);
			}
			len = barCodeString.Length;
			// Only inner characters are checked here. The first and last are start/stop letters at
			// this point.
			for (int index = 1; index < len - 1; index++)
			{
				barcodechar = "" + barCodeString.ElementAt(index);
				int charIndex = characters.IndexOf(barcodechar);
				// Inner characters must be data characters (index 0 to 15). A start/stop letter in
				// the middle is rejected.
				if (charIndex == -1 || charIndex >= 16)
				{
					setBarcodeErrorMessage("error.902");
					setBarCodeStringValid(false);
					return;
				}
			}
			setBarCodeStringValid(true);
		}
        #endregion

        #region BarCode Extensibility Abstracts
		///<summary>
		///Is the Barcodetype alla valid characters Alphanum?
		///</summary>
		public override bool alphaCharsAllowed()
		{
			return true;
		}
		
		///<summary>
		///Are the bars variable width? Like Codabar?
		///</summary>		
		public override bool variableWidthBarcode()
		{
			return true;
		}
		public override int maxBarcodeLength()
		{
			return 0;
		}

		public override string enterInstruction()
		{
			return ("Barcode data (Alphanum):");
		}

		public override string enterTooltipInstruction()
		{
			return ("Codebar. Encoded message (string) must start and end with one of the start/stop characters ('A', 'B', 'C', D')");
		}

		public override string getBarcodeName()
		{
			return ("Codabar");
		}
		public override string getBarcodeGroupName()
		{
			return getBarcodeName();
		}
		public override string getCharsetinfo()
		{
			return ("Alphanumeric, 0 - 9, '-', '$', ':', '/', '.', '+'.\nEncoded message (string) must start and end with one of the start/stop characters ('A', 'B', 'C', D')");
		}
		///<summary>
		///Is the check digit calculated automatically?
		///</summary>
		public override bool autoCheckDigitCalc()
		{
			return false;
		}

		///<summary>
		///Default size of element of barcode
		/// Used to calculate pixelsize in the barcode!
		/// Also used to convert from pixelsize to percentsize!
		/// Can also be used as a minimum step in the gui.
		///</summary>
		public override float getNominalSizeINCH()
		{
			return (0.013f);
		}

		///<summary>
		/// Default Margin around barcodes
		/// Also used to convert from pixelsize to percentsize!
		/// Not used in construction the barcode totaal lenght, only the height is added, not the width!
		///  Since the one missing part of the total size!
		///</summary>
		public override int getNominalLeftMargin()
		{
			return (10); // 10 units
		}
		///<summary>
		/// Default Margin around barcodes
		/// Also used to convert from pixelsize to percentsize!
		/// Not used in construction the barcode totaal lenght, only the height is added, not the width!
		///  Since the one missing part of the total size!
		///</summary>
		public override int getNominalRightMargin()
		{
			return (10); // 10 units
		}

		///<summary>
		/// Default width of barcodes
		///  Note that getNominalWidthInch + getNominalHMarginInch might not be a suitable estimation for barcode graph size.
		///</summary>
		public override float getNominalWidthInch()
		{
			return (0.000f);
		}

		///<summary>
		///Default heigth of barcodes
		///</summary>
		public override float getNominalHeightInch()
		{
			return (1.02f);
		}

		///<summary>
		/// Default LeftMargin around barcodes
		/// Used in GUI
		///</summary>
		public float getNominalLeftMarginInch()
		{
			// With the defaults, this is 0.013 * 10 = 0.13 inch.
			return (getNominalSizeINCH() * getNominalLeftMargin());
		}
		///<summary>
		/// Default RightMargin around barcodes
		/// Used in GUI
		///</summary>
		public float getNominalRightMarginInch()
		{
			return (getNominalSizeINCH() * getNominalRightMargin());
		}

		///<summary>
		///Size Percentage step in Gui
		///</summary>
		public override float GetPercentChunk()
		{
			return (25f);
		}

		///<summary>
		///Minimum Size Percentage in Gui
		///</summary>
		protected override float GetPercentMin()
		{
			return (50f);
		}

		///<summary>
		///Maximum Size Percentage in Gui
		///</summary>
		protected override float GetPercentMax()
		{
			return (200f);
		}


		/// <summary>
		/// The text of the label. Barcode chars with start and end strip removed
		/// </summary>
		protected override string GetLabelText()
		{
			// With fewer than 3 characters, no data lies between the start and stop characters.
			if (barCodeString == null || barCodeString.Length < 3)
			{
				return "";
			}
			else
			{
				// This drops the start and stop characters. "A123B" gives "123".
				return barCodeString.Substring(1, barCodeString.Length - 2);
			}
		}

		#endregion Barcode Interface
	}
}
