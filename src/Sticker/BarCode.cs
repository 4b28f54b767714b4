using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using ObteDex.Printing;
using System.Dynamic;
using ObteDex.Utility;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using log4net;
using ObteDex.Properties;


namespace ObteDex.Sticker
{
    public abstract class BarCode
    {
        /**
         * The code style for {@link BarcodeEAN}.
         */
        public const int BLACK = 0;

        /**
         * The code style for {@link BarcodeEAN}.
         */
        public const int WHITE = 1;

        /**
         * The bar stripes it the barcode actually printed.
         */
        protected int[] stripes;

        /**
         * The sum of the bar stripe widths.
         */
        private int stripesNum;

        /**
         * The barcode string. It may have the
         * addOn. See {@link addOn}.
         */
        protected string barCodeString;

        /**
         * If barcode string is invalid
         * this is the resulting message
         */
        private string barcodeErrorMessage;

        /**
         * Indicates if the barcode string has been altered thus forcing a regeneration of the
         * barcode stripes.
         */
        private bool barCodeStringValid = true;

        // add-on, clearchars are all configuration parts put into barcode string itself
        private bool addOn; // UPC-A and EAN-13 add-on, UPCE, ean8 etc
        private int addOnStartIndex = -1; // index of char where add-on starts

        protected int startWith = -1;


        public abstract void determineBarCode();

        /**
        * Returns the {@link #alphaCharsAllowed}.
        * @return the {@link #alphaCharsAllowed}.
        */
        public abstract bool alphaCharsAllowed();

        /**
         * Returns the {@link #variableWidthBarcode}.
         * @return the {@link #variableWidthBarcode}.
         */
        public abstract bool variableWidthBarcode();


        /**
         * The maximum length of the barcode for this specific barcode type.
         * When this value is 0 then it is not known, better not do validation in that case.
         */
        public abstract int maxBarcodeLength();

        public abstract string enterInstruction();

        public abstract string enterTooltipInstruction();

        public abstract string getBarcodeName();


        public abstract string getBarcodeGroupName();


        public abstract string getCharsetinfo();

        
        public abstract float getNominalSizeINCH();
        public abstract float getNominalWidthInch();
        public abstract float getNominalHeightInch();

        public abstract int getNominalLeftMargin();

        public abstract int getNominalRightMargin();

        /**
         * If true size and magnification are not parameters but are calculated.
         */
        public abstract bool autoCheckDigitCalc();

        public static Dictionary<string, Font> DefaultFontDictionary
        {
            get
            {
                return mDefaultFontDictionary;
            }
            set
            {
                mDefaultFontDictionary = value;
            }
        }

        private static Dictionary<string, Font> mDefaultFontDictionary = null;

        private static readonly ILog log = LogManager.GetLogger("BarCode");


        public BarCode()
        {
            // Init runs from every constructor but only builds the font table the first time.
            FontSizeProportional = true;
            Init();
        }

        /**
         * Converts a string of digits into an array of their numeric values.
         * @param s the digit string.
         */
        protected int[] convertString(string s)
        {
            int[] digits = new int[s.Length];
            for (int i = 0; i < s.Length; i++)
            {
                // Assumes only digit characters; others give values outside 0 to 9 without any
                // check.
                digits[i] = s[i] - '0';
            }
            return digits;
        }

        public virtual void drawBarCodeText(Graphics g2d, Rectangle barcodeArea, Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth, int leftIndent, int topIndent, Color pTextColor)
        {
            // Centers the text between the quiet zones, converted from inches by 100.
            float xCoord = barcodeArea.X + LeftQuietZone * 100;
            float yCoord = barcodeArea.Y + barcodeArea.Height - Font.GetHeight();
            string finalTekst = LabelText;
            SizeF stringsize = g2d.MeasureString(finalTekst, Font);
            xCoord += (barcodeArea.Width - LeftQuietZone * 100 - RightQuietZone * 100 - stringsize.Width) / 2;
            using (Brush drawBrush = new SolidBrush(pTextColor))
            {
                g2d.DrawString(finalTekst, Font, drawBrush, new PointF(xCoord, yCoord));
            }
        }

        public virtual void drawBarCodeTextAbove(Graphics g2d, Rectangle barcodeArea, Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth, int leftIndent, int topIndent, Color pTextColor)
        {
            float xCoord = barcodeArea.X + (LeftQuietZone * 100);
            float yCoord = barcodeArea.Y;
            string finalTekst = LabelTextAbove;
            {
                SizeF stringsize = g2d.MeasureString(finalTekst, Font);
                // Centers the text between the quiet zones, converted from inches by 100.
                float width = barcodeArea.Width - (LeftQuietZone * 100) - (RightQuietZone * 100);
                xCoord += (width - stringsize.Width) / 2;
                using (Brush drawBrush = new SolidBrush(pTextColor))
                {
                    g2d.DrawString(finalTekst, Font, drawBrush, new PointF(xCoord, yCoord));
                }
            }
        }

        /**
         * A generic method to place the bits in the correct place.
         * @param source the source bits. Should be the correct length.
         * @param destination the destination.
         * @param index the index into the destination.
         */
        protected void fillIn(int[] source, int[] destination, int indexFrom)
        {
            for (int i = 0; i < source.Length; i++)
            {
                // The destination must have room for source.Length entries from indexFrom,
                // otherwise the array index throws.
                destination[indexFrom + i] = source[i];
            }
        }

        public int getStartWith()
        {
            return startWith;
        }

        public int[] getStripes()
        {
            return stripes;
        }

        /**
         * Calculates the total length of the barcode if generated in 'inch' as measurement unit.
         */
        public int sumStripesNum()
        {
            int result = 0;
            // Throws if stripes has not been generated yet.
            for (int i = 0;i < stripes.Length; i++)
            {
                result = result + stripes[i];
            }

            stripesNum = result;

            return result;
        }



        /// <summary>
        /// Stores the barcode string and is responsible for generating the barcode (all descendants of this class).
        /// </summary>
        /// <param name="barCodeString">The barcode data</param>
        public void setBarCodeString(String barCodeString)
        {
            // Stripes are generated only if validation leaves the valid flag set; for invalid
            // input the previous stripes and stripesNum remain.
            this.barCodeString = barCodeString;
            validateBarCodeString();
            if (isBarCodeStringValid())
            {
                determineBarCode();
                sumStripesNum();
            }
        }

        public string getBarcodeErrorMessage()
        {
            return barcodeErrorMessage;
        }


        public string getBarCodeString()
        {
            return barCodeString;
        }

        public int getStripesNum()
        {
            return stripesNum;
        }

        public bool isBarCodeStringValid()
        {
            return barCodeStringValid;
        }

        public void setBarcodeErrorMessage(string barcodeErrorMessage)
        {
            this.barcodeErrorMessage = barcodeErrorMessage;
        }


        public virtual void validateBarCodeString()
        {
        }

