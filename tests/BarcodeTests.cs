using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ObteDex;
using ObteDex.Sticker;
using ObteDex.Sticker.Barcode;
using Xunit;

namespace ObteDex.Tests
{
    public class BarcodeTests
    {
        // Published EAN/UPC digit patterns, 1 = bar module: left odd (L), left even (G), right (R).
        static readonly string[] L = { "0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011" };
        static readonly string[] G = { "0100111", "0110011", "0011011", "0100001", "0011101", "0111001", "0000101", "0010001", "0001001", "0010111" };
        static readonly string[] R = { "1110010", "1100110", "1101100", "1000010", "1011100", "1001110", "1010000", "1000100", "1001000", "1110100" };

        static BarCode Encode(Enums.BarcodeStyle pStyle, string pData)
        {
            BarCode b = BarCodeFactory.CreateDefaultBarCode(pStyle, false);
            b.setBarCodeString(pData);
            Assert.True(b.isBarCodeStringValid());
            return b;
        }

        static string Modules(BarCode b, int pFrom = 0)
        {
            return string.Concat(b.getStripes().Skip(pFrom).Select((w, i) => new string(i % 2 == 0 ? '1' : '0', w)));
        }

        static string Widths(BarCode b)
        {
            return string.Concat(b.getStripes());
        }

        [Fact]
        public void UpcaGetsCheckDigitAndPublishedPattern()
        {
            BarCode b = Encode(Enums.BarcodeStyle.UPCA, "03600029145");
            Assert.Equal("036000291452", b.getBarCodeString());
            Assert.Equal("101" + L[0] + L[3] + L[6] + L[0] + L[0] + L[0] + "01010" + R[2] + R[9] + R[1] + R[4] + R[5] + R[2] + "101", Modules(b));
        }

        [Fact]
        public void Ean8GetsCheckDigitAndPublishedPattern()
        {
            BarCode b = Encode(Enums.BarcodeStyle.EAN8, "9638507");
            Assert.Equal("96385074", b.getBarCodeString());
            Assert.Equal("101" + L[9] + L[6] + L[3] + L[8] + "01010" + R[5] + R[0] + R[7] + R[4] + "101", Modules(b));
        }

        [Fact]
        public void UpcaAddOn5EncodesAddOnWithParityOfItsChecksum()
        {
            // 3*(5+4+5) + 9*(2+9) = 141: checksum 1 gives the parities G L G L L.
            BarCode b = Encode(Enums.BarcodeStyle.UPCA_ADD_ON_5, "03600029145252495");
            Assert.Equal("036000291452", b.getBarCodeString());
            Assert.Equal(Modules(Encode(Enums.BarcodeStyle.UPCA, "036000291452")) + new string('0', b.getStripes()[59]),
                Modules(b).Substring(0, 95 + b.getStripes()[59]));
            Assert.Equal("1011" + G[5] + "01" + L[2] + "01" + G[4] + "01" + L[9] + "01" + L[5], Modules(b, b.getAddOnStartIndex()));
        }

        [Theory]
        // Start B, data, check symbol 88, stop.
        [InlineData("Wikipedia", "211214 311321 142112 241211 142112 111242 112214 141221 142112 121124 421211 2331112")]
        // Four digits: start C, 12, 34, check 82.
        [InlineData("1234", "211232 112232 131123 121241 2331112")]
        // A control character before any lower case letter: start A.
        [InlineData("A\tB", "211412 111323 142112 131123 241211 2331112")]
        // Lower case first: start B; one tab between B characters is shifted; of five digits at the
        // end the first stays in B, then code C for 23 45; check 91.
        [InlineData("a\tb12345", "211214 121124 411311 142112 121421 123221 113141 312131 113123 412121 2331112")]
        public void Code128ChoosesCodeSetsAndAddsCheckSymbol(string pData, string pWidths)
        {
            Assert.Equal(pWidths.Replace(" ", ""), Widths(Encode(Enums.BarcodeStyle.CODE128, pData)));
        }

