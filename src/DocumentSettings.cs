/*
 * Holds the page and label-sheet layout for a document: page size, four margins, label size, label
 * rows and columns, orientation and the unit all lengths are in. Every length setter rounds its
 * value through Zaokruzenje, which picks 4 decimals for inches and 2 for millimetres by default,
 * so MeasurementUnit must be set before any length. ToggleMeasurementUnit converts all lengths in
 * place, and ToggleOrientation rotates the layout by a quarter turn. The DataContract members are
 * written and read in Order 0 to 13, so MeasurementUnit (2) is restored before the lengths (3 to
 * 10) and their rounding uses the restored unit.
 */
using System;
using System.Runtime.Serialization;
using log4net;

namespace ObteDex
{
    [Serializable]
    [DataContract]
    public class DocumentSettings
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("DocumentSettings");

        /// <summary>
        /// One value shared by all instances; it is separate from each instance's MeasurementUnit
        /// and is not a DataMember.
        /// </summary>
        public static Enums.MeasurementUnit ActiveMeasurementUnit = Enums.MeasurementUnit.Inch;

        // default zaokruzenja za mm i za inch
        public const int ZAOKRUZENJE_MM = 2;
        public const int ZAOKRUZENJE_INCH = 4;
        /// <summary>
        /// The digit counts are not DataMembers, so DataContract serialization does not store them;
        /// DataContractSerializer also skips constructors and field initializers, so after
        /// deserialization both fields start at 0 until Zaokruzenje resets them.
        /// </summary>
        private int mZaokruzenjeMM = ZAOKRUZENJE_MM;
        private int mZaokruzenjeIN = ZAOKRUZENJE_INCH;
        public int ZaokruzenjeMM
        {
            get { return mZaokruzenjeMM; }
            set { mZaokruzenjeMM = value; }
        }
        public int ZaokruzenjeIN
        {
            get { return mZaokruzenjeIN; }
            set { mZaokruzenjeIN = value; }
        }

        /// <summary>
        /// Serialized under a different name from the property, so stored data and C# code use
        /// different names for the same value.
        /// </summary>
        [DataMember(Name = "IdStandardsOrPagesList", Order = 0)]
        public int IdList1 { get; set; }
        [DataMember(Name = "IdDocumentSettingsList", Order = 1)]
        public int IdList2 { get; set; }

        private Enums.MeasurementUnit measurementUnit;
        /// <summary>
        /// Order 2 places this before every rounded length, which matters because deserialization
        /// calls the length setters in order and each one rounds by the current unit.
        /// </summary>
        [DataMember(Name = "MeasurementUnit", Order = 2)]
        public Enums.MeasurementUnit MeasurementUnit
        { 
            get
            {
                return measurementUnit;
            }
            set { measurementUnit = value; } 
        }
        private double mPageWidth;
        [DataMember(Order = 3)]
        public double PageWidth
        {
            get { return mPageWidth; }
            // Rounded on every assignment, e.g. with inches 8.50004 is stored as 8.5 and with
            // millimetres 215.904 as 215.9.
            set { mPageWidth = Zaokruzenje(value); }
        }
        private double mPageHeight;
        [DataMember(Order = 4)]
        public double PageHeight
        {
            get { return mPageHeight; }
            set { mPageHeight = Zaokruzenje(value); }
        }

        private double mTopMargin;
        [DataMember(Order = 5)]
        public double TopMargin
        {
            get { return mTopMargin; }
            set { mTopMargin = Zaokruzenje(value); }
        }
        private double mBottomMargin;
        [DataMember(Order = 6)]
        public double BottomMargin
        {
            get { return mBottomMargin; }
            set { mBottomMargin = Zaokruzenje(value); }
        }

        private double mLeftMargin;
        [DataMember(Order = 7)]
        public double LeftMargin
        {
            get { return mLeftMargin; }
            set { mLeftMargin = Zaokruzenje(value); }
        }
        private double mRightMargin;
        [DataMember(Order = 8)]
        public double RightMargin
        {
            get { return mRightMargin; }
            set { mRightMargin = Zaokruzenje(value); }
        }

        private double mLabelWidth;
        [DataMember(Order = 9)]
        public double LabelWidth
        {
            get { return mLabelWidth; }
            set { mLabelWidth = Zaokruzenje(value); }
        }
        private double mLabelHeight;
        [DataMember(Order = 10)]
        public double LabelHeight
        {
            get { return mLabelHeight; }
            set { mLabelHeight = Zaokruzenje(value); }
        }

        /// <summary>
        /// Counts are plain integers and are not rounded.
        /// </summary>
        [DataMember(Order = 11)]
        public int LabelRows { get; set; }
        [DataMember(Order = 12)]
        public int LabelColumns { get; set; }
        [DataMember(Name = "PaperOrientation", Order = 13)]
        public Enums.Orientation Orientation { get; set; }

