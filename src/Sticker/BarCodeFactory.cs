/*
 * Creates BarCode objects in three ways: from a type name string through Type.GetType and
 * Activator, from a Type, or from a BarcodeStyle value through an explicit switch. Every path can
 * then load the barcode's DefaultData through setBarCodeString. CreateDefaultBarCode_old turns the
 * enum into a class name under a fixed namespace prefix and passes it to the string overload. Test
 * builds an EAN13 that way and then sets a 13-digit code.
 */
using System;
using ObteDex.Sticker.Barcode;

namespace ObteDex.Sticker
{
    public class BarCodeFactory
    {
        public static BarCode CreateDefaultBarCode(string pBarCodeTypeName, bool pSetDefaultData)
        {
            BarCode barCode;
            // Type.GetType returns null for a name it cannot resolve, which makes CreateInstance
            // throw ArgumentNullException. The type needs a public parameterless constructor, and
            // the cast throws if it is not a BarCode.
            Type barCodeType = Type.GetType(pBarCodeTypeName);
            barCode = (BarCode)Activator.CreateInstance(barCodeType);

            // Without the flag the object keeps whatever its constructor set, and no code is
            // validated yet.
            if (pSetDefaultData) barCode.setBarCodeString(barCode.DefaultData);

            return barCode;
        }

        public static BarCode CreateDefaultBarCode_old(Enums.BarcodeStyle pSymbology, bool pSetDefaultData)
        {
            BarCode barCode = null;

            string barcodeTypePart1 = "VelmeRix_Barcode_Magician.Sticker.Barcode."; // setovanje projekta

            string barcodeTypePart2 = "";
            switch (pSymbology)
            {
                case Enums.BarcodeStyle.EAN13:
                case Enums.BarcodeStyle.EAN8:
                case Enums.BarcodeStyle.ISBN13:
                case Enums.BarcodeStyle.UPCA:
                case Enums.BarcodeStyle.UPCE:
                    // These enum names match their class names exactly.
                    barcodeTypePart2 = pSymbology.ToString();
                    break;
                case Enums.BarcodeStyle.ISBN10: barcodeTypePart2 = "Bookland";
                    break;
                case Enums.BarcodeStyle.ISBN10_ADD_ON_2: barcodeTypePart2 = "BooklandAddOn2";
                    break;
                case Enums.BarcodeStyle.ISBN10_ADD_ON_5: barcodeTypePart2 = "BooklandAddOn5";
                    break;
                case Enums.BarcodeStyle.ISBN13_ADD_ON_2: barcodeTypePart2 = "ISBN13AddOn2";
                    break;
                case Enums.BarcodeStyle.ISBN13_ADD_ON_5: barcodeTypePart2 = "ISBN13AddOn5";
                    break;
                case Enums.BarcodeStyle.EAN13_ADD_ON_2: barcodeTypePart2 = "EAN13AddOn2";
                    break;
                case Enums.BarcodeStyle.EAN13_ADD_ON_5: barcodeTypePart2 = "EAN13AddOn5";
                    break;
                case Enums.BarcodeStyle.INTERLEAVED_2_OF_5: barcodeTypePart2 = "Interleaved2of5";
                    break;
                case Enums.BarcodeStyle.UPCA_ADD_ON_2: barcodeTypePart2 = "UPCAAddOn2";
                    break;
                case Enums.BarcodeStyle.UPCA_ADD_ON_5: barcodeTypePart2 = "UPCAAddOn5";
                    break;
                case Enums.BarcodeStyle.CODE128: barcodeTypePart2 = "Code128ABC";
                    break;

                default:
                    barcodeTypePart2 = pSymbology.ToString();
                    // Keeps the first letter and lowercases the rest, so CODABAR becomes "Codabar"
                    // and CODE39 becomes "Code39".
                    barcodeTypePart2 = barcodeTypePart2[0] + barcodeTypePart2.Substring(1).ToLower();
                    break;
            }

            string finalString = barcodeTypePart1 + barcodeTypePart2;
            // The prefix and class name are joined into one full type name, which has to resolve
            // in the assemblies Type.GetType searches.
            barCode = CreateDefaultBarCode(finalString, pSetDefaultData);

            return barCode;
        }