        public void setBarCodeStringValid(bool barCodeStringValid)
        {
            this.barCodeStringValid = barCodeStringValid;
        }

        
        /// <summary>
        /// Scales the font so the text width matches the rectangle, then nudges the size by whole
        /// points: one step up if it still fits, or down until it fits.
        /// </summary>
        public static float getFittingFontSize(Graphics g2d, Font font, string tekst, int rectangleWidth)
        {
            float newfontSize;
            float fontSize = 0;

            
            // for some reason starting fontsize for some fonts must be
            // less than size fot the font specified in designer
            newfontSize = (float)(rectangleWidth / (double)g2d.MeasureString(tekst, font).Width * (double)font.Size);            
            fontSize = newfontSize;

            Font f2 = new Font(font.Name, newfontSize, font.Style);
            int sirina;
            {

                SizeF stringsize = g2d.MeasureString(tekst, f2);
                sirina = (int)Math.Round(stringsize.Width);

                // Tries one point larger and keeps it only if the text still fits.
                if (sirina < rectangleWidth)
                {
                    fontSize = fontSize + 1;
                    f2.Dispose();
                    f2 = new Font(font.Name, fontSize, font.Style);



                    SizeF stringsize2 = g2d.MeasureString(tekst, f2);
                    sirina = (int)stringsize2.Width;
                    if (sirina <= rectangleWidth)
                    {
                        newfontSize = fontSize;
                    }
                }
                else if (sirina > rectangleWidth)
                {
                    // Each step down is one point; the loop relies on the text shrinking below the
                    // width before the size reaches zero.
                    while (sirina > rectangleWidth)
                    {
                        fontSize = fontSize - 1;
                        f2.Dispose();
                        f2 = new Font(font.Name, fontSize, font.Style);

                        sirina = (int)g2d.MeasureString(tekst, f2).Width;
                    }
                    newfontSize = fontSize;
                }
                f2.Dispose();
                return newfontSize;
            }
        }



        public bool isAddOn()
        {
            return addOn;
        }

        public void setAddOn(bool addOn)
        {
            this.addOn = addOn;
        }

        /** 
         * Reached here if barcode has add-on specified and that is why this function is invoked.<br>
         * The rule is to always draw both barcode and addon but only addon label
         * If there is no addon then this function has no effect (override stub).
         *  
         * @param g2d The graphics where in which area and barcode is being drawn. Is is the current printer graphics when in 'print' mode and graphic main panel when in 'paint' mode
         * @param adjustedBarcodeArea The area as specified by the user modified so that sides with quiet zone offset are adjusted.
         * @param stickerSectionPhysicalDimension stickers section clipping rectangle
         * @param leftIndent The left indent
         * @param topIndent The top indent
         */
        public virtual void drawBarCodeAddOn(Graphics g2d, Rectangle barcodeArea, Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth, int leftIndent, int topIndent)
        {
        }

        public int getAddOnStartIndex()
        {
            return addOnStartIndex;
        }

        public void setAddOnStartIndex(int addOnStartIndex)
        {
            this.addOnStartIndex = addOnStartIndex;
        }

        // Variables

        /// <summary>
        /// If magnification and XDimension vars are not equal, magnification will prevail.
        /// </summary>
        public float NominalXDimension
        {
            get
            {
                return getNominalSizeINCH();
            }

        }
        private float mPercentMagnification = 100;

        /// <summary>
        /// Magnification of the barcode in percent of the nominal X dimension.
        /// Values outside PercentMin|PercentMax are ignored.
        /// </summary>
        public float PercentMagnification
        {
            get
            {
                return mPercentMagnification;
            }
            set
            {
                // Out-of-range values are silently ignored. Setting magnification also recomputes
                // XDimension so the two stay consistent. Example: 80 percent of a 0.013 inch
                // nominal gives 0.0104.
                if (PercentMin <= value && value <= PercentMax)
                {
                    mPercentMagnification = (float)Math.Round(value, 2);
                    mXDimension = mPercentMagnification / 100 * NominalXDimension;
                    mXDimension = (float)Math.Round(mXDimension, 4);
                }
            }
        }

        /// <summary>
        /// If mXDimension == 0 then it is initialized to X.Dimension from spec. otherwise it
        /// holds the value from XDimension property set by the user
        /// </summary>
        private float mXDimension;
        public float XDimension
        {
            get
            {
                // A zero value is lazily replaced by the nominal X dimension, so XDimension is
                // never 0 when the nominal size is not 0.
                if (mXDimension == 0)
                {
                    mXDimension = NominalXDimension;
                }
                return mXDimension;
            }
            set
            {
                // Values outside the PercentMin to PercentMax range are ignored; a valid value
                // also recomputes the percent, rounded to two decimals.
                if (CheckXDimension(value))
                {
                    mXDimension = (float)Math.Round(value, 4);
                    mPercentMagnification = (float)Math.Round((mXDimension / NominalXDimension) * 100, 2);
                }
            }
        }


        /// <summary>
        /// Checks the X dimension parameter to determine whether it is valid or not
        /// </summary>
        /// <param name="pXDimension">An X dimension value to check</param>
        /// <returns>XDimension falls within PercentMin|PercentMax interval</returns>
        public bool CheckXDimension(float pXDimension)
        {
            float Minimum = PercentMin / 100 * getNominalSizeINCH();
            float Maximum = PercentMax / 100 * getNominalSizeINCH();
            return Minimum <= pXDimension && pXDimension <= Maximum;
        }

        /// <summary>
        /// If magnification is 100, the space around the barcode on both sides should be at least {@link #getMinLeftQuietZone() getMinLeftQuietZone} to
        /// allow the barcode scanner to detect where the barcode starts and where it ends.
        /// </summary>
        public float MinLeftQuietZone
        {
            get
            {
                return GetMinLeftQuietZone();
            }

        }


        /// <summary>
        /// Same as getMinLeftQuietZone()
        /// </summary>
        public float MinRightQuietZone
        {
            get
            {
                return GetMinRightQuietZone();
            }

        }

        public virtual float GetMinLeftQuietZone()
        {
            return 0;
        }

        public virtual float GetMinRightQuietZone()
        {
            return 0;
        }

        public virtual float LeftQuietZone
        {
            get
            {
                // The quiet zone is at least the type's minimum and grows with magnification as
                // margin modules times XDimension.
                return Math.Max(MinLeftQuietZone, XDimension * getNominalLeftMargin());
            }

        }

        public virtual float RightQuietZone
        {
            get
            {
                return Math.Max(MinRightQuietZone, XDimension * getNominalRightMargin());
            }

        }

        public float Width
        {
            get
            {
                // Valid only after sumStripesNum has run, which setBarCodeString does for a valid
                // string; before that stripesNum is 0.
                return XDimension * stripesNum;
            }

        }

        public float OverallWidth
        {
            get
            {
                return LeftQuietZone + Width + RightQuietZone;
            }

        }




