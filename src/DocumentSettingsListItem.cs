/*
 * Holds one entry of a document-settings list, either as a bare display entry from the
 * four-argument constructor or as a full page or label layout parsed from nineteen strings. The
 * string constructor converts each field with Convert and Enum.Parse, so malformed numeric text or
 * an unknown type name throws during construction instead of giving a default. After construction
 * every value is a plain settable property with no range or consistency checks.
 */
using System;

using ObteDex.Printing;

namespace ObteDex
{
    public class DocumentSettingsListItem
    {
        /// <summary>
        /// The second constructor parses these names from text without regard to case, so
        /// "standard_page" becomes STANDARD_PAGE, but the source text must otherwise match the
        /// spelling here exactly.
        /// </summary>
        public enum ItemType { PREDIFINED_STANDARD, STANDARD_PAGE, DESCRIPTIVE_LABEL, NON_STANDARD_PAGE, PAGE_SETTING };

        #region Constructors

        /// <summary>
        /// Only Name, Index and Selectable are set, so Id, Type and all layout values keep their
        /// defaults: 0, the first enum member PREDIFINED_STANDARD, 0.0, false and null.
        /// </summary>
        public DocumentSettingsListItem(string pName, bool pStandard, string pIndex, bool pSelectable)
        {
            Name = pName;
            Index = pIndex;
            Selectable = pSelectable;
        }
        public DocumentSettingsListItem(string pId, string pName, string pType, string pIndex, string pSelectable, string pMeasurementUnit, string pPageWidth,
                                        string pPageHeight, string pTopMargin, string pBottomMargin, string pLeftMargin, string pRightMargin, string pLabelWidth,
                                        string pLabelHeight, string pLabelRows, string pLabelColumns, string pLocalized, string pLocalizedText, string pAppendNameWithDimension)
        {
            // Non-numeric text such as "abc" throws FormatException here, before any later field
            // is read.
            Id = Convert.ToInt32(pId);
            Name = pName;
            // The last argument, true, makes matching ignore case; a name absent from ItemType
            // throws ArgumentException.
            Type = (ItemType)Enum.Parse(typeof(ItemType), pType, true);
            Index = pIndex;
            // Only "true" in any letter case gives true; "1", "yes" or "True " with a trailing
            // space all give false.
            Selectable = (pSelectable.ToLower() == "true") ? true : false;
            // Unit code 1 means Inch. Every other number, not only 2, falls back to Milimeter.
            MeasurementUnit = (Convert.ToInt32(pMeasurementUnit) == 1) ? Enums.MeasurementUnit.Inch : Enums.MeasurementUnit.Milimeter;
            PageWidth = Convert.ToDouble(pPageWidth);
            PageHeight = Convert.ToDouble(pPageHeight);
            TopMargin = Convert.ToDouble(pTopMargin);
            BottomMargin = Convert.ToDouble(pBottomMargin);
            LeftMargin = Convert.ToDouble(pLeftMargin);
            RightMargin = Convert.ToDouble(pRightMargin);
            LabelWidth = Convert.ToDouble(pLabelWidth);
            LabelHeight = Convert.ToDouble(pLabelHeight);
            // Rows and columns must be whole-number text; "2.0" throws FormatException.
            LabelRows = Convert.ToInt32(pLabelRows);
            LabelColumns = Convert.ToInt32(pLabelColumns);
            Localized = (pLocalized.ToLower() == "true") ? true : false;
            LocalizedText = pLocalizedText;
            // Follows the same rule as Selectable and Localized: only "true" in any case counts as
            // true.
            AppendNameWithDimension = (pAppendNameWithDimension.ToLower() == "true") ? true : false;
        }

        #endregion

        #region Properties
        public int Id { get; set; }
        public string Name { get; set; }
        public ItemType Type { get; set; }
        public string Index { get; set; }
        public bool Selectable { get; set; }
        public Enums.MeasurementUnit MeasurementUnit { get; set; }
        public double PageWidth { get; set; }
        public double PageHeight { get; set; }
        public double TopMargin { get; set; }
        public double BottomMargin { get; set; }
        public double LeftMargin { get; set; }
        public double RightMargin { get; set; }
        public double LabelWidth { get; set; }
        public double LabelHeight { get; set; }
        public int LabelRows { get; set; }
        public int LabelColumns { get; set; }
        public bool Localized { get; set; }
        public string LocalizedText { get; set; }
        public bool AppendNameWithDimension { get; set; }
        #endregion
    }
}
