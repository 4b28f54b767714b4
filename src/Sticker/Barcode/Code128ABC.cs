using System;
using System.Collections.Generic;
using System.Linq;

namespace ObteDex.Sticker.Barcode
{
    /// <summary>
    /// Code 128 over its three code sets: A (upper case, digits, punctuation and the control
    /// characters 0-31), B (ASCII 32-127) and C (pairs of digits). The sets are chosen from the
    /// data; every symbol is six widths of 11 modules, the stop symbol seven widths of 13.
    /// </summary>
    public class Code128ABC : BarCode
    {
        private const int SHIFT = 98;
        private const int CODE_C = 99;
        private const int CODE_B = 100;
        private const int CODE_A = 101;
        private const int START_A = 103;
        private const int START_B = 104;
        private const int START_C = 105;
        private const int STOP = 106;

        /// <summary>
        /// Indexed by symbol value 0-106: bar, space, bar, space, bar, space widths (the stop
        /// symbol ends with a seventh, the final bar).
        /// </summary>
        private static String[] barcodes = {
            "212222", "222122", "222221", "121223", "121322", "131222", "122213", "122312", "132212", "221213",
            "221312", "231212", "112232", "122132", "122231", "113222", "123122", "123221", "223211", "221132",
            "221231", "213212", "223112", "312131", "311222", "321122", "321221", "312212", "322112", "322211",
            "212123", "212321", "232121", "111323", "131123", "131321", "112313", "132113", "132311", "211313",
            "231113", "231311", "112133", "112331", "132131", "113123", "113321", "133121", "313121", "211331",
            "231131", "213113", "213311", "213131", "311123", "311321", "331121", "312113", "312311", "332111",
            "314111", "221411", "431111", "111224", "111422", "121124", "121421", "141122", "141221", "112214",
            "112412", "122114", "122411", "142112", "142211", "241211", "221114", "413111", "241112", "134111",
            "111242", "121142", "121241", "114212", "124112", "124211", "411212", "421112", "421211", "212141",
            "214121", "412121", "111143", "111341", "131141", "114113", "114311", "411113", "411311", "113141",
            "114131", "311141", "411131", "211412", "211214", "211232", "2331112"
        };

        public Code128ABC()
        {
            // Letters in code set B, then the six digits in code set C.
            mDefaultData = "ABC123456";
        }

        /// <summary>
        /// Start symbol, data symbols, the check symbol and the stop symbol; the check symbol is
        /// the start value plus each data symbol times its position, modulo 103.
        /// </summary>
        public override void determineBarCode()
        {
            startWith = 0;
            List<int> values = getSymbolValues();
            int sum = values[0];
            for (int i = 1; i < values.Count; i++)
            {
                sum += values[i] * i;
            }
            values.Add(sum % 103);
            values.Add(STOP);

            stripes = new int[values.Count * 6 + 1];
            for (int i = 0; i < values.Count; i++)
            {
                fillIn(convertString(barcodes[values[i]]), stripes, i * 6);
            }
        }

        /// <summary>
        /// The start symbol and the data symbols. Code set C is used for 4 or more digits at the
        /// start or end of the data, for 6 or more elsewhere, and for data of just two digits; an
        /// odd digit stays in A or B. A or B is chosen by whether a control character comes before
        /// a lower case one; a single character of the other set between two of the current one
        /// is shifted, otherwise the set is changed.
        /// </summary>
        private List<int> getSymbolValues()
        {
            String data = barCodeString;
            List<int> values = new List<int>();
            int run = digitRun(data, 0);
            int set;
            if (run >= 4 || (run == 2 && data.Length == 2))
            {
                set = START_C;
            }
            else
            {
                set = chooseSetAorB(data, 0);
            }
            values.Add(set);

            int i = 0;
            while (i < data.Length)
            {
                run = digitRun(data, i);
                if (set == START_C)
                {
                    if (run >= 2)
                    {
                        values.Add((data[i] - '0') * 10 + (data[i + 1] - '0'));
                        i += 2;
                        continue;
                    }
                    set = chooseSetAorB(data, i);
                    values.Add(set == START_A ? CODE_A : CODE_B);
                    continue;
                }
                if (run >= 6 || (run >= 4 && i + run == data.Length))
                {
                    if (run % 2 == 1)
                    {
                        values.Add(valueInSet(set, data[i]));
                        i++;
                    }
                    values.Add(CODE_C);
                    set = START_C;
                    continue;
                }
                if (!isInSet(set, data[i]))
                {
                    int other = set == START_A ? START_B : START_A;
                    if (i + 1 < data.Length && isInSet(set, data[i + 1]))
                    {
                        values.Add(SHIFT);
                        values.Add(valueInSet(other, data[i]));
                        i++;
                        continue;
                    }
                    values.Add(other == START_A ? CODE_A : CODE_B);
                    set = other;
                    continue;
                }
                values.Add(valueInSet(set, data[i]));
                i++;
            }
            return values;
        }