        /// <summary>
        /// Minimum height for the BarCode Symbol. Applicable to all barcode types.
        /// </summary>
        public float MinBarHeight
        {
            get
            {
                return GetMinBarHeight();
            }

        }
        protected virtual float GetMinBarHeight()
        {
            return 0;
        }

        public float PercentMin
        {
            get
            {
                return GetPercentMin();
            }

        }

        protected virtual float GetPercentMin()
        {
            return 0;
        }

        public float PercentMax
        {
            get
            {
                return GetPercentMax();
            }

        }

        protected virtual float GetPercentMax()
        {
            return 200;
        }


        public float PercentChunk
        {
            get
            {
                return GetPercentChunk();
            }

        }
        public virtual float GetPercentChunk()
        {
            return 1;
        }




        private Font mFont;

        /// <summary>
        /// Font used to print barcode text or user text
        /// </summary>
        /// <returns>A user specified font. If the font is not initialized, then DefaultFont is returned</returns>
        public Font Font
        {
            get
            {
                if (mFont == null)
                {
                    mFont = DefaultFont;
                    return mFont;
                }
                else
                {
                    return mFont;
                }
            }
            set
            {
                mFont = value;
            }
        }


        /// <summary>
        /// A predefined font for each barcode simbology. New objects should initialize their defaults in
        /// an overloaded GetDefaultFont in their class
        /// </summary>
        public Font DefaultFont
        {
            get
            {
                return GetDefaultFont();
            }

        }

        public virtual Font GetDefaultFont()
        {
            string name = getBarcodeName();
            Font result = null;
            try
            {
                // A missing key throws and is swallowed, so any type without its own entry falls
                // back to the "default" font.
                result = DefaultFontDictionary[name];
            }
            catch (Exception)
            {
            }
            if (result == null)
            {
                result = DefaultFontDictionary["default"];
            }

            return result;
        }

        protected virtual float GetDefaultFontSize()
        {
            return 11.0f;
        }

        protected virtual string GetDefaultFontName()
        {
            return "Calibri";
        }

        public bool HasGuardBars
        {
            get
            {
                return GetHasGuardBars();
            }

        }

        protected virtual bool GetHasGuardBars()
        {
            return false;
        }


        public virtual bool IsGuardBar(int pIndex)
        {
            return false;
        }

        public float GuardBarJut
        {
            get
            {
                return GetGuardBarJut();
            }
        }
        protected virtual float GetGuardBarJut()
        {
            return 0;
        }


        private bool mShowLabel = true;
        /// <summary>
        /// The attribute that indicates if the human readable barcode string in default font
        /// is to be placed right below the barcode itself.
        /// </summary>
        /// <value>Show/do not show the barcode string text</value>
        public bool ShowLabel
        {
            get
            {
                return mShowLabel;
            }
            set
            {
                mShowLabel = value;
            }
        }

        protected bool mShowLabelAbove = false;
        public bool ShowLabelAbove
        {
            get
            {
                return GetShowLabelAbove();
            }
            set
            {
                mShowLabelAbove = value;
            }
        }

        protected virtual bool GetShowLabelAbove()
        {
            return mShowLabelAbove;
        }


        public string LabelText
        {
            get
            {
                return GetLabelText();
            }
        }

        protected virtual string GetLabelText()
        {
            return barCodeString;
        }

        public string LabelTextAbove
        {
            get
            {
                return GetLabelTextAbove();
            }
        }

        protected virtual string GetLabelTextAbove()
        {
            return barCodeString;
        }

        /// <summary>
        /// Default data to present the barcode in the form: "012345678905"
        /// Overriding methods can provide a better value for the defaults (for example ISBN values)
        /// </summary>
        public string DefaultData
        {
            get
            {
                return GetDefaultData();
            }
        }

        protected string mDefaultData = "0123456789";
        protected virtual string GetDefaultData()
        {
            return mDefaultData;
        }


        public bool FontSizeProportional { set; get; }

        /// <summary>
        /// Tries the largest allowed magnification first; if it does not fit, estimates a percent
        /// from the space and steps down one PercentChunk at a time until OverallWidth fits.
        /// XDimension is temporarily changed to evaluate OverallWidth and is always put back before
        /// returning. Returns 0 when nothing fits.
        /// </summary>
        public float FindBestFitXDimension(SizeF pSpace)
        {
            float oldXDimension = XDimension;
            float possibleXDimension = 0;
            XDimension = getNominalSizeINCH() * PercentMax / 100;
            if (OverallWidth <= pSpace.Width)
            {
                possibleXDimension = XDimension;
                XDimension = oldXDimension;
                return possibleXDimension;
            }

            // main algorithm
            possibleXDimension = pSpace.Width / (stripesNum + getNominalLeftMargin() + getNominalRightMargin());

            // get corresponding percent of nominal X dimension
            float Percent = possibleXDimension / getNominalSizeINCH() * 100;
            // Index of the largest magnification step not above the estimate. Example: 135.6
            // percent with PercentMin 0 and chunk 1 gives step 135.
            int i = (int)Math.Floor((Percent - PercentMin) / PercentChunk);

            float currentpercent = 0;
            possibleXDimension = 0;

            // The loop ends when the step index makes the percent fall below PercentMin, in which
            // case possibleXDimension is 0.
            while (PercentMin <= (currentpercent = PercentMin + (i * PercentChunk)))
            {
                possibleXDimension = (currentpercent / 100 * getNominalSizeINCH());
                XDimension = possibleXDimension;
                // CheckXDimension fails once the stepped value drops below PercentMin or is above
                // PercentMax; that ends the search with 0.
                if (CheckXDimension(possibleXDimension))
                {
                    if (OverallWidth <= pSpace.Width)
                    {
                        XDimension = oldXDimension;
                        return possibleXDimension;
                    }
                    else
                    {
                        i = i - 1;
                        possibleXDimension = 0;
                    }
                }
                else
                {
                    XDimension = oldXDimension;
                    return 0;
                }
            }
            XDimension = oldXDimension;
            return possibleXDimension;
        }


        // end variables