        public DocumentSettings(int pIdList1, int pIdList2, Enums.MeasurementUnit pMeasurementUnit, double pPageWidth, double pPageHeight, double pTopMargin,
            double pBottomMargin, double pLeftMargin, double pRightMargin, double pLabelWidth, double pLabelHeight, int pLabelRows, int pLabelColumns,
            Enums.Orientation pOrientation)
        {
            // Puts the digit counts back to the defaults before any length setter runs.
            ZaokruzenjeMM = ZAOKRUZENJE_MM;
            ZaokruzenjeIN = ZAOKRUZENJE_INCH;

            IdList1 = pIdList1;
            IdList2 = pIdList2;

            // This has to come before the lengths below, because each setter rounds to the digits
            // of this unit.
            MeasurementUnit = pMeasurementUnit; // kao ono, pojasnjava da li je date vrednosti dostavlja u mm ili u inc

            // zaokruzenje sve
            PageWidth = pPageWidth;
            PageHeight = pPageHeight;
            TopMargin = pTopMargin;
            BottomMargin = pBottomMargin;
            LeftMargin = pLeftMargin;
            RightMargin = pRightMargin;
            LabelWidth = pLabelWidth;
            LabelHeight = pLabelHeight;

            LabelRows = pLabelRows;
            LabelColumns = pLabelColumns;
            Orientation = pOrientation;
        }

        public override string ToString()
        {
            // Each value goes on its own CRLF-terminated line, including the last, under a
            // "PageSettings:" header.
            return "PageSettings: " +
                "\r\n" +
                "IdList1         = " + IdList1 + "\r\n" +
                "IdList2         = " + IdList2 + "\r\n" +
                "MeasurementUnit = " + MeasurementUnit + "\r\n" +
                "PageWidth       = " + PageWidth + "\r\n" +
                "PageHeight      = " + PageHeight + "\r\n" +
                "TopMargin       = " + TopMargin + "\r\n" +
                "BottomMargin    = " + BottomMargin + "\r\n" +
                "LeftMargin      = " + LeftMargin + "\r\n" +
                "RightMargin     = " + RightMargin + "\r\n" +
                "LabelWidth      = " + LabelWidth + "\r\n" +
                "LabelHeight     = " + LabelHeight + "\r\n" +
                "LabelRows       = " + LabelRows + "\r\n" +
                "LabelColumns    = " + LabelColumns + "\r\n" +
                "Orientation     = " + Orientation + "\r\n";
        }

        public void ToggleMeasurementUnit()
        {
            // The rate is chosen from the old unit: 25.4 turns inches into millimetres, and
            // 0.03937007874015748 (1/25.4) turns millimetres into inches.
            double conversionRate = MeasurementUnit == Enums.MeasurementUnit.Inch ? 25.4 : 0.03937007874015748;
            // The unit flips before the lengths are multiplied, so each setter rounds the
            // converted value to the digits of the new unit, e.g. 8.5 in × 25.4 = 215.9 mm, kept
            // to 2 decimals.
            MeasurementUnit = MeasurementUnit == Enums.MeasurementUnit.Inch ? Enums.MeasurementUnit.Milimeter : Enums.MeasurementUnit.Inch;

            // Rows, columns and orientation are not changed by a unit switch.
            PageWidth = PageWidth * conversionRate;
            PageHeight = PageHeight * conversionRate;
            TopMargin = TopMargin * conversionRate;
            BottomMargin = BottomMargin * conversionRate;
            LeftMargin = LeftMargin * conversionRate;
            RightMargin = RightMargin * conversionRate;
            LabelWidth = LabelWidth * conversionRate;
            LabelHeight = LabelHeight * conversionRate;
        }

        public void ToggleOrientation()
        {
            // The starting value is overwritten before use; the variable is reused as the swap
            // slot for every pair below.
            double tempValue = -1;
            Orientation = Orientation == Enums.Orientation.Portrait ? Enums.Orientation.Landscape : Enums.Orientation.Portrait;

            tempValue = PageWidth;
            PageWidth = PageHeight;
            PageHeight = tempValue;

            // sada desni margin ide dole, a topmargin na desno. leftmargin ide blizu vrha a dole margin i desni, i tako dalje ...
            tempValue = TopMargin;
            // The four margins rotate one step: with Top=1, Right=2, Bottom=3, Left=4 the result
            // is Top=2, Right=3, Bottom=4, Left=1.
            TopMargin = RightMargin;
            RightMargin = BottomMargin;
            BottomMargin = LeftMargin;
            LeftMargin = tempValue;

            tempValue = LabelWidth;
            LabelWidth = LabelHeight;
            LabelHeight = tempValue;

            // The row and column counts go through the double slot, and Convert.ToInt32 gets back
            // the exact integer because any int fits a double.
            tempValue = LabelRows;
            LabelRows = LabelColumns;
            LabelColumns = Convert.ToInt32(tempValue);
        }

        /// <summary>
        /// Rounds a length to the decimals for the current MeasurementUnit; all eight length
        /// setters call it.
        /// </summary>
        private double Zaokruzenje(double pValue)
        {
            // A zero in either field, as after DataContract deserialization, puts both back to
            // their defaults, so rounding to whole units can't be kept.
            if (ZaokruzenjeIN == 0 || ZaokruzenjeMM == 0)
            {
                mZaokruzenjeMM = ZAOKRUZENJE_MM;
                mZaokruzenjeIN = ZAOKRUZENJE_INCH;
            }

            int roundingDigits = MeasurementUnit == ObteDex.Enums.MeasurementUnit.Inch ? ZaokruzenjeIN : ZaokruzenjeMM;
            // Math.Round with no MidpointRounding argument rounds halves to even, and it throws
            // ArgumentOutOfRangeException for digit counts outside 0 to 15.
            return Math.Round(pValue, roundingDigits);
        }
    }
}
