/*
 * Supplies the drop-down for data source column properties in the property grid. The list is built
 * on each request from the column names of the designer's current database link, read through the
 * static ForLabDesigner.frm. When the grid's selected object is a barcode or text proxy, the
 * entries in dynamicData follow the columns. The choices are a suggestion only, so other values
 * can be typed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ObteDex
{
    /// <summary>
    /// Knows how to convert a  stringarray into a string combo box and back.
    /// </summary>
    public class DatabaseColumnListConverter : StringConverter
    {
        /// <summary>
        /// These shared static entries are added after the real columns; with no database columns
        /// they are the whole list for barcode and text proxies.
        /// </summary>
        public static String[] dynamicData = new String[] { ">Number Sequence<", ">Current DateTime<", "" };


        // List
        private static TypeConverter.StandardValuesCollection columnList = new TypeConverter.StandardValuesCollection(dynamicData);

        /// <summary>
        /// Get the Value List
        /// </summary>
        public static TypeConverter.StandardValuesCollection ColumnList
        {
            get
            {
                return columnList;
            }
            set
            {
                columnList = value;
            }
        }


        /// <summary>
        /// Default Constructor
        /// </summary>
        public DatabaseColumnListConverter()
        {
            // Each new converter replaces the shared static list with one built from dynamicData,
            // discarding anything set through ColumnList.
            columnList = new TypeConverter.StandardValuesCollection(dynamicData);
        }

        /// <summary>
        /// Returning true tells the grid to show a drop-down of standard values.
        /// </summary>
        public override Boolean GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returning false lets the user type a value that is not in the list.
        /// </summary>
        public override Boolean GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            String[] output = null;
            if (
                ForLabDesigner.frm.LabelDesignerArea != null 
                && ForLabDesigner.frm.LabelDesignerArea.labDes != null            
                && ForLabDesigner.frm.LabelDesignerArea.labDes.databaseLink != null
                && ForLabDesigner.frm.LabelDesignerArea.labDes.databaseLink.DatabaseColumns.Count > 0
                )
            {
                 // The array is sized for the columns plus the dynamic entries. The dynamic
                 // entries are copied only for barcode and text proxies; for any other selected
                 // object the unused tail is cut off below.
                 output = new String[ForLabDesigner.frm.LabelDesignerArea.labDes.databaseLink.DatabaseColumns.Count + dynamicData.Length];
                // Worked case: three columns with a barcode proxy selected give six entries, the
                // columns first and then the three dynamic entries; with another object selected,
                // counter stops at three and the array is cut to three.
                int counter = 0;
                foreach (String s in ForLabDesigner.frm.LabelDesignerArea.labDes.databaseLink.DatabaseColumns)
                {
                    output[counter] = s;
                    counter++;
                }

                if (ForLabDesigner.frm.propertyGrid.SelectedObject is ControlProxyBarcode
                    || ForLabDesigner.frm.propertyGrid.SelectedObject is ControlProxyText)
                {
                    foreach (String s in dynamicData)
                    {
                        output[counter] = s;
                        counter++;
                    }
                }
                Array.Resize(ref output, counter);
            }
            else
            {
                if (ForLabDesigner.frm.propertyGrid.SelectedObject is ControlProxyBarcode
                    || ForLabDesigner.frm.propertyGrid.SelectedObject is ControlProxyText)
                {
                    return new TypeConverter.StandardValuesCollection(dynamicData);
                }
                  
                // With no columns and no barcode or text proxy selected, the collection is built
                // from null, so the drop-down offers nothing.
                return  new TypeConverter.StandardValuesCollection(null);
            }
            return new TypeConverter.StandardValuesCollection(output);

        }

    }
}