        /// <summary>
        /// Using points as the unit of measure here. Caller must transform values betwen pixels (for control paint)
        /// and points before or after invoking this method
        /// </summary>
        /// <param name="pBarcodeSpace">The area where the barcode will fit. All indents are calculated relatively
        /// to the width and height passed in, x and y coordinate are zeroed and do not affect final rendering position
        /// Therefore there is no knowledge where barcode graphic is actually rendered</param>
        /// <param name="pG">The grpahic to use for rendering (preview, printing)</param>
        /// <param name="pDestination">Used for debugging purposes, to set breakpoints to inspect visually within the program the operation of drawing</param>
        /// <param name="pUgaoRotacije">Barcode rotary angle</param>
        public void DrawBars_Original(RectangleF pBarcodeSpace, Graphics pG, string pDestination, Color pForegroundColor, Color pBackgroundColor, float pUgaoRotacije)
        {
            Matrix originalMatrix = pG.Transform;

            string labelString = DefaultData;

            int[] lineWidths = getStripes();
            Color color = default(Color);
            if (getStartWith() == 0)
            {
                color = pForegroundColor;
            }
            else
            {
                color = pBackgroundColor;
            }



            if (pUgaoRotacije != 0)
            {
                // Rotation is about the center of the space so the barcode stays within its area;
                // the original transform is restored at the end.
                Matrix mtx = pG.Transform.Clone();
                PointF stp = pBarcodeSpace.Location;
                PointF rotationPoint = new PointF(stp.X + pBarcodeSpace.Size.Width / 2, pBarcodeSpace.Location.Y + pBarcodeSpace.Size.Height / 2);

                mtx.RotateAt(pUgaoRotacije, rotationPoint);
                pG.Transform = mtx;

            }

            {
                PointF stp2 = pBarcodeSpace.Location;
                Rectangle originalBarcodeSpace = new Rectangle(new Point((int)stp2.X, (int)pBarcodeSpace.Location.Y), pBarcodeSpace.Size.ToSize());

                using (Pen p = new Pen(Brushes.Red, 0))
                {
                    pG.DrawRectangle(p, pBarcodeSpace.Location.X, pBarcodeSpace.Location.Y, pBarcodeSpace.Size.Width, pBarcodeSpace.Size.Height);
                }
                // ---- This is the barcode label space area, area where the barcode will printed    



                int uvlaka_po_sirini = 0;

                int uvlaka_po_visini = 0;
                int topIndent = 0;
                int rightMargin = 0;
                double visina_po_crtici = 90.0;
                double line_width = getStripesNum();



                // The space is converted to inches for the fitting search; a result of 0 leaves
                // XDimension unchanged.
                float currentXDimension = FindBestFitXDimension(new SizeF(pBarcodeSpace.Size.Width / 100, pBarcodeSpace.Size.Height / 100));
                if (currentXDimension != 0)
                {
                    XDimension = currentXDimension;
                }

                double drawingAreaWidth = pBarcodeSpace.Width;
                double singleLineWidth = (visina_po_crtici * drawingAreaWidth) / (100 * line_width); // racuna koliko treba biti sirina 1 crtice
                double one_point_line_width = 100.0 / pG.DpiX;
                double roundVal = singleLineWidth / one_point_line_width;
                roundVal = Math.Floor(roundVal);
                singleLineWidth = roundVal * one_point_line_width;
                singleLineWidth = getNominalSizeINCH() * 100;
                // Only this last assignment is used; module width is XDimension, fitted when a
                // step fits, in hundredths of an inch.
                singleLineWidth = XDimension * 100;
                // new stuff for best fit



                // drawing values from this point

                // X coordinate
                float currentX = -1;
                // Y coordinate
                float currentY = -1;

                // barcode alignment: left, centered or right
                int alignment = 2;



                currentY = pBarcodeSpace.Y + topIndent;
                switch (alignment)
                {
                    case 1:
                        currentX = pBarcodeSpace.X + uvlaka_po_sirini;
                        break;
                    case 2:
                        currentX = pBarcodeSpace.X + uvlaka_po_sirini + ((pBarcodeSpace.Width - uvlaka_po_sirini - rightMargin - (LeftQuietZone + Width + RightQuietZone) * 100) / 2);
                        currentX = pBarcodeSpace.X + uvlaka_po_sirini + ((pBarcodeSpace.Width - uvlaka_po_sirini - rightMargin - (OverallWidth) * 100) / 2);
                        break;
                    case 3:
                        currentX = pBarcodeSpace.X + pBarcodeSpace.Width - rightMargin - (OverallWidth) * 100;
                        break;
                }

                RectangleF barcodeArea = new RectangleF(currentX, currentY, (LeftQuietZone + Width + RightQuietZone) * 100, pBarcodeSpace.Height - topIndent - uvlaka_po_visini);
                // End Best fit calculations

                // ----------- PROVJERA STANE LI BARKOD
                float l_barkod_prostor;
                float total_barcode_width = getStripesNum() * Convert.ToSingle(singleLineWidth);
                l_barkod_prostor = -1.0F;
                l_barkod_prostor = pBarcodeSpace.Width - uvlaka_po_sirini - rightMargin;
                if (total_barcode_width > l_barkod_prostor)
                {
                    log.Error("Error: insufficent space to draw barcode: " + getBarcodeName() + "; data >" + getBarCodeString() + "<");
                }
                // ---------------------

                // --- draw font

                Brush foregroundBrush = new SolidBrush(pForegroundColor);
                Brush backgroundBrush = new SolidBrush(pBackgroundColor);



                Brush current = color == pForegroundColor ? foregroundBrush : backgroundBrush;
                // whole barcode area with added quiet zone
                // when printing quiet zones are ignored both on left and right side
                pG.FillRectangle(backgroundBrush, pBarcodeSpace.X, pBarcodeSpace.Y, pBarcodeSpace.Width, pBarcodeSpace.Height);

                // do the left and right quiet zone befor barcode has drawn
                // thus prepared the surface for normal printing
                // left quiet zone
                // top y-coordinate is same as barcode.
                float fillWidth;
                float barcode_height;
                fillWidth = LeftQuietZone * 100;
                barcode_height = pBarcodeSpace.Height - topIndent - uvlaka_po_visini;

                // draw left margin (barcode scanner quiet zone) only when printing 
                // when paiting the whole sticker this sticker sticker section border is entirely colored
                // using background color
                if (pDestination == "Panel")
                {
                    pG.FillRectangle(pDestination == "Panel" ? Brushes.Yellow : backgroundBrush, currentX, currentY, fillWidth, barcode_height);
                }

                currentX += fillWidth;

                // draw the barcode


                float labelHeight = 0;
                for (int stripeIndex = 0; stripeIndex < lineWidths.Length; stripeIndex++)
                {
                    currentY = pBarcodeSpace.Y + topIndent;

                    labelHeight = ShowLabel ? Font.GetHeight() : 0;

                    fillWidth = Convert.ToSingle(lineWidths[stripeIndex] * singleLineWidth);
                    barcode_height = pBarcodeSpace.Height - topIndent - uvlaka_po_visini;

                    if (!(isAddOn()) || stripeIndex < addOnStartIndex)
                    {
                        barcode_height -= labelHeight;

                        if (ShowLabelAbove)
                        {
                            currentY += labelHeight; // adjust starting y-coordinate
                            barcode_height -= labelHeight; // and the height of the barcode accordingly
                        }
                    }
                    else if (isAddOn() && stripeIndex >= addOnStartIndex)
                    {
                        currentY += 2 * labelHeight;
                        barcode_height -= 2 * labelHeight;
                    }

                    // guard bars can be jutted below the 85% of height of the barcode
                    // this is done by all barcodes that have the 'Format: Guard Bars' string in
                    // their barcode spec.
                    if (HasGuardBars && IsGuardBar(stripeIndex))
                    {
                        float jut = GuardBarJut * 100;
                        barcode_height += jut;
                    }
                    if (current == foregroundBrush)
                    {
                        pG.FillRectangle(current, currentX, currentY, fillWidth, barcode_height);
                    }
                    currentX += Convert.ToSingle(lineWidths[stripeIndex] * singleLineWidth);

                    // Toggles the colour for the next stripe so bars and spaces alternate.
                    color = color == pBackgroundColor ? pForegroundColor : pBackgroundColor;
                    current = color == pForegroundColor ? foregroundBrush : backgroundBrush;
                }
                currentY = pBarcodeSpace.Y + topIndent;

                // nula nam je 0 u gornjem lijevom cosku
                fillWidth = RightQuietZone * 100;
                barcode_height = pBarcodeSpace.Height - topIndent - uvlaka_po_visini;
                if (pDestination == "Panel")
                {
                    pG.FillRectangle(pDestination == "Panel" ? Brushes.Yellow : backgroundBrush, currentX, currentY, fillWidth, barcode_height);
                }
                foregroundBrush.Dispose();
                backgroundBrush.Dispose();
                currentX += fillWidth;

                // outline of the barcode area, drawn on the panel only
                if (pDestination == "Panel")
                {
                    using (Pen p = new Pen(Brushes.Red, 0))
                    {
                        pG.DrawRectangle(p, barcodeArea.X, barcodeArea.Y, barcodeArea.Width, barcodeArea.Height);
                    }
                }


                if (isAddOn())
                {
                    drawBarCodeAddOn(pG, Rectangle.Truncate(barcodeArea), Rectangle.Truncate(pBarcodeSpace), singleLineWidth, uvlaka_po_sirini, topIndent);
                }

                bool drawText = true;
                {
                    if (drawText)
                    {
                        drawBarCodeText(pG, Rectangle.Truncate(barcodeArea), Rectangle.Truncate(pBarcodeSpace), singleLineWidth, uvlaka_po_sirini, topIndent, pForegroundColor);
                    }
                    if (ShowLabelAbove)
                    {
                        drawBarCodeTextAbove(pG, Rectangle.Truncate(barcodeArea), Rectangle.Truncate(pBarcodeSpace), singleLineWidth, uvlaka_po_sirini, topIndent, pForegroundColor);
                    }
                    // Restores the transform saved at the start so rotation does not leak to later
                    // drawing.
                    pG.Transform = originalMatrix;
                }
            }
        }