        private static int digitRun(String pData, int pFrom)
        {
            int i = pFrom;
            while (i < pData.Length && pData[i] >= '0' && pData[i] <= '9')
            {
                i++;
            }
            return i - pFrom;
        }

        /// <summary>
        /// Code set A if a control character (0-31) comes before any character only set B has
        /// (96-127), otherwise B.
        /// </summary>
        private static int chooseSetAorB(String pData, int pFrom)
        {
            for (int i = pFrom; i < pData.Length; i++)
            {
                if (pData[i] < 32) return START_A;
                if (pData[i] >= 96) return START_B;
            }
            return START_B;
        }

        private static bool isInSet(int pSet, char pChar)
        {
            return pSet == START_A ? pChar < 96 : pChar >= 32;
        }

        /// <summary>
        /// In A the characters 32-95 are values 0-63 and the control characters 0-31 values 64-95;
        /// in B the characters 32-127 are values 0-95.
        /// </summary>
        private static int valueInSet(int pSet, char pChar)
        {
            return pSet == START_A && pChar < 32 ? pChar + 64 : pChar - 32;
        }

        /// <summary>
        /// Any ASCII character (0-127) can be encoded.
        /// </summary>
        public override void validateBarCodeString()
        {
            if (barCodeString.Any(c => c > 127))
            {
                setBarcodeErrorMessage("error.902");
                setBarCodeStringValid(false);
                return;
            }
            setBarCodeStringValid(true);
        }

        public override bool alphaCharsAllowed()
        {
            return true;
        }

        public override bool variableWidthBarcode()
        {
            return true;
        }

        public override int maxBarcodeLength()
        {
            return 0;
        }

        public override String enterInstruction()
        {
            return "Enter ASCII chars:";
        }

        public override String enterTooltipInstruction()
        {
            return "Code128. High density barcode for the whole ASCII character set; runs of digits are encoded two per symbol.";
        }

        public override String getBarcodeName()
        {
            return "Code128";
        }

        public override String getBarcodeGroupName()
        {
            return getBarcodeName();
        }

        public override String getCharsetinfo()
        {
            return "ASCII characters 0-127.";
        }

        public override float getNominalSizeINCH()
        {
            return 0.015f;
        }

        public override int getNominalLeftMargin()
        {
            return 10;
        }

        public override int getNominalRightMargin()
        {
            return 10;
        }

        public override float getNominalWidthInch()
        {
            return 0f;
        }

        public override float getNominalHeightInch()
        {
            return 0.807f;
        }

        /// <summary>
        /// The check symbol is always computed.
        /// </summary>
        public override bool autoCheckDigitCalc()
        {
            return true;
        }

        public override float GetPercentChunk()
        {
            return 25;
        }

        public override float GetMinLeftQuietZone()
        {
            return 0.1f;
        }

        public override float GetMinRightQuietZone()
        {
            return 0.1f;
        }

        protected override float GetMinBarHeight()
        {
            return Math.Max(0.15f * OverallWidth, 0.25f);
        }

        protected override float GetPercentMin()
        {
            return 50;
        }

        protected override float GetPercentMax()
        {
            return 200;
        }
    }
}