        /// <summary>
        /// Source [http://msdn.microsoft.com/en-us/library/x4x13wwd.aspx]:
        /// Converting a Type Name to a Type
        /// In order to pass the type of an object as a parameter to a method, use the name of the type and convert it to a Type using one of the Type.GetType methods. 
        /// (The GetType method of an object returns the type of the instance, not a name.)
        /// </summary>
        public static BarCode CreateDefaultBarCode(Type pBarCodeType, bool pSetDefaultData)
        {
            BarCode barCode;

            // Same as the string overload, without the name lookup.
            barCode = (BarCode)Activator.CreateInstance(pBarCodeType);

            if (pSetDefaultData) barCode.setBarCodeString(barCode.DefaultData);

            return barCode;
        }

        public static BarCode CreateDefaultBarCode(Enums.BarcodeStyle pSymbology, bool pSetDefaultData)
        {
            BarCode barCode = null;
            // A BarcodeStyle not listed leaves barCode null. That null is returned when the flag
            // is false, and throws NullReferenceException at setBarCodeString when it is true.
            switch (pSymbology)
            {
                case ObteDex.Enums.BarcodeStyle.CODABAR:
                    barCode = new Codabar();
                    break;
                case ObteDex.Enums.BarcodeStyle.CODE128:
                    // CODE128 maps to the Code128ABC class here and in the name-based mapping.
                    barCode = new Code128ABC();
                    break;
                case ObteDex.Enums.BarcodeStyle.CODE39:
                    barCode = new Code39();
                    break;
                case ObteDex.Enums.BarcodeStyle.CODE93:
                    barCode = new Code93();
                    break;
                case ObteDex.Enums.BarcodeStyle.EAN13:
                    barCode = new EAN13();
                    break;
                case ObteDex.Enums.BarcodeStyle.EAN13_ADD_ON_2:
                    barCode = new EAN13AddOn2();
                    break;
                case ObteDex.Enums.BarcodeStyle.EAN13_ADD_ON_5:
                    barCode = new EAN13AddOn5();
                    break;
                case ObteDex.Enums.BarcodeStyle.EAN8:
                    barCode = new EAN8();
                    break;
                case ObteDex.Enums.BarcodeStyle.INTERLEAVED_2_OF_5:
                    barCode = new Interleaved2of5();
                    break;
                case ObteDex.Enums.BarcodeStyle.ISBN10:
                    // The ISBN-10 styles use the Bookland classes.
                    barCode = new Bookland();
                    break;
                case ObteDex.Enums.BarcodeStyle.ISBN10_ADD_ON_2:
                    barCode = new BooklandAddOn2();
                    break;
                case ObteDex.Enums.BarcodeStyle.ISBN10_ADD_ON_5:
                    barCode = new BooklandAddOn5();
                    break;
                case ObteDex.Enums.BarcodeStyle.ISBN13:
                    barCode = new ISBN13();
                    break;
                case ObteDex.Enums.BarcodeStyle.ISBN13_ADD_ON_2:
                    barCode = new ISBN13AddOn2();
                    break;
                case ObteDex.Enums.BarcodeStyle.ISBN13_ADD_ON_5:
                    barCode = new ISBN13AddOn5();
                    break;
                case ObteDex.Enums.BarcodeStyle.UPCA:
                    barCode = new UPCA();
                    break;
                case ObteDex.Enums.BarcodeStyle.UPCA_ADD_ON_2:
                    barCode = new UPCAAddOn2();
                    break;
                case ObteDex.Enums.BarcodeStyle.UPCA_ADD_ON_5:
                    barCode = new UPCAAddOn5();
                    break;
                case ObteDex.Enums.BarcodeStyle.UPCE:
                    barCode = new UPCE();
                    break;
            }

            if (pSetDefaultData) barCode.setBarCodeString(barCode.DefaultData);

            return barCode;
        }

        public static void Test()
        {
            string barcodeTypePart1 = "VelmeRix_Barcode_Magician.Sticker.Barcode."; // setovanje projekta

            string barcodeTypePart2 = "EAN13";

            string finalString = barcodeTypePart1 + barcodeTypePart2;
            // Builds the barcode from a full type name with default data, then replaces it with a
            // 13-digit code.
            BarCode b1 = BarCodeFactory.CreateDefaultBarCode(finalString, true);

            b1.setBarCodeString("1234567890123");
        }
    }
}