        /// <summary>
        /// For those barcodes where there is a possibility of add-on, and add-on occurrence in in the 
        /// barcode string, this method is invoked. It draws the add-on barcode part.
        /// Should be overwritten in all barcode types where 'Format: Barcode + Add-On' is present
        /// </summary>
        /// <param name="g2d">Graphics for printer or 'paint' mode</param>
        /// <param name="barcodeArea">Area assigned to draw barcode + ADD-ON stripes</param>
        /// <param name="stickerSectionPhysicalDimension">Dimension of the current sticker section</param>
        /// <param name="pSingleLineWidth">A width of a thin line (a bar width of stripe) in points</param>
        /// <param name="leftIndent">The left indentation of the sticker section (in points)</param>
        /// <param name="topIndent">The top indentation of the sticker section (in points)</param>
        /// <param name="pAddOnBarcodeString">The add-on part of the barcode (2- or 5 digit number and a space between the barcode and the add-on)</param>
        public virtual void drawBarCodeTextAddOn(Graphics g2d, Rectangle barcodeArea, Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth, int leftIndent, int topIndent, Color pTextColor, string pAddOnBarcodeString)
        {


            // The first 60 stripes are taken as the main symbol and the rest as the add-on; the
            // add-on text is centered over the stripes after index 59.
            IEnumerable<int> tempQuery = stripes.Where((n, index) => index <= 59);
            int sum = tempQuery.Sum();

            SizeF stringsize = g2d.MeasureString(pAddOnBarcodeString, Font);

            float xCoord = barcodeArea.X + (LeftQuietZone * 100);
            xCoord = xCoord + XDimension * sum * 100;
            tempQuery = stripes.Where((n, index) => index > 59);
            sum = tempQuery.Sum();
            xCoord = xCoord + ((XDimension * sum * 100) - stringsize.Width) / 2;



            // Placed one line below the top, inside the two label heights that add-on stripes
            // leave free above them.
            float yCoord = barcodeArea.Y + topIndent + Font.GetHeight();
            using (Brush drawBrush = new SolidBrush(pTextColor))
            {
                g2d.DrawString(pAddOnBarcodeString, Font, drawBrush, new PointF(xCoord, yCoord));
            }
        }


        // --- Inline stuff moved here
        public float DefaultWidth
        {
            get
            {
                string defaultBarString = DefaultData;
                BarCode defaultBarCode = BarCodeFactory.CreateDefaultBarCode(this.GetType(), true);

                return defaultBarCode.OverallWidth;
            }

        }

        public float DefaultHeight
        {
            get
            {
                return 1;
            }


        }

        public static void CreateImage(float pWidth, float pHeight, string pFilename)
        {
            int imgWidth = (int)pWidth;
            int imgHeight = (int)pHeight;
            System.Drawing.Image tempPicMap = new Bitmap(imgWidth, imgHeight);
            using (Graphics g = Graphics.FromImage(tempPicMap))
            {
                {
                    float widthRatio = -1;
                    float heightRatio = -1;

                    float zoom = 100;

                    // GDI+ defaults to pixel units, so scaling by Dpi/100 makes one unit one
                    // hundredth of an inch on the image.
                    widthRatio = g.DpiX / 100;
                    heightRatio = g.DpiY / 100;


                    zoom = 100;

                    widthRatio = widthRatio * (zoom / 100);
                    heightRatio = heightRatio * (zoom / 100);

                    using (Matrix myMatrix = new Matrix())
                    {
                        myMatrix.Scale(widthRatio, heightRatio);

                        g.Transform = myMatrix;
                    }
                }


                BarCode currentPrintBarCode = BarCodeFactory.CreateDefaultBarCode(ObteDex.Enums.BarcodeStyle.ISBN10_ADD_ON_5, true);
                currentPrintBarCode.setBarCodeString("978018496245252999");
                RectangleF radAreaRects = new RectangleF(0, 0, pWidth, pHeight);
                {
                    bool success = false;
                    {
                        string oTranslationCode;
                        List<string> oParamsList;
                        currentPrintBarCode.DrawBars(radAreaRects, g, "Panel", Color.Black, Color.Beige, 0, Position.CENTER, true, out success, out oTranslationCode, out oParamsList);
                    }
                }
            }

            using (tempPicMap)
            {
                tempPicMap.Save(pFilename);
            }
        }