        [Fact]
        public void Interleaved2of5AppendsCheckDigitToOddLengthAndInterleavesPairs()
        {
            Assert.Equal("15400141288763", Encode(Enums.BarcodeStyle.INTERLEAVED_2_OF_5, "1540014128876").getBarCodeString());
            // 12345 gets 7; pairs 12, 34, 57: first digit in the bars, second in the spaces.
            BarCode b = Encode(Enums.BarcodeStyle.INTERLEAVED_2_OF_5, "12345");
            Assert.Equal("123457", b.getBarCodeString());
            Assert.Equal("1111" + "3113111133" + "3131131113" + "3111311313" + "311", Widths(b));
        }

        [Theory]
        [InlineData(Enums.BarcodeStyle.UPCA, "0360002914", "error.915")]
        [InlineData(Enums.BarcodeStyle.UPCA_ADD_ON_5, "036000291452", "error.916")]
        [InlineData(Enums.BarcodeStyle.EAN8, "963850", "error.917")]
        [InlineData(Enums.BarcodeStyle.CODE128, "Größe", "error.902")]
        [InlineData(Enums.BarcodeStyle.INTERLEAVED_2_OF_5, "12A4", "error.903")]
        // A sign or space with the right length, and more digits than a long holds.
        [InlineData(Enums.BarcodeStyle.EAN13, " 48900081003", "error.903")]
        [InlineData(Enums.BarcodeStyle.EAN13_ADD_ON_2, "+48900081003090", "error.903")]
        [InlineData(Enums.BarcodeStyle.EAN13_ADD_ON_2, "48900081003090123456", "error.913")]
        [InlineData(Enums.BarcodeStyle.UPCA_ADD_ON_2, "03600029145+5", "error.903")]
        [InlineData(Enums.BarcodeStyle.ISBN10_ADD_ON_2, "5", "error.909")]
        // UPC-E has number systems 0 and 1 only; a lone Code 93 start/stop symbol holds no data.
        [InlineData(Enums.BarcodeStyle.UPCE, "2432154", "error.906")]
        [InlineData(Enums.BarcodeStyle.CODE93, "*", "error.902")]
        public void InvalidDataIsRefusedWithErrorKey(Enums.BarcodeStyle pStyle, string pData, string pKey)
        {
            BarCode b = BarCodeFactory.CreateDefaultBarCode(pStyle, false);
            b.setBarCodeString(pData);
            Assert.False(b.isBarCodeStringValid());
            Assert.Equal(pKey, b.getBarcodeErrorMessage());
            Assert.Contains(pData, LanguageTranslator.Instance.Translate(pKey, b.getBarcodeName(), pData));
        }

        [Fact]
        public void IsbnCaptionAndUpceExpansionFollowTheStandards()
        {
            // Weighted sums 199 and 132 leave remainders 1 and 0: check digits X and 0. The barcode
            // takes valid data after invalid data, as when one is drawn for several elements.
            BarCode b = BarCodeFactory.CreateDefaultBarCode(Enums.BarcodeStyle.ISBN10, false);
            b.setBarCodeString("12");
            b.setBarCodeString("080442957");
            Assert.True(b.isBarCodeStringValid());
            Assert.Equal("ISBN:080442957-X", b.LabelTextAbove);
            Assert.Equal("ISBN:030640616-0", Encode(Enums.BarcodeStyle.ISBN10, "030640616").LabelTextAbove);
            // Rule digit 4: manufacturer 43210, product 0000 and the fifth digit; UPC-A 04321000005, check 7.
            Assert.Equal("04321547", Encode(Enums.BarcodeStyle.UPCE, "0432154").getBarCodeString());
        }

        [Fact]
        public void EveryStyleBuildsDefaultDataAndDrawsBars()
        {
            foreach (Enums.BarcodeStyle style in Enum.GetValues(typeof(Enums.BarcodeStyle)))
            {
                BarCode b = BarCodeFactory.CreateDefaultBarCode(style, true);
                Assert.True(b.isBarCodeStringValid(), style.ToString());
                using (Bitmap bmp = new Bitmap(500, 150))
                {
                    bool success;
                    string code;
                    List<string> args;
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        b.DrawBars(new RectangleF(0, 0, 500, 150), g, "Panel", Color.Black, Color.White, 0, BarCode.Position.CENTER, true, out success, out code, out args);
                    }
                    Assert.True(success, style + " " + code);
                    Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel((int)((b.LeftQuietZone * 100 + (500 - b.OverallWidth * 100) / 2)) + 1, 40).ToArgb());
                }
            }
        }
    }
}
