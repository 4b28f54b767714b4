/*
 * Encodes text as a barcode over the twenty-character Codabar set of digits, six symbols and the
 * letters A to D. Two parallel lists, filled once by the constructor, map each character to a
 * seven-digit width pattern at the same index. validateBarCodeString checks that the text begins
 * and ends with A to D and holds only digits or symbols in between. determineBarCode then turns
 * each character's pattern into stripe values through the inherited convertString and writes them
 * with fillIn into the inherited stripes array, one eight-element slot at a time.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace ObteDex.Sticker.Barcode
{
    public abstract class Codebar : BarCode
    {
        //Character code for start bar sign
        private const string START_CODE = "111141";
        //Character code for stop bar sign
        private const string END_CODE = "111141";

        /// <summary>
        /// The two lists are parallel: characters[i] is drawn with barcodes[i], so reordering
        /// either list breaks the encoding and the index ranges used in validation.
        /// </summary>
        private List<string> barcodes;
        private List<string> characters;

        public Codebar()
            : base()
        {
            this.barcodes = new List<string>();
            this.characters = new List<string>();
            // Both lists must be filled before determineBarCode or validateBarCodeString runs,
            // since both look up characters by index.
            this.makeBarCodes();
            this.makeCharacters();
        }

        private void makeBarCodes()
        {
            // Each entry has seven digits; determineBarCode appends "1" to every entry but the
            // last character's to fill an eight-element slot.
            string[] codes =
            {
                "1111122" /* 0 */,
                "1111221" /* 1 */,
                "1112112" /* 2 */,
                "2211111" /* 3 */,
                "1121121" /* 4 */,
                "2111121" /* 5 */,
                "1211112" /* 6 */,
                "1211211" /* 7 */,
                "1221111" /* 8 */,
                "2112111" /* 9 */,
                "1112211" /* - */,
                "1122111" /* $ */,
                "2111212" /* : */,
                "2121112" /* / */,
                "2121211" /* . */,
                "1121212" /* + */,
                "1122121" /* A */,
                "1212112" /* B */,
                "1112122" /* C */,
                "1112221" /* D */
            };
            for (int i = 0; i < codes.Length; i++)
            {
                this.barcodes.Add(codes[i]);
            }
        }

        private void makeCharacters()
        {
            // Indices 0 to 15 are digits and symbols and 16 to 19 are A to D;
            // validateBarCodeString depends on that split.
            string[] chars =
            {
                "0" /* 0 */,
                "1" /* 1 */,
                "2" /* 2 */,
                "3" /* 3 */,
                "4" /* 4 */,
                "5" /* 5 */,
                "6" /* 6 */,
                "7" /* 7 */,
                "8" /* 8 */,
                "9" /* 9 */,
                "-" /* - */,
                "$" /* $ */,
                ":" /* : */,
                "/" /* / */,
                "." /* . */,
                "+" /* + */,
                "A" /* A */,
                "B" /* B */,
                "C" /* C */,
                "D" /* D */
            };
            for (int i = 0; i < chars.Length; i++)
            {
                this.characters.Add(chars[i]);
            }
        }


        public override void determineBarCode()
        {
            this.startWith = 0;
            // The size allows eight elements for the first character, eight for each inner
            // character and seven for the last; "A12B" has length 4, giving 8 + 16 + 7 = 31.
            int stripeSize = 8 + (8 * (this.getBarCodeString().Length - 2)) + 7;
            this.stripes = new int[stripeSize];

            int length = this.getBarCodeString().Length;

            //Start Character
            string barCodeText = this.getBarCodeString();
            string charStr = "" + barCodeText.ElementAt(0);
            // An unknown character gives index -1, and barcodes[-1] throws
            // ArgumentOutOfRangeException, so the string should pass validateBarCodeString first.
            int charNr = this.characters.IndexOf(charStr);
            int[] codeStripes = this.convertString(this.barcodes[charNr] + "1");
            int reference = 0;
            this.fillIn(codeStripes, this.stripes, reference);

            //For loop through the string(Exept first and last)
            for (int i = 1; i < length - 1; i++)
            {
                charStr = "" + barCodeText.ElementAt(i);
                charNr = this.characters.IndexOf(charStr);
                // An inner character missing from the table is skipped without advancing
                // reference, so the end character is written one slot earlier and the final eight
                // entries of stripes stay 0.
                if (charNr >= 0)
                {
                    reference += 8;
                    codeStripes = this.convertString(this.barcodes[charNr] + "1");
                    this.fillIn(codeStripes, this.stripes, reference);

                }
            }
            //End Character
            reference += 8;
            charStr = "" + barCodeText.ElementAt(length - 1);
            charNr = this.characters.IndexOf(charStr);
            // The last character gets no extra "1", which matches the seven elements reserved for
            // it in stripeSize.
            codeStripes = this.convertString(this.barcodes[charNr]);
            this.fillIn(codeStripes, this.stripes, reference);


        }

        /// <summary>
        /// It records the result through setBarCodeStringValid and, on failure, an error key
        /// through setBarcodeErrorMessage. An empty string throws at ElementAt(0) before any check
        /// runs.
        /// </summary>
        public void validateBarCodeString()
        {
            //'First and last characters should be validated on A/B/C/D, wich are at index 16/19
            int length = this.barCodeString.Length;
            string charStr = "" + this.barCodeString.ElementAt(0);
            int charNr = this.characters.IndexOf(charStr);
            charStr = "" + this.barCodeString.ElementAt(length - 1);
            int charNr2 = this.characters.IndexOf(charStr);
            // An unknown edge character gives -1, which also fails here; "1234" and "A12" both
            // fail with error.907, while "A12B" passes.
            if (charNr <= 15 || charNr2 <= 15)
            {
                this.setBarcodeErrorMessage("error.907");
                this.setBarCodeStringValid(false);
                return;
            }
            //All other characters must be digits or symbols, wich are at index 0/15
            for (int i = 1; i < length - 1; i++)
            {
                charStr = "" + this.barCodeString.ElementAt(i);
                charNr = this.characters.IndexOf(charStr);
                // A letter A to D inside the text fails as well as an unknown character; "A1B2C"
                // fails at 'B' with error.902.
                if (charNr == -1 || charNr >= 16)
                {
                    this.setBarcodeErrorMessage("error.902");
                    this.setBarCodeStringValid(false);
                    return;
                }
            }//. End for, first and last don't need to be checked
            // It is reached only when the edge checks and every inner character have passed, and a
            // one-character string such as "A" also passes.
            this.setBarCodeStringValid(true);
        }

    }
}