        /// <summary>
        /// A conclusion - 'texts' and 'images' do not both have the 'RotationRightDegreesCW' attribute or even the
        /// BarVertical kind of attribute.
        /// 
        /// So, BarVertical = Rotation = 90 and vice versa. 
        /// </summary>
        /// <param name="pUgaoRotacije">Barcode rotary angle</param>
        public void DrawBars(RectangleF pBarcodeSpace, Graphics pG, string pDestination, Color pForegroundColor, Color pBackgroundColor, float pUgaoRotacije, Position pPosition, bool pAdjustBarcodeSize, out bool oSuccess, out string oTranslationCode, out List<string> oParamsList)
        {
            oSuccess = true;
            oTranslationCode = String.Empty;
            oParamsList = new List<string>();

            Matrix originalMatrix = pG.Transform;

            int[] lineWidths = getStripes();
            Color color = default(Color);
            if (getStartWith() == 0)
            {
                color = pForegroundColor;
            }
            else
            {
                color = pBackgroundColor;
            }



            if (pUgaoRotacije != 0)
            {
                Matrix mtx = pG.Transform.Clone();
                PointF stp = pBarcodeSpace.Location;
                PointF rotationPoint = new PointF(stp.X + pBarcodeSpace.Size.Width / 2, pBarcodeSpace.Location.Y + pBarcodeSpace.Size.Height / 2);

                mtx.RotateAt(pUgaoRotacije, rotationPoint);
                pG.Transform = mtx;

            }

            // Indents
            int topIndent = 0; // Logical element indent from the top parent element
            int leftIndent = 0; // Logical element indent from the left parent element
            int topMargin = 0; // distance from the top logical element reserved for barcode scanner white space
            int rightMargin = 0; // See 'topMargin'

            float currentXDimension = 0;
            if (pAdjustBarcodeSize)
            {
                // The space is passed in hundredths of an inch and divided by 100 because
                // FindBestFitXDimension compares against OverallWidth, which is in inches.
                currentXDimension = FindBestFitXDimension(new SizeF(pBarcodeSpace.Size.Width / 100, pBarcodeSpace.Size.Height / 100));
                // Zero means no magnification step between PercentMin and PercentMax fits, so
                // nothing is drawn and the caller gets error.1001 with name, data, width and
                // height as parameters.
                if (currentXDimension != 0)
                {
                    XDimension = currentXDimension;
                }
                else
                {
                    oSuccess = false;
                    oTranslationCode = "error.1001";
                    oParamsList.Add(getBarcodeName());
                    oParamsList.Add(getBarCodeString());
                    oParamsList.Add((pBarcodeSpace.Size.Width / 100).ToString());
                    oParamsList.Add((pBarcodeSpace.Size.Height / 100).ToString());
                    // Every early return restores the caller's transform, because a rotation may
                    // already have been applied to pG above.
                    pG.Transform = originalMatrix;
                    return;
                }
            }
            else
            {
                currentXDimension = XDimension;
            }

            // One module (the narrowest bar) in drawing units; a stripe of width n is drawn n
            // times this wide. Example: XDimension 0.013 inch gives 1.3 units, so a 3-module bar
            // is 3.9 units wide.
            double singleLineWidth = currentXDimension * 100;

            // new stuff for best fit

            // drawing values from this point

            // X coordinate, Y coordinate
            float currentX = -1;
            float currentY = -1;

            currentY = pBarcodeSpace.Y + topIndent;
            switch (pPosition)
            {
                case Position.LEFT:
                    currentX = pBarcodeSpace.X + leftIndent;
                    break;
                case Position.CENTER:
                    // Centers the whole symbol, quiet zones included, in the space; OverallWidth
                    // is in inches so it is scaled by 100 to match the hundredths-of-inch drawing
                    // units. The second assignment supersedes the first with the same value.
                    currentX = pBarcodeSpace.X + leftIndent + ((pBarcodeSpace.Width - leftIndent - rightMargin - (LeftQuietZone + Width + RightQuietZone) * 100) / 2);
                    currentX = pBarcodeSpace.X + leftIndent + ((pBarcodeSpace.Width - leftIndent - rightMargin - (OverallWidth) * 100) / 2);
                    break;
                case Position.RIGHT:
                    currentX = (float)(pBarcodeSpace.X + pBarcodeSpace.Width - rightMargin - ((OverallWidth) * 100));
                    break;
            }

            RectangleF barcodeArea = new RectangleF(currentX, currentY, (OverallWidth) * 100, pBarcodeSpace.Height - topIndent - topMargin);
            // End Best fit calculations

            // ----------- PROVJERA STANE LI BARKOD
            float placeAvailable;
            placeAvailable = -1.0F;
            placeAvailable = pBarcodeSpace.Width - leftIndent - rightMargin;
            // Reached also when size adjustment is off and the current XDimension is too wide for
            // the space; the barcode is then not drawn and error.1002 is reported.
            if (((OverallWidth) * 100) > placeAvailable)
            {
                oSuccess = false;
                oTranslationCode = "error.1002";
                oParamsList.Add(getBarcodeName());
                oParamsList.Add(getBarCodeString());
                oParamsList.Add((pBarcodeSpace.Size.Width / 100).ToString());
                oParamsList.Add((pBarcodeSpace.Size.Height / 100).ToString());
                pG.Transform = originalMatrix;
                return;
            }
            // ---------------------

            // --- draw font

            Brush foregroundBrush = new SolidBrush(pForegroundColor);
            Brush backgroundBrush = new SolidBrush(pBackgroundColor);



            Brush current = color == pForegroundColor ? foregroundBrush : backgroundBrush;
            // whole barcode area with added quiet zone
            // when printing quiet zones are ignored both on left and right side
            pG.FillRectangle(backgroundBrush, pBarcodeSpace.X, pBarcodeSpace.Y, pBarcodeSpace.Width, pBarcodeSpace.Height);

            // do the left and right quiet zone befor barcode has drawn
            // thus prepared the surface for normal printing
            // left quiet zone
            // top y-coordinate is same as barcode.
            float fillWidth;
            float barcode_height;

            // Scales the label font with magnification from the type's default size, not from the
            // current font size, so repeated draws do not compound. Example: default 11 at 150
            // percent gives 16.5.
            if (FontSizeProportional)
            {
                float fontSize = GetDefaultFontSize();
                fontSize = (float)Math.Round(fontSize * PercentMagnification / 100, 2);
                // Replaces this.Font on every draw, so a font set by the caller keeps its family
                // and style but loses its size when FontSizeProportional is true.
                this.Font = new Font(this.Font.FontFamily, fontSize, this.Font.Style);
            }


            fillWidth = LeftQuietZone * 100;
            barcode_height = pBarcodeSpace.Height - topIndent - topMargin;



            currentX += fillWidth;
            float labelHeight = 0;
            // draw the barcode
            for (int stripeIndex = 0; stripeIndex < lineWidths.Length; stripeIndex++)
            {
                currentY = pBarcodeSpace.Y + topIndent;

                labelHeight = Font.GetHeight();

                fillWidth = Convert.ToSingle(lineWidths[stripeIndex] * singleLineWidth);
                barcode_height = pBarcodeSpace.Height - topIndent - topMargin;

                // Main-symbol stripes leave room for the label below and, if shown, for the text
                // above; add-on stripes start two label heights lower and lose the same amount of
                // height, leaving space for the add-on digits above them.
                if (!(isAddOn()) || stripeIndex < addOnStartIndex)
                {
                    if (ShowLabel)
                    {
                        barcode_height -= labelHeight;
                    }

                    if (ShowLabelAbove)
                    {
                        currentY += labelHeight; // adjust starting y-coordinate
                        barcode_height -= labelHeight; // and the height of the barcode accordingly
                    }
                }
                else if (isAddOn() && stripeIndex >= addOnStartIndex)
                {
                    currentY += 2 * labelHeight;
                    barcode_height -= 2 * labelHeight;
                }

                // guard bars can be jutted below the 85% of height of the barcode
                // this is done by all barcodes that have the 'Format: Guard Bars' string in
                // their barcode spec.
                if (HasGuardBars && ShowLabel && IsGuardBar(stripeIndex))
                {
                    float jut = GuardBarJut * 100;
                    barcode_height += jut;
                }
                // Only foreground stripes are filled; background stripes are left as painted by
                // the initial fill.
                if (current == foregroundBrush)
                {
                    pG.FillRectangle(current, currentX, currentY, fillWidth, barcode_height);
                }
                currentX += Convert.ToSingle(lineWidths[stripeIndex] * singleLineWidth);

                // Stripes alternate colour; the first one's colour comes from getStartWith, 0
                // meaning the first stripe is a bar.
                color = color == pBackgroundColor ? pForegroundColor : pBackgroundColor;
                current = color == pForegroundColor ? foregroundBrush : backgroundBrush;
            }
            foregroundBrush.Dispose();
            backgroundBrush.Dispose();
            currentY = pBarcodeSpace.Y + topIndent;

            // nula nam je 0 u gornjem lijevom cosku
            fillWidth = RightQuietZone * 100;
            barcode_height = pBarcodeSpace.Height - topIndent - topMargin;

            currentX += fillWidth;


            if (ShowLabel)
            {
                drawBarCodeText(pG, Rectangle.Truncate(barcodeArea), Rectangle.Truncate(pBarcodeSpace), singleLineWidth, leftIndent, topIndent, pForegroundColor);

            }
            if (ShowLabelAbove)
            {
                drawBarCodeTextAbove(pG, Rectangle.Truncate(barcodeArea), Rectangle.Truncate(pBarcodeSpace), singleLineWidth, leftIndent, topIndent, pForegroundColor);
            }
            // Restores the transform so a rotation set here does not carry over to later drawing
            // on the same Graphics.
            pG.Transform = originalMatrix;
        }

