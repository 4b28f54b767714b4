/*
 * Holds the program's named option sets as enumerations nested inside one class that has only an
 * empty constructor: where work happens, which data source and database object is chosen, what
 * kind of label element it is, and the barcode, shape, alignment, rotation, orientation and unit
 * choices for an element.
 */
namespace ObteDex
{
    public class Enums
    {
        public Enums()
        {
        }

        public enum WorkingArea
        {
            FromDesigner,
            Previewer,
        }

        /// <summary>
        /// NoDatabaseSelected is value 0, so a field of this type that was never assigned reads as
        /// no database selected.
        /// </summary>
        public enum SelectedDatabaseType
        {
            NoDatabaseSelected,
            Excel,
            Access,
            ODBCDSN,
            ManualyEnteredString,
        }

        public enum SelectedDatabaseObjectType
        {
            NoObjectSelected,
            Table,
            View,
            Function,
        }

        public enum LabelElement
        {
            Text,
            Barcode,
            Image,
            GeometryShape
        }

        public enum Orientation
        {
            Portrait,
            Landscape,
        }

        /// <summary>
        /// Values are explicit and jump from 5 to 8, so casting 6 or 7 to this type gives a value
        /// that has no member name.
        /// </summary>
        public enum BarcodeStyle
        {
            CODE39 = 1,
            CODE93 = 2,
            CODABAR = 3,
            INTERLEAVED_2_OF_5 = 4,
            CODE128 = 5,
            EAN13 = 8,
            EAN13_ADD_ON_2 = 9,
            EAN13_ADD_ON_5= 10,
            EAN8 = 11,
            ISBN10 = 12,
            ISBN10_ADD_ON_2 = 13,
            ISBN10_ADD_ON_5 = 14,
            ISBN13 = 15,
            ISBN13_ADD_ON_2 = 16,
            ISBN13_ADD_ON_5 = 17,
            UPCA = 18,
            UPCA_ADD_ON_2 = 19,
            UPCA_ADD_ON_5 = 20,
            UPCE = 21,
        }
     
        public enum GeometryShape
        {
            GeometryShapeRectangle,
            GeometryShapeRoundRectangle,
            GeometryShapeArc,
            GeometryShapeLine,
            GeometryShapeEllipse,
            GeometryShapePie,
            GeometryShapeTriangle,
            GeometryShapeHeagon,
            GeometryShapeStar
        }

        public enum GeometryShapeDirection
        {
            Up,
            Right,
            Down,
            Left
        }

        public enum TextHorizontalAlignment
        {
            Left,
            Center,
            Right
        }

        public enum TextVerticalAlignment
        {
            Top,
            Center,
            Bottom
        }

        /// <summary>
        /// Values come from declaration order (0, 1, 2, 3), so inserting a member changes the
        /// number of every member after it.
        /// </summary>
        public enum ElementRotation
        {
            NoRotaion,
            Rotation_90,
            Rotation_180,
            Rotation_360,
        }

        /// <summary>
        /// Milimeter is 0, so it is the default value of this type.
        /// </summary>
        public enum MeasurementUnit
        {
            Milimeter,
            Inch,
        }
      
    }
}