        /// <summary>
        /// Draws barcode into a UserControl the user can see on the applications gui
        /// </summary>
        /// <param name="pUgaoRotacije">Barcode rotary angle</param>
        public void DrawBarsOnControl(Control pControl, RectangleF pPhysicalRectangle, float pUgaoRotacije)
        {

            float width;
            float height;
            float widthRatio = 0;
            float heightRatio = 0;


            // This is important. DisplayRectangle does not have the fixed size, fixed value. It changes on every zoom (resize) operation
            width = pControl.DisplayRectangle.Width;
            height = pControl.DisplayRectangle.Height;

            // Calculate coversion coefficients that point each pixel on the graphics passed to one point in barcode unit of measure
            widthRatio = width / pPhysicalRectangle.Width;
            heightRatio = pControl.DisplayRectangle.Height / pPhysicalRectangle.Height;

            // DrawBars works in hundredths of an inch, so the rectangle is multiplied by 100.
            RectangleF barcodeSpace = new RectangleF(pPhysicalRectangle.X * 100, pPhysicalRectangle.Y * 100, pPhysicalRectangle.Width * 100, pPhysicalRectangle.Height * 100);

            using (Graphics g2d = pControl.CreateGraphics())
            {
                float localWidthRatio = 0;
                float localHeightRatio = 0;

                localWidthRatio = widthRatio / g2d.DpiX;
                localHeightRatio = heightRatio / g2d.DpiY;

                float final_dpix = g2d.DpiX / 100;
                final_dpix = final_dpix * localWidthRatio;


                float final_dpiy = g2d.DpiY / 100;
                final_dpiy = final_dpiy * localHeightRatio;

                using (Matrix myMatrix = new Matrix())
                {
                    myMatrix.Scale(final_dpix, final_dpiy);
                    g2d.Transform = myMatrix;
                }

                bool dummy;
                string unused1; // translation code
                List<string> unused2; // parameter list

                DrawBars(barcodeSpace, g2d, "Preview", Color.Black, Color.White, pUgaoRotacije, Position.CENTER, false, out dummy, out unused1, out unused2);
            }
        }


        public static void Init()
        {
            // In case you want to have more than one font for developers reasons
            // this way you can switch among any number of fonts.
            if (DefaultFontDictionary == null)
            {
                DefaultFontDictionary = new Dictionary<string, Font>();
                DefaultFontDictionary["default"] = new Font("Tahoma", 10, FontStyle.Regular);
                DefaultFontDictionary["EAN13"] = new Font("OCR A Extended", 10, FontStyle.Regular);
                DefaultFontDictionary["Bookland"] = new Font("OCR A Extended", 10, FontStyle.Regular);
                DefaultFontDictionary["BooklandAddOn2"] = new Font("OCR A Extended", 10, FontStyle.Regular);
                DefaultFontDictionary["BooklandAddOn5"] = new Font("OCR A Extended", 10, FontStyle.Regular);
                DefaultFontDictionary["EAN13AddOn2"] = new Font("OCR A Extended", 10, FontStyle.Regular);
                DefaultFontDictionary["EAN13AddOn5"] = new Font("OCR A Extended", 10, FontStyle.Regular);
                DefaultFontDictionary["EAN8"] = new Font("OCR A Extended", 10, FontStyle.Regular);
                DefaultFontDictionary["ISBN13"] = new Font("OCR A Extended", 10, FontStyle.Regular);
                DefaultFontDictionary["ISBN13AddOn2"] = new Font("OCR A Extended", 10, FontStyle.Regular);
                DefaultFontDictionary["UPCA"] = new Font("OCR A Extended", 10, FontStyle.Regular);
                DefaultFontDictionary["UPCAAddOn2"] = new Font("OCR A Extended", 10, FontStyle.Regular);
                DefaultFontDictionary["UPCAAddOn5"] = new Font("OCR A Extended", 10, FontStyle.Regular);
                DefaultFontDictionary["UPCE"] = new Font("OCR A Extended", 10, FontStyle.Regular);
            }
        }

        /// <summary>
        /// Placement and direction values for the barcode within the surface of the gui panel.
        /// </summary>
        public enum Position
        {
            ///<summary>
            ///Left
            ///</summary>
            LEFT = 1,

            ///<summary>
            ///Centered
            ///</summary>
            CENTER = 2,

            ///<summary>
            ///Right
            ///</summary>
            RIGHT = 3
        }

        /// <summary>
        /// Replaces gui 'text element' rotary so that rotation can be set within the
        /// barcode specification and not within the framework font rotation rules.
        /// </summary>
        /// <param name="pProxyBarcodeElement">A shadow representation of logical gui barcode element. Mimic each and every public properly: Height, Rotation etc</param>
        /// <param name="pMeasurementUnit">Measurement unit from gui measurement unit to translate it to the barcode inch measurement unit</param>
        /// <param name="g">The graphical tool used for barcode drawing. In case it is printer graphics it is used to pump drawing instructions
        /// into PrintDrawInstructions list. Else is is control graphics used to display barcode in the gui.</param>
        public static void DrawBarsOnControl(ControlProxyBarcode pProxyBarcodeElement, Enums.MeasurementUnit pMeasurementUnit, Graphics g)
        {

            // The method works in 'Inches' as measurement unit

            // ControlProxyBarcode class mimics all the Logical element behaviour while adding some
            // information needed to deal withg Barcode units of measure

            // The idea is to calculate everything in Inchs, but if the user wants, give him a millimetre option
            bool isInch = pMeasurementUnit == Enums.MeasurementUnit.Inch;

            // Millimetres are converted to inches by dividing by 25.4; the result is then
            // multiplied by 100 into the hundredths of an inch that DrawBars works in.
            float coef = isInch ? 1 : 1 / 25.4f;
            float pozx = 0;
            float pozy = 0;

            SizeF elementSize = pProxyBarcodeElement.ElementSize;

            // transform from millimetre to inch and multiply by 100
            float width = elementSize.Width * 100 * coef;
            float height = pProxyBarcodeElement.ElementSize.Height * 100 * coef;

            RectangleF physicalGuiRectangle = new RectangleF(pozx, pozy, width, height);

            // ****** Create physical rectangle in inches - gui
            // Create barcode proxy and dispatch properties to it instead of world_label

            Control panel = pProxyBarcodeElement.Kontrola;
            float panelWidth = panel.DisplayRectangle.Width;

            // Panel pixels per inch of the element; combined with Dpi it yields a scale from
            // hundredths of an inch to panel pixels.
            float widthRatio = panelWidth / (physicalGuiRectangle.Width / 100);
            float heightRatio = panel.DisplayRectangle.Height / (physicalGuiRectangle.Height / 100);

            float localWidthRatio = widthRatio / g.DpiX;
            float localHeightRatio = heightRatio / g.DpiY;

            float final_dpix = g.DpiX / 100;

            final_dpix = final_dpix * localWidthRatio;


            float final_dpiy = g.DpiY / 100;
            final_dpiy = final_dpiy * localHeightRatio;

            {
                using (Matrix myMatrix = new Matrix())
                {
                    myMatrix.Scale(final_dpix, final_dpiy);
                    g.Transform = myMatrix;
                }


                // ====================================================
                // Prepare barcode, unchanged
                // Actual barcode drawing done below. ^
                BarCode bc = BarCodeFactory.CreateDefaultBarCode(pProxyBarcodeElement.BarcodeSimbology, false);

                string bcText = pProxyBarcodeElement.Text;

                string columnName = pProxyBarcodeElement.DatabaseColumnName;
                // When a database column is bound, default data is shown in place of the element
                // text.
                if (columnName != null && columnName.Length > 0)
                {
                    // Use the default data as there is no data to draw. When the user will select
                    // the column the barcode will be redrawn and this default data will be replaced
                    bcText = bc.DefaultData;
                }
                bc.setBarCodeString(bcText);
                bc.FontSizeProportional = pProxyBarcodeElement.FontSizeProportional;
                bc.Font = pProxyBarcodeElement.CurrentFont;



                // Transparency in percent becomes an alpha from 0 to 255. Example: 25 percent
                // gives 191.
                int currentInvertedAlpha = (int)Math.Round((100 - pProxyBarcodeElement.BackgroundTransparency) / 100 * 255);
                Color bckgrndColor = Color.FromArgb(currentInvertedAlpha, pProxyBarcodeElement.BackColor);

                // When drawing it is important that:
                // 1. to use RectangleF for area metaphore rather than Rectangle. Rectangle can not represent precisely positions of zero width or height areas
                // 2. Te size of the area aligns to the size of the Control in which we are drawing. In this case it is panel
                if (pProxyBarcodeElement.Rotation == 90 || pProxyBarcodeElement.Rotation == 270)
                {
                    // Realign vertical RectangleF area (either logical element or drawing space) so that a rectangle that is bound to a
                    // logical element is matched in x and y values and width and height values. Within this area barcode is drawn then rotated

                    // (x,y) position of the rectangle is away from the center by the half of the 'height' on x and half of the 'width' on y. After rotation the roles are switched.
                    // Therefore - half the deference of the width and height is lined up (added to 'x' and subtracted from 'y') and barcode is now aligned to the original rectangle points
                    // Then width and height are swapped so in the next call barcode is drawn within the intended area, vertically and rotary changed.
                    // Therefore the area which is mapped to the barcode drawing tool (RectangleF) is not aligned to the size of the Panel into which we are drawing
                    float diff = 0.5f * (width - height);
                    PointF fixedLocation = new PointF(pozx + diff, pozy - diff);
                    pozx = fixedLocation.X;
                    pozy = fixedLocation.Y;

                    // this is required! if RectangleF is ment to be used along with Graphics
                    float temp = width;
                    width = height;
                    height = temp;
                }
                // Create 2 different sets of variables: logical and visual (or physical). Logical element should be hidden from
                // the barcode. Barcode must get the RectangleF that is mapped to the visual control, else the numerics are out of 
                // sync

                physicalGuiRectangle = new RectangleF(pozx, pozy, width, height);

                bool success = false;
                string oTranslationCode = null;
                List<string> oParamsList = null;
                bc.DrawBars(physicalGuiRectangle, g, "PrintPreview", pProxyBarcodeElement.ForegroundColor, bckgrndColor, pProxyBarcodeElement.Rotation, Position.CENTER, pProxyBarcodeElement.AdjustBarcodeSize, out success, out oTranslationCode, out oParamsList);
                // A failed draw is shown as a translated error message on the control and logged
                // as a warning.
                if (!success)
                {
                    String message = LanguageTranslator.Instance.Translate(oTranslationCode, oParamsList.ToArray<string>());
                    BarcodePrintPreviewDialog.DrawErrorOnControl(g, pProxyBarcodeElement, "PrintPreview", message);
                    log.Warn(message);
                }
            }
        }
    }
}
