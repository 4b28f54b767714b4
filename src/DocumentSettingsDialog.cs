/*
 * Lets the user choose page and label-sheet dimensions from entries read out of PagesList.dat or
 * by typing values, and previews the resulting label grid. The first list shows standards and
 * pages. Choosing one fills the second list from mPagesMap, and choosing there builds a
 * DocumentSettings into mTempDocSettings and writes it into the fields. A committed field edit
 * runs ProcessTextChanged, which may move both list selections, recomputes the dependent label
 * size, and then either accepts the result or restores the previous values. Filling controls
 * raises their own change events, so mStopTextChangedEvent and mDontPopulateControls are set
 * around every programmatic update. The caller sets SelectedDocumentSettings before showing the
 * form and reads the edited copy back from it after OK.
 */
#region
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using System.Linq;

using ObteDex.Utility;
using log4net;
#endregion
namespace ObteDex
{
	public class DocumentSettingsDialog :Form
	{
		/// <summary>
		/// Decimal places to which computed label widths and heights are rounded with Math.Round;
		/// 47.123456 becomes 47.1235.
		/// </summary>
		private const int DECIMALE_ZAOKRUZENJE_LABEL=4;
		/// <summary>
		/// Id that CheckAndChangeSelectedItem selects in standardsOrPagesListBox after any edit on
		/// a PREDIFINED_STANDARD entry, or after a page width or height edit on a STANDARD_PAGE
		/// entry.
		/// </summary>
		private const int ID_CUSTOM_LIST1 = 98;
		/// <summary>
		/// Id that CheckAndChangeSelectedItem selects in predefinedPagesListBox by default, after
		/// an edit on a PREDIFINED_STANDARD entry or on any label size or grid field.
		/// </summary>
		private const int ID_CUSTOM_LIST2 = 999;
		/// <summary>
		/// Id selected in predefinedPagesListBox when a first-list entry of any type other than
		/// PREDIFINED_STANDARD is chosen; that type selects the first row instead.
		/// </summary>
		private const int DEFAULT_ID_STANDARD_PAGE = 334;
		/// <summary>
		/// Largest share of the preview host's width or height the page panel may take; with a 400
		/// px wide host the page is at most 300 px wide.
		/// </summary>
		private const double MAX_WIDTH_OR_HEIGHT_SHARE = 0.75;
		/// <summary>
		/// Smallest gap between labels, in hundredths of an inch, that MainDrawing keeps; a smaller
		/// gap is drawn as zero, so neighbouring labels touch.
		/// </summary>
		private const double MIN_GAP = 10;

		private static readonly ILog log = LogManager.GetLogger("DocumentSettingsDialog");
		/// <summary>
		/// Maps a first-list entry's Index to the PAGE_SETTING entries shown in the second list
		/// when that entry is chosen; built on load, then emptied and set to null by Clean.
		/// </summary>
		private IDictionary<string,List<DocumentSettingsListItem>> mPagesMap;
		/// <summary>
		/// Last index accepted in standardsOrPagesListBox, restored when a selection is rejected;
		/// -1 means nothing has been accepted yet, so a rejected first click clears the selection.
		/// </summary>
		private int mLastSelectedIndexStandardsOrPages = -1;
		/// <summary>
		/// Set to false just before the selection handler resets the index itself, so the event
		/// raised by that reset is swallowed once and the flag goes back to true.
		/// </summary>
		private bool mSuccessfulSelection = true;
		/// <summary>
		/// While true, ProcessTextChanged and the unit and orientation handlers ignore their
		/// events, so writing values into the controls neither recomputes nor toggles the settings.
		/// </summary>
		private bool mStopTextChangedEvent;
		/// <summary>
		/// While true, a selection in predefinedPagesListBox does not overwrite the fields, and a
		/// selection in the first list does not switch the measurement unit.
		/// </summary>
		private bool mDontPopulateControls;
		private bool mToValidateField;
		
		
		/// <summary>
		/// Working settings drawn in the preview and toggled by the unit and orientation controls;
		/// replaced on each second-list selection or accepted edit and handed out on OK.
		/// </summary>
		private DocumentSettings mTempDocSettings { get; set; }
		/// <summary>
		/// Set by the caller before the dialog loads to preselect entries and fill the fields, and
		/// replaced by the working copy on OK; Cancel leaves it as given.
		/// </summary>
		public DocumentSettings SelectedDocumentSettings { get; set; }
		private AppSettings mAppSettings;

		/// <summary>
		/// Identifies which input the user changed; GetFieldEnum produces these values, and
		/// RecalculateDocumentSettings and CheckAndChangeSelectedItem branch on them.
		/// </summary>
		public enum Fields
		{
			PageWidth = 0,
			PageHeight = 1,
			TopMargin = 2,
			BottomMargin = 3,
			LeftMargin = 4,
			RightMargin = 5,
			LabelWidth = 6,
			LabelHeight = 7,
			LabelRows = 8,
			LabelColumns = 9,
			Prazno = 10
		}

		/// <summary>
		/// Only stores the settings and builds the controls; the lists are filled in the Load
		/// handler, after the number culture has been adjusted.
		/// </summary>
		public DocumentSettingsDialog(AppSettings pAppSettings)
		{
			mAppSettings = pAppSettings;

			InitializeComponent();
		}

		/// <summary>
		/// Fills standardsOrPagesListBox and mPagesMap from PagesList.dat and switches both lists
		/// to owner drawing, so ListBoxesDrawItem paints every row. The orientation combo is filled
		/// only while it is empty. Its order, Portrait at index 0 and Landscape at 1, is what
		/// PopulateControls and CreateDocumentSettingsFromControls rely on when mapping to and from
		/// SelectedIndex.
		/// </summary>
		private void MyInitializeComponent()
		{
			IDictionary<string, string> standardsLookUpTable = CommonUtility.LoadFileToDictionary("PagesList.dat", "=", true, true, "#"); 

			DisplayItem[] standardListItems = GetStandardsOrPagesListItems(standardsLookUpTable, out mPagesMap);

			if (standardsOrPagesListBox.Items!=null && standardsOrPagesListBox.Items.Count>0)
			{
				standardsOrPagesListBox.Items.Clear();
			}
			standardsOrPagesListBox.Items.AddRange(standardListItems);
			standardsOrPagesListBox.DrawMode = DrawMode.OwnerDrawFixed;
			predefinedPagesListBox.DrawMode = DrawMode.OwnerDrawFixed;

			if ((paperOrientationComboBox.Items==null) || (paperOrientationComboBox.Items.Count==0))
			{
				paperOrientationComboBox.Items.Add(new DisplayItem(LanguageUtility.GetResourceMessageValue(this, "standardsListBox.label.023"), Enums.Orientation.Portrait));
				paperOrientationComboBox.Items.Add(new DisplayItem(LanguageUtility.GetResourceMessageValue(this, "standardsListBox.label.024"), Enums.Orientation.Landscape));
				paperOrientationComboBox.SelectedIndex = 0;	
			}
		}

		/// <summary>
		/// Accepts a first-list selection only if it is a selectable entry, then refills
		/// predefinedPagesListBox from mPagesMap and picks a default row there, which runs
		/// predefinedPagesListBox_SelectedIndexChanged.
		/// </summary>
		void pageSizesListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			
			// This is the second call, raised by the reset below: swallow it and re-arm the flag.
			if (!mSuccessfulSelection)
			{
				mSuccessfulSelection = true;
				return;
			}

			// A lost selection is undone in the same way as a non-selectable one.
			if (standardsOrPagesListBox.SelectedItem==null)
			{
				mSuccessfulSelection = false;
				standardsOrPagesListBox.SelectedIndex = mLastSelectedIndexStandardsOrPages;
				return;
			}

			DocumentSettingsListItem ch = (DocumentSettingsListItem)((DisplayItem)standardsOrPagesListBox.SelectedItem).Value;
			// Example: after index 3 was accepted, a click on a non-selectable row at 5 sets the
			// index back to 3, and the event raised by that reset returns at the first check.
			if (!ch.Selectable)
			{
				mSuccessfulSelection = false;
				standardsOrPagesListBox.SelectedIndex = mLastSelectedIndexStandardsOrPages;
				return;
			}

			// Only accepted indices are stored, so a later rejection always returns to a
			// selectable row.
			mLastSelectedIndexStandardsOrPages = standardsOrPagesListBox.SelectedIndex;

			log.Debug("Izabrali smo mapu >"+ ch.Index+"<");
			
			try
			{
				// A missing key throws before the second list is cleared, so after the caught
				// KeyNotFoundException that list keeps its old rows.
				List<DocumentSettingsListItem> foundList = mPagesMap[ch.Index];
				DisplayItem[] pageItems = foundList.Select(p=> new DisplayItem(p.Name, p)).ToArray();
				predefinedPagesListBox.Items.Clear();
				predefinedPagesListBox.Items.AddRange(pageItems);

				DisplayItem selItem = (DisplayItem)standardsOrPagesListBox.SelectedItem;
				DocumentSettingsListItem.ItemType generalType =
					selItem.GetResult<DocumentSettingsListItem, DocumentSettingsListItem.ItemType>(p=>p.Type);

				// After Clear the index is -1, so setting it here always raises the second list's
				// handler, which fills the fields unless mDontPopulateControls is set.
				if (generalType==DocumentSettingsListItem.ItemType.PREDIFINED_STANDARD)
				{
					predefinedPagesListBox.SelectedIndex = 0;
				}
				else
				{
					// If no new row carries DEFAULT_ID_STANDARD_PAGE, the call logs the failure
					// and the second list stays without a selection.
					FindAndSelectListBoxItem(predefinedPagesListBox, DEFAULT_ID_STANDARD_PAGE);
				}

				bool preferredMeasurementUnitIsMM = mAppSettings.DefaultMeasurementUnit== Enums.MeasurementUnit.Milimeter;
				// Only a user's choice in the list switches to the preferred unit; a selection the
				// dialog makes itself (mDontPopulateControls set) keeps the unit of its settings.
				// Changing the radio button raises its CheckedChanged handler. That handler
				// converts mTempDocSettings to the other unit unless mStopTextChangedEvent is set.
				if (!mDontPopulateControls && ((!mmMeasurementUnitRadioButton.Checked && preferredMeasurementUnitIsMM) || (mmMeasurementUnitRadioButton.Checked &&  !preferredMeasurementUnitIsMM)))
				{
					mmMeasurementUnitRadioButton.Checked = preferredMeasurementUnitIsMM;
				}
			}
			catch(KeyNotFoundException)
			{
				// Only logged: the first-list selection stays accepted even though the second list
				// was not refreshed.
				log.Warn("Key nije nadjen za vrijednost >"+ch.Index+"<");
			}

		}

		private void Protrci(IDictionary<string, string> pageSizes)
		{
			foreach (KeyValuePair<string, string> entry in pageSizes)
			{
				log.Debug(entry.Key+" ### "+entry.Value);
			}
		}

			
		/// <summary>
		/// Creates a list of items to be displayed in the listboxes with page (and standard) sizes. 
		/// </summary>
		public DisplayItem[] GetStandardsOrPagesListItems(IDictionary<string, string>  pDictionary, out IDictionary<string,List<DocumentSettingsListItem>>  oPagesMap)
		{
			// Each group of keys that shares one suffix becomes a DocumentSettingsListItem.
			// PAGE_SETTING entries go into oPagesMap under their Index, in the dictionary's
			// enumeration order; entries of every other type become rows of the returned array for
			// the first list.
			List<DisplayItem> retVal = new List<DisplayItem>();

			oPagesMap = new Dictionary<string,List<DocumentSettingsListItem>>();

			// The id key both marks the start of an entry and, with the suffix added, is read back
			// as that entry's Id.
			const string k_pageSettingIdKeyName = "pageSetting.01.Id";
			const string k_PageSettingsDictionaryId = "pageSetting.01.Id";
			const string k_PageNameConstant = "pageSetting.02.Name";
			const string k_PageTypeConstant = "pageSetting.03.Type";
			const string k_PageIndexConstant = "pageSetting.04.Index";
			const string k_PageSelectableConstant = "pageSetting.05.Selectable";
			const string k_PageMeasurementUnitConstant = "pageSetting.06.MeasurmentUnit";
			const string k_PageWidthConstant = "pageSetting.07.PageWidth";
			const string k_PageHeightConstant = "pageSetting.08.PageHeight";
			const string k_PageTopMarginConstant = "pageSetting.09.TopMargin";
			const string k_PageBottomMarginConstant = "pageSetting.10.BottomMargin";
			const string k_PageLeftMarginConstant = "pageSetting.11.LeftMargin";
			const string k_PageRightMarginConstant = "pageSetting.12.RightMargin";
			const string k_PageLabelWidthConstant = "pageSetting.13.LabelWidth";
			const string k_PageLabelHeightConstant = "pageSetting.14.LabelHeight";
			const string k_PageLabelRowsConstant = "pageSetting.15.LabelRows";
			const string k_PageLabelColumnsConstant = "pageSetting.16.LabelColumns";
			const string k_PageLocalized= "pageSetting.17.Localized";
			const string k_PageLocalizedText = "pageSetting.18.LocalizedText";
			const string k_PageAppendName = "pageSetting.19.AppendNameWithDimension";

			DocumentSettingsListItem listItem = null;
			
			foreach (KeyValuePair<string, string> entry in pDictionary)
			{
				// The loop stops, rather than skips, at the first key that does not contain the id
				// key name, so the id keys must come first in the dictionary's enumeration order.
				int idKeyIndex = entry.Key.IndexOf(k_pageSettingIdKeyName);
				if (idKeyIndex==-1)
				{
					break;
				}

				// The suffix is whatever follows the id key name and one separator character,
				// prefixed with a dot. Example: pageSetting.01.Id.7 gives .7, and the name is then
				// read from pageSetting.02.Name.7.
				string sufiks = entry.Key.Substring(k_pageSettingIdKeyName.Length+1); // kriminalno, da zelim zadnja dva broja iz prvog kljuca
				sufiks = "."+sufiks;
				// All nineteen keys must exist for the suffix; a missing one makes the IDictionary
				// indexer throw KeyNotFoundException out of this method.
				listItem = new DocumentSettingsListItem(pDictionary[k_PageSettingsDictionaryId+sufiks],
				                                 pDictionary[k_PageNameConstant+sufiks], 
				                                 pDictionary[k_PageTypeConstant+sufiks],
				                                 pDictionary[k_PageIndexConstant+sufiks], 
				                                 pDictionary[k_PageSelectableConstant+sufiks], 
				                                 pDictionary[k_PageMeasurementUnitConstant+sufiks],
				                                 pDictionary[k_PageWidthConstant+sufiks], 
				                                 pDictionary[k_PageHeightConstant+sufiks], 
				                                 pDictionary[k_PageTopMarginConstant+sufiks], 
				                                 pDictionary[k_PageBottomMarginConstant+sufiks], 
				                                 pDictionary[k_PageLeftMarginConstant+sufiks],  
				                                 pDictionary[k_PageRightMarginConstant+sufiks], 
				                                 pDictionary[k_PageLabelWidthConstant+sufiks], 
				                                 pDictionary[k_PageLabelHeightConstant+sufiks], 
				                                 pDictionary[k_PageLabelRowsConstant+sufiks], 
				                                 pDictionary[k_PageLabelColumnsConstant+sufiks], 
				                                 pDictionary[k_PageLocalized+sufiks],
				                                 pDictionary[k_PageLocalizedText+sufiks],
				                                 pDictionary[k_PageAppendName+sufiks]
				                                 );
				if (listItem.Type != DocumentSettingsListItem.ItemType.PAGE_SETTING)
				{
					if (listItem.Localized)
					{
						// The translation replaces the name from the file only when it is at least
						// two characters long; a null or shorter result keeps the original.
						string name = LanguageTranslator.Instance.Translate(listItem.LocalizedText);
	log.Fatal("name = >"+name);
						if (name!=null && name.Length>1)
						{
							listItem.Name = name;
						}
					}

					// Example: name A4 with width 210, height 297 and unit Milimeter is shown as
					// "A4 (210 × 297) mm"; any other unit is labelled inch.
					if (listItem.AppendNameWithDimension)
					{
						listItem.Name = listItem.Name+" ("+(listItem.PageWidth)+" × "+(listItem.PageHeight)+")"+" "+(listItem.MeasurementUnit==Enums.MeasurementUnit.Milimeter ?"mm" : "inch");
					}

					retVal.Add(new DisplayItem(listItem.Name, listItem));
				}
				else if (listItem.Type == DocumentSettingsListItem.ItemType.PAGE_SETTING)
				{
					List<DocumentSettingsListItem> foundList;

					// The first PAGE_SETTING with a given Index creates its list; later ones are
					// appended to it.
					try
					{
						foundList = oPagesMap[listItem.Index];
					}
					catch(KeyNotFoundException)
					{
						foundList = new List<DocumentSettingsListItem>();
						log.Debug("Novi element mape >" +listItem.Index+"<");
						oPagesMap[listItem.Index] = foundList;
					}

					// Same translation rule as for first-list rows, but no dimensions are added to
					// second-list names.
					if (listItem.Localized)
					{
						string name = LanguageTranslator.Instance.Translate(listItem.LocalizedText);
						if (name!=null && name.Length>1)
						{
							listItem.Name = name;
						}
					}
					foundList.Add(listItem);
				}
			}
			return retVal.ToArray();
		}


		/// <summary>
		/// Owner-draw painter shared by both lists: DESCRIPTIVE_LABEL rows use a bold copy of the
		/// list font, all others the plain list font, in black over the standard background.
		/// </summary>
		private void ListBoxesDrawItem(Object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			ListBox lb = (ListBox) sender;
			
			e.DrawBackground();
			// An empty list still raises DrawItem with index -1; only the background is painted
			// then.
			if (e.Index < 0)
			{
				return;
			}
			DocumentSettingsListItem dsli = (DocumentSettingsListItem)((DisplayItem)lb.Items[e.Index]).Value;

			if (dsli.Type == DocumentSettingsListItem.ItemType.DESCRIPTIVE_LABEL)
			{
				using (Font myFont = new Font(lb.Font, FontStyle.Bold))
				{
                    e.Graphics.DrawString(lb.Items[e.Index].ToString(), myFont, System.Drawing.Brushes.Black, e.Bounds);

				}
			}
			else
			{
				e.Graphics.DrawString(lb.Items[e.Index].ToString(), lb.Font, System.Drawing.Brushes.Black, e.Bounds);
			}
			e.DrawFocusRectangle();
		}

		private void standardsOrPagesListBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			ListBoxesDrawItem( sender,  e);
	
		}
	

		/// <summary>
		/// Writes every field of the settings into the controls, lengths with at most four decimals
		/// in the current culture: 42.5 shows as 42.5 and 12.345678 as 12.3457. The NumericUpDowns,
		/// radio buttons and orientation combo raise change events when written, so callers set
		/// mStopTextChangedEvent first. A row or column count below the NumericUpDown minimum of 1
		/// makes the Value setter throw.
		/// </summary>
		private void PopulateControls(DocumentSettings pDocumentSettings, bool pFindItemInLists)
		{
			// Both radio buttons are set, the inch one first and the mm one last, so the group
			// ends on the unit of the settings.
			inMeasurementUnitRadioButton.Checked = pDocumentSettings.MeasurementUnit == Enums.MeasurementUnit.Inch;

			string decimalFormatSpecification = "{0:0.####}";
			pageWidthTextBox.Text = string.Format(decimalFormatSpecification, pDocumentSettings.PageWidth);
			pageHeightTextBox.Text = string.Format(decimalFormatSpecification,pDocumentSettings.PageHeight);
			topMarginTextBox.Text = string.Format(decimalFormatSpecification,pDocumentSettings.TopMargin);
			bottomMarginTextBox.Text = string.Format(decimalFormatSpecification,pDocumentSettings.BottomMargin);
			leftMarginTextBox.Text = string.Format(decimalFormatSpecification,pDocumentSettings.LeftMargin);
			rightMarginTextBox.Text = string.Format(decimalFormatSpecification,pDocumentSettings.RightMargin);
			labelWidthTextBox.Text = string.Format(decimalFormatSpecification,pDocumentSettings.LabelWidth);
			labelHeightTextBox.Text = string.Format(decimalFormatSpecification,pDocumentSettings.LabelHeight);
			labelRowsUpDown.Value = pDocumentSettings.LabelRows;
			labelColumnsUpDown.Value = pDocumentSettings.LabelColumns;
			paperOrientationComboBox.SelectedIndex = pDocumentSettings.Orientation == Enums.Orientation.Portrait ? 0 : 1;
			mmMeasurementUnitRadioButton.Checked = pDocumentSettings.MeasurementUnit == Enums.MeasurementUnit.Milimeter;

			// Selecting in the first list refills the second list through its handler, so the
			// second id is searched only after the first was found; if the first is not found, the
			// second list is left alone.
			if (pFindItemInLists)
			{
                bool foundIt = FindAndSelectListBoxItem(standardsOrPagesListBox, pDocumentSettings.IdList1);
				if (foundIt)
				{
					foundIt = FindAndSelectListBoxItem(predefinedPagesListBox, pDocumentSettings.IdList2);	
				}

			}

		}


		/// <summary>
		/// Locates and selects the item in selected list.
		/// Algorithm: 1) First check the selected item - if it meets the criteria, done;
		///            2) Otherwise seek through all list items
		/// </summary>
		public bool FindAndSelectListBoxItem(ListBox pListBox , int pIdLookingFor)
		{
            // Returns true once the row with the id is selected. Setting SelectedItem raises the
            // list's SelectedIndexChanged, while a match that is already selected returns without
            // raising it. When no row matches, First throws InvalidOperationException, which is
            // caught and logged; false is returned and the selection is left unchanged.
            bool retVal = false;
            if (pListBox == null)
            {
                return retVal;
            }

			try
			{
				// A row whose value is not a DocumentSettingsListItem makes the cast throw; that
				// also ends in the catch with a false result.
				DisplayItem di = (DisplayItem)pListBox.SelectedItem;
				if (di!=null)
				{
					int id = ((DocumentSettingsListItem)di.Value).Id;
					if (id == pIdLookingFor)
					{
						retVal = true;
						return retVal;
					}
				}

				IEnumerable<DisplayItem> allItems = pListBox.Items.OfType<DisplayItem>();
				pListBox.SelectedItem = allItems.First(displayItem => ((DocumentSettingsListItem) displayItem.Value).Id == pIdLookingFor); 
				retVal = true;

			}
			catch(Exception ex)
			{
			    log.Error("Nije uspjelo pronalazenje itema id: "+pIdLookingFor + " u listi: " + pListBox);
				log.Error("Greska: "+ex);
			}
			return retVal;
		}

		

		public void Test()
		{
			DocumentSettings ds = new DocumentSettings(3, 141, Enums.MeasurementUnit.Milimeter, 210, 297, 11, 12, 13, 14,42.5, 55.4, 5, 4, Enums.Orientation.Portrait);
			PopulateControls(ds, true);
		}

		private void predefinedPagesListBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			ListBoxesDrawItem(sender, e);
		}

		/// <summary>
		/// Builds new working settings from the two selected rows, writes them into the fields and
		/// redraws the preview.
		/// </summary>
		private void predefinedPagesListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Set while the dialog moves selections itself, so loaded or typed values are not
			// replaced by list values.
			if (mDontPopulateControls)
			{
				return;
			}

			// Keeps the control writes below from re-entering ProcessTextChanged or toggling the
			// unit and orientation.
			mStopTextChangedEvent = true;
			DisplayItem selItemGeneral= (DisplayItem)standardsOrPagesListBox.SelectedItem;
			DocumentSettingsListItem selItemGeneralValue= (DocumentSettingsListItem)selItemGeneral.Value;
			
			int generalId = selItemGeneral.GetResult<DocumentSettingsListItem, int>(p=>p.Id);

			
			DisplayItem selItemSpecific= (DisplayItem)((ListBox)sender).SelectedItem;
			DocumentSettingsListItem selItemSpecificValue= (DocumentSettingsListItem)selItemSpecific.Value;

            int id1 = -1;
            int id2 = -1;
            Enums.MeasurementUnit measurementUnit=Enums.MeasurementUnit.Inch;
            double pageWidth = -1;
            double pageHeight=-1;
            double topMargin=-1;
            double bottomMargin=-1;
            double leftMargin=-1;
            double rightMargin=-1;
            double labelWidth=-1;
            double labelHeight = -1;
            int rows=-1;
            int columns=-1; 
            Enums.Orientation orientation= Enums.Orientation.Portrait; 

            // For these types the unit, page size and margins come from the first-list row and
            // only the grid from the second; the label size is the printable area divided evenly.
            // Example: 210 × 297 mm with side margins 10, top and bottom 15, 4 columns and 10 rows
            // gives (210-10-10)/4 = 47.5 by (297-15-15)/10 = 26.7.
            if (selItemGeneralValue.Type == DocumentSettingsListItem.ItemType.STANDARD_PAGE || selItemGeneralValue.Type == DocumentSettingsListItem.ItemType.NON_STANDARD_PAGE)
            {
                id1 = selItemGeneralValue.Id;
                id2 = selItemSpecificValue.Id;
                measurementUnit = selItemGeneralValue.MeasurementUnit;
                pageWidth = selItemGeneralValue.PageWidth;
                pageHeight = selItemGeneralValue.PageHeight;
                topMargin = selItemGeneralValue.TopMargin;
                bottomMargin = selItemGeneralValue.BottomMargin;
                leftMargin = selItemGeneralValue.LeftMargin;
                rightMargin = selItemGeneralValue.RightMargin;
                
                labelWidth = (selItemGeneralValue.PageWidth - selItemGeneralValue.LeftMargin - selItemGeneralValue.RightMargin) / selItemSpecificValue.LabelColumns;
                labelWidth = Math.Round(labelWidth, DECIMALE_ZAOKRUZENJE_LABEL);
                labelHeight = (selItemGeneralValue.PageHeight - selItemGeneralValue.TopMargin - selItemGeneralValue.BottomMargin) / selItemSpecificValue.LabelRows;
                labelHeight = Math.Round(labelHeight, DECIMALE_ZAOKRUZENJE_LABEL);
                rows = selItemSpecificValue.LabelRows;
                columns = selItemSpecificValue.LabelColumns;
                orientation = Enums.Orientation.Portrait;
            }
            else 
            {
                // Any other first-list type, PREDIFINED_STANDARD included, takes every value from
                // the second-list row, label size included.
                id1 = selItemGeneralValue.Id;
                id2 = selItemSpecificValue.Id;

                measurementUnit = selItemSpecificValue.MeasurementUnit;
                pageWidth = selItemSpecificValue.PageWidth;
                pageHeight = selItemSpecificValue.PageHeight;
                topMargin = selItemSpecificValue.TopMargin;
                bottomMargin = selItemSpecificValue.BottomMargin;
                leftMargin = selItemSpecificValue.LeftMargin;
                rightMargin = selItemSpecificValue.RightMargin;
                labelWidth = selItemSpecificValue.LabelWidth;
                labelHeight = selItemSpecificValue.LabelHeight;
                rows = selItemSpecificValue.LabelRows;
                columns = selItemSpecificValue.LabelColumns;
                orientation = Enums.Orientation.Portrait;
            }


			// Orientation is Portrait in both branches, so each list selection resets it.
			DocumentSettings ds = new DocumentSettings(id1, id2, measurementUnit, pageWidth, pageHeight, topMargin, bottomMargin, leftMargin, rightMargin, labelWidth, labelHeight, rows, columns, orientation);
			PopulateControls(ds, false);
			mTempDocSettings = ds;

			mStopTextChangedEvent = false;
			panelPreviewHost.Refresh();
			panelPreviewPage.Refresh();
		}


		/// <summary>
		/// Updates the label size in pDocumentSettings after one field changed and reports whether
		/// the result is acceptable. Page, margin and grid edits recompute the dependent label
		/// size, while a typed label size is only checked against the printable area. A false
		/// result makes ProcessTextChanged restore the previous values.
		/// </summary>
		private bool RecalculateDocumentSettings(DocumentSettings pDocumentSettings, Fields pWhoHasChanged)
		{
			bool retVal = false;
			double pageWidth = pDocumentSettings.PageWidth;
			double pageHeight = pDocumentSettings.PageHeight;
			double topMargin = pDocumentSettings.TopMargin;
			double bottomMargin = pDocumentSettings.BottomMargin;
			double leftMargin = pDocumentSettings.LeftMargin;
			double rightMargin = pDocumentSettings.RightMargin;
			double labelWidth = pDocumentSettings.LabelWidth;
			double labelHeight = pDocumentSettings.LabelHeight;
			int rows = pDocumentSettings.LabelRows;
			int columns = pDocumentSettings.LabelColumns;


			// sirina etikete je promijenjena
			if (pWhoHasChanged==Fields.PageWidth || pWhoHasChanged==Fields.LeftMargin
				|| pWhoHasChanged==Fields.RightMargin || pWhoHasChanged==Fields.LabelColumns)
			{
				// Example: width 210, margins 10 and 10 and 4 columns give 47.5. Margins that
				// reach or pass the page width give zero or less, which is not stored, and the
				// edit is refused. Columns come from a NumericUpDown whose minimum is 1, so the
				// divisor is never zero.
				labelWidth = (pageWidth - leftMargin - rightMargin) / columns;
				labelWidth =  Math.Round(labelWidth, DECIMALE_ZAOKRUZENJE_LABEL);
				if (labelWidth>0)
				{
					pDocumentSettings.LabelWidth = labelWidth;
					retVal = true;	
				}
			}
			if (pWhoHasChanged==Fields.LabelWidth)
			{
				// provjeriti da li je stvarno sirnije od moguceg
				if ((pageWidth-leftMargin-rightMargin) >= (columns*labelWidth))
				{
					retVal = true; // korisnik je upisao manji broj od mogud
				}
			}


			if (pWhoHasChanged==Fields.PageHeight || pWhoHasChanged==Fields.TopMargin
				|| pWhoHasChanged==Fields.BottomMargin || pWhoHasChanged==Fields.LabelRows)
			{
				// Same rule as for width, using rows and the top and bottom margins.
				labelHeight = (pageHeight - topMargin - bottomMargin) / rows;
				labelHeight =  Math.Round(labelHeight, DECIMALE_ZAOKRUZENJE_LABEL);

				if (labelHeight>0)
				{
					pDocumentSettings.LabelHeight = labelHeight;
					retVal = true;
				}
			}
			if (pWhoHasChanged==Fields.LabelHeight)
			{ 
				if ((pageHeight-topMargin-bottomMargin) >= (rows*labelHeight))
				{
					retVal = true; // korisnik je upisao manji broj od mogud
				}
			}
		
			return retVal;
		}

		private DocumentSettings CreateDocumentSettingsFromControls()
		{
			DisplayItem selItemGeneral= (DisplayItem)standardsOrPagesListBox.SelectedItem;
			DisplayItem selItemSpecific= (DisplayItem)predefinedPagesListBox.SelectedItem;
            if (selItemGeneral == null || selItemSpecific == null)
            {
                return null;
            }
			DocumentSettingsListItem selItemGeneralValue= (DocumentSettingsListItem)selItemGeneral.Value;
			int generalId = selItemGeneral.GetResult<DocumentSettingsListItem, int>(p=>p.Id);

			DocumentSettingsListItem selItemSpecificValue= (DocumentSettingsListItem)selItemSpecific.Value;


			return new DocumentSettings(selItemGeneralValue.Id,
			                                       selItemSpecificValue.Id,
			                                       mmMeasurementUnitRadioButton.Checked ? Enums.MeasurementUnit.Milimeter : Enums.MeasurementUnit.Inch,
			                                       Convert.ToDouble(pageWidthTextBox.Text),
			                                       Convert.ToDouble(pageHeightTextBox.Text),
			                                       Convert.ToDouble(topMarginTextBox.Text),
			                                       Convert.ToDouble(bottomMarginTextBox.Text),
			                                       Convert.ToDouble(leftMarginTextBox.Text),
			                                       Convert.ToDouble(rightMarginTextBox.Text),
			                                       Convert.ToDouble(labelWidthTextBox.Text),
			                                       Convert.ToDouble(labelHeightTextBox.Text),
			                                       Convert.ToInt32(labelRowsUpDown.Value),
			                                       Convert.ToInt32(labelColumnsUpDown.Value),
			                                       paperOrientationComboBox.SelectedIndex == 0 ? Enums.Orientation.Portrait : Enums.Orientation.Landscape 
			                                       );
		}

		private void ProcessTextChanged(object sender, EventArgs e)
		{

			// Set while the dialog writes the controls itself; without it, filling the
			// NumericUpDowns would recurse into this method.
			if (mStopTextChangedEvent)
			{
				return;
			}

			Fields whoHasChanged = GetFieldEnum((Control)sender);
			// The settings are built once to leave early when either list has no selection.
			// They are built again after CheckAndChangeSelectedItem, because that call may move
			// the selections and so change IdList1 and IdList2. The field values are unaffected,
			// since mDontPopulateControls keeps the list handlers from rewriting them.
			DocumentSettings ds = CreateDocumentSettingsFromControls();
            if (ds == null)
            {
                return;
            }
			CheckAndChangeSelectedItem(whoHasChanged);
			ds = CreateDocumentSettingsFromControls();

			// On success the new settings become the working copy and are written back, so the
			// recomputed label size appears; on failure the fields are rewritten from the
			// unchanged working copy, which discards the edit.
			bool redoAllControls = RecalculateDocumentSettings(ds, whoHasChanged);

			if (redoAllControls)
			{
				mTempDocSettings = ds;
				mStopTextChangedEvent = true;
				PopulateControls(mTempDocSettings, false);
				mStopTextChangedEvent = false;
				panelPreviewHost.Refresh();
				panelPreviewPage.Refresh();
			}
			else
			{
				mStopTextChangedEvent = true;
				PopulateControls(mTempDocSettings, false);
				mStopTextChangedEvent = false;
			}
		}

		private void pageWidthTextBox_TextChanged(object sender, EventArgs e)
		{
		}
										
		/// <summary>
		/// Maps the sender by its Name property, so a renamed control needs a matching case here;
		/// an unknown name yields Prazno, which no recalculation branch handles.
		/// </summary>
		private Fields GetFieldEnum(Control pControl)
		{
			string name = pControl.Name;
			Fields field = Fields.Prazno;
			switch(name)
			{
				case "pageWidthTextBox": 
					field = Fields.PageWidth;
					break;
				case "pageHeightTextBox":
					field = Fields.PageHeight;
					break;
				case "topMarginTextBox":
					field = Fields.TopMargin;
					break;
				case "bottomMarginTextBox":
					field = Fields.BottomMargin;
					break;
				case "leftMarginTextBox":
					field = Fields.LeftMargin;
					break;
				case "rightMarginTextBox":
					field = Fields.RightMargin;
					break;
				case "labelWidthTextBox":
					field = Fields.LabelWidth;
					break;
				case "labelHeightTextBox":
					field = Fields.LabelHeight;
					break;
				case "labelRowsUpDown":
					field = Fields.LabelRows;
					break;
				case "labelColumnsUpDown":
					field = Fields.LabelColumns;
					break;
			}
			return field;
		}

		/// <summary>
		/// Chooses the rows to select after a user edit. A PREDIFINED_STANDARD entry switches to
		/// ID_CUSTOM_LIST1 and ID_CUSTOM_LIST2 on any field. On a STANDARD_PAGE entry, a page width
		/// or height edit selects ID_CUSTOM_LIST1 and then selects the previous second-list id
		/// again in the refilled list. Any label size or grid edit selects ID_CUSTOM_LIST2; margin
		/// edits on a STANDARD_PAGE move nothing.
		/// </summary>
		public void CheckAndChangeSelectedItem(Fields pWhichControl)
		{
			bool selectCustomGeneralItem = false;
			bool selectSpecificItem = false;

			int specificIdToSelect = ID_CUSTOM_LIST2;
			
			DisplayItem selItemGeneral= (DisplayItem)standardsOrPagesListBox.SelectedItem;
			DocumentSettingsListItem.ItemType generalType =
				selItemGeneral.GetResult<DocumentSettingsListItem, DocumentSettingsListItem.ItemType>(p=>p.Type);
			
			DisplayItem selItemSpecific= (DisplayItem)predefinedPagesListBox.SelectedItem;
			// Read before any selection moves, since selecting in the first list clears and
			// refills the second.
			int specificId =
				selItemSpecific.GetResult<DocumentSettingsListItem, int>(p=>p.Id);

			if (generalType==DocumentSettingsListItem.ItemType.PREDIFINED_STANDARD)
			{
				selectCustomGeneralItem = true;
				selectSpecificItem = true;
			}

			if (generalType==DocumentSettingsListItem.ItemType.STANDARD_PAGE)
			{
				if (pWhichControl==Fields.PageWidth || pWhichControl==Fields.PageHeight)
				{
					selectCustomGeneralItem = true;
					specificIdToSelect=specificId;
					selectSpecificItem = true;
				}
			}

			if (pWhichControl==Fields.LabelWidth || pWhichControl==Fields.LabelHeight || pWhichControl==Fields.LabelRows || pWhichControl==Fields.LabelColumns)
			{
				selectSpecificItem = true;
			}
				
			// Keeps both list handlers from rewriting the fields or the unit while selections
			// move, so the values being edited stay in the controls.
			mDontPopulateControls = true;
			if (selectCustomGeneralItem)
			{
				// First list before second: the first selection refills the second list, and only
				// after that can the second id be found in it.
				FindAndSelectListBoxItem(standardsOrPagesListBox, ID_CUSTOM_LIST1);
			}
			if (selectSpecificItem)
			{
				FindAndSelectListBoxItem(predefinedPagesListBox, specificIdToSelect);				
			}
			mDontPopulateControls = false;

		}

		private void pageHeightTextBox_TextChanged(object sender, EventArgs e)
		{
			ProcessTextChanged(sender, e);
		}

		private void leftMarginTextBox_TextChanged(object sender, EventArgs e)
		{
			ProcessTextChanged(sender, e);
		}

		private void labelWidthTextBox_TextChanged(object sender, EventArgs e)
		{
			ProcessTextChanged(sender, e);
		}

		private void topMarginTextBox_TextChanged(object sender, EventArgs e)
		{
			ProcessTextChanged(sender, e);
		}

		private void topMarginTextBox_TextChanged1(object sender, EventArgs e)
		{
			ProcessTextChanged(sender, e);
		}

		private void bottomMarginTextBox_TextChanged(object sender, EventArgs e)
		{
			ProcessTextChanged(sender, e);
		}

		private void labelHeightTextBox_TextChanged(object sender, EventArgs e)
		{
			ProcessTextChanged(sender, e);
		}

		private void labelRowsUpDown_ValueChanged(object sender, EventArgs e)
		{
			ProcessTextChanged(sender, e);
		}

		private void labelColumnsUpDown_ValueChanged(object sender, EventArgs e)
		{
			ProcessTextChanged(sender, e);
		}

		private void button1_Click(object sender, EventArgs e)
		{
			pageWidthTextBox.Text = "210";
		}

		private void rightMarginTextBox_TextChanged(object sender, EventArgs e)
		{
			ProcessTextChanged(sender, e);
		}

		/// <summary>
		/// Resizes and centres the page panel, draws the dimension arrows on the host, then draws
		/// the label grid on the page panel. All drawing goes through CreateGraphics and is not
		/// kept, so it is redone by the page panel's Paint handler.
		/// </summary>
		private void DrawPreviewPage(DocumentSettings pDocumentSettings)
		{
			double selectedPageSizeScalingFactor;
			// The factor returned is real page inches per on-screen inch, which MainDrawing needs
			// to map page units to pixels.
			SizeAndPositionPaper(pDocumentSettings, out selectedPageSizeScalingFactor);
			DrawPaperSizeArrows();
			using(Graphics g = panelPreviewPage.CreateGraphics())
			{
                using (var pen1 = new Pen(System.Drawing.Brushes.Black, 0.1f))
				{
					float dpix = g.DpiX;
					float dpiy = g.DpiY;
					MainDrawing(g, selectedPageSizeScalingFactor, pDocumentSettings);
				}
			}
		}

		/// <summary>
		/// Velicina i pozicija stranice u preview panelu se mijenja u ovisnosti o tome koliko je koja stranica velika
		/// </summary>
		private void SizeAndPositionPaper(DocumentSettings pDocumentSettings, out double oScalingFactor)
		{
			// Sizes the page at 75% of the host width, limits its height to 75% of the host height
			// while keeping the aspect ratio, and centres it. Example at 96 dpi, 400 × 300 host,
			// 210 × 297 mm: width 300 px gives factor 8.268/3.125 = 2.646 and a height of 424 px,
			// over 225, so the height becomes 225 px, the factor 11.693/2.344 = 4.989, the width
			// 159 px and the location (120, 37).
			Rectangle hostDim = panelPreviewHost.ClientRectangle;

			// paper width && height
			int paperWidth = (int)(hostDim.Width * MAX_WIDTH_OR_HEIGHT_SHARE);
			double pageWidthInches = pDocumentSettings.PageWidth / (pDocumentSettings.MeasurementUnit == Enums.MeasurementUnit.Milimeter ? 25.4 : 1);
			double pageHeightInches = pDocumentSettings.PageHeight / (pDocumentSettings.MeasurementUnit == Enums.MeasurementUnit.Milimeter ? 25.4 : 1);

			float xPix = -1;
			float yPix = -1;
			
			using (Graphics g = panelPreviewHost.CreateGraphics())
			{ 
				xPix = g.DpiX;
				yPix = g.DpiY;
			}

			double paperWidthInches = (double)paperWidth/xPix;
			double scalingFactor = pageWidthInches/paperWidthInches;
			double paperHeightInches = pageHeightInches/scalingFactor;
			int paperHeight = (int)(paperHeightInches*yPix); 
			
			// The factor is recomputed from the height only when the width-based height overflows.
			if (paperHeight > hostDim.Height*MAX_WIDTH_OR_HEIGHT_SHARE)
			{
				paperHeight = (int)(hostDim.Height*MAX_WIDTH_OR_HEIGHT_SHARE);
				paperHeightInches = (double)paperHeight/yPix;
				scalingFactor = pageHeightInches/paperHeightInches;
			}
			// Both sizes are recomputed from the final factor, so they share one scale.
			paperWidthInches = pageWidthInches/scalingFactor;
			paperHeightInches = pageHeightInches/scalingFactor;
			paperWidth = (int)(paperWidthInches*xPix);
			paperHeight = (int)(paperHeightInches*yPix);



			// paper location
			int locationX = (int)((hostDim.Width-paperWidth)/2d);
			int locationY = (int)((hostDim.Height-paperHeight)/2d);
			panelPreviewPage.Location = new Point(locationX,locationY);

			// paper size
			panelPreviewPage.Size = new Size(paperWidth,paperHeight);

			oScalingFactor = scalingFactor;
		}

		/// <summary>
		/// Draws one dashed gray rectangle per label onto pG. The transform makes one drawing unit
		/// one hundredth of a page inch, shrunk by pScalingFactor, so positions are page inches
		/// times 100.
		/// </summary>
		public void MainDrawing(Graphics pG, double pScalingFactor, DocumentSettings pDocumentSettings)
		{
			float pixelSizeX = -1;
			float pixelSizeY = -1;
			float scalePercent = -1;

			// Pixels per hundredth of an inch at full size, reduced by the scale. Example: 96 dpi
			// and factor 4.989 give 0.96 × 20.04% ≈ 0.192 px per unit.
			pixelSizeX = pG.DpiX/100;
			pixelSizeY = pG.DpiY/100;
			scalePercent = (float)((1/pScalingFactor)*100);
			pixelSizeX =	pixelSizeX *scalePercent/100;
			pixelSizeY =	pixelSizeY *scalePercent/100;
			

			using (Matrix matrix = new Matrix())
            using (Pen myPen = new Pen(System.Drawing.Brushes.Gray, 0))
			{
				myPen.DashStyle = DashStyle.Custom;
				myPen.DashPattern = new float[]{3/pixelSizeX, 3/pixelSizeX};
				myPen.DashCap = DashCap.Flat;
				
				// Hundredths of an inch per screen pixel at full size; each rectangle is inset by
				// two of these.
				double onePixel = 1d/pG.DpiX*100; // 1 pixel, nekompletna formula
				
				matrix.Scale(pixelSizeX, pixelSizeY); 
				pG.Transform = matrix;
				RectangleF r1 = new RectangleF(0,0,550, 850);
				double gapH = 0;
				// Space left after all labels, shared among the columns-1 gaps; a single column
				// has none. Example: width 210 mm, margins 10 and 10, 3 labels of 60 mm give
				// (190-180)/2 = 5 mm.
				if (pDocumentSettings.LabelColumns>1)
				{
					gapH = (pDocumentSettings.PageWidth - pDocumentSettings.LeftMargin - pDocumentSettings.RightMargin - (pDocumentSettings.LabelWidth*pDocumentSettings.LabelColumns))/(pDocumentSettings.LabelColumns-1);
				}
				
				double gapV = 0;
				if (pDocumentSettings.LabelRows>1)
				{
					gapV = (pDocumentSettings.PageHeight - pDocumentSettings.TopMargin - pDocumentSettings.BottomMargin - (pDocumentSettings.LabelHeight*pDocumentSettings.LabelRows))/(pDocumentSettings.LabelRows-1);
				}

				RectangleF r2 = RectangleF.Empty;
					
				// Equals 1/25.4, turning millimetres into inches; multiplying by 100 below gives
				// drawing units.
				double measurementFactor = pDocumentSettings.MeasurementUnit == Enums.MeasurementUnit.Milimeter? 0.03937007874015748 : 1; 
				
				double leftOffset = pDocumentSettings.LeftMargin*measurementFactor*100-2*onePixel;
				double labelWidth = pDocumentSettings.LabelWidth*measurementFactor*100-2*onePixel;
				double topOffset = pDocumentSettings.TopMargin*measurementFactor*100-2*onePixel;
				double labelHeight = pDocumentSettings.LabelHeight*measurementFactor*100-2*onePixel;
				
				gapH *= measurementFactor*100;
				gapV *= measurementFactor*100;


				// Example: the 5 mm gap above is about 19.7 units and is kept; 4 labels of 47 mm
				// leave 2/3 mm, about 2.6 units, which is drawn as 0.
				if (gapH<MIN_GAP)
				{
					gapH = 0;
				}
				if (gapV<MIN_GAP)
				{
					gapV = 0;
				}


				float locX = -1;
				float locY = -1;
				// Row i and column q sit at the margin offset plus whole steps of label size and
				// gap.
				for (int i=0; i<pDocumentSettings.LabelRows; i++)
				{
					for (int q=0; q<pDocumentSettings.LabelColumns; q++)
					{
						locX = (float)(leftOffset+q*(labelWidth+gapH));
						locY = (float)(topOffset+i*(labelHeight+gapV));  
						pG.DrawRectangle(myPen, locX, locY, (float)labelWidth, (float)labelHeight);
					}
				}
			}
			
		}

		private void panelPreviewPage_Paint(object sender, PaintEventArgs e)
		{
		}

		/// <summary>
		/// Paint handler of the page panel; nothing is drawn until a working copy exists.
		/// </summary>
		private void panelPreviewPage_Paint_1(object sender, PaintEventArgs e)
		{
			if (mTempDocSettings!=null)
			{
				DrawPreviewPage(mTempDocSettings);
			}
			
		}


		/// <summary>
		/// Raised when the mm button is checked or unchecked, so once per unit switch. It is
		/// ignored while controls are filled, which stops PopulateControls, which writes both
		/// buttons, from toggling the unit back.
		/// </summary>
		private void mmMeasurementUnitRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (mTempDocSettings!=null && !mStopTextChangedEvent)
			{
				mTempDocSettings.ToggleMeasurementUnit();
				mStopTextChangedEvent = true;
				PopulateControls(mTempDocSettings, false);
				mStopTextChangedEvent = false;
				// Refreshing the host also repaints the page panel inside it; the arrows are drawn
				// afterwards so that repaint does not erase them.
				panelPreviewHost.Refresh();
				DrawPaperSizeArrows();
			}
		}

		/// <summary>
		/// Flips the working copy's orientation on any index change; with two items, every change
		/// is a switch. The guard stops PopulateControls, which writes SelectedIndex, from flipping
		/// it again.
		/// </summary>
		private void paperOrientationComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (mTempDocSettings !=null && !mStopTextChangedEvent)
			{
				mTempDocSettings.ToggleOrientation();
				mStopTextChangedEvent = true;
				PopulateControls(mTempDocSettings, false);
				mStopTextChangedEvent = false;
				panelPreviewHost.Refresh();
				panelPreviewPage.Refresh();
			}
		}

		/// <summary>
		/// Draws blue double-headed arrows 10 px above and 10 px to the right of the page panel on
		/// the host, labelled with the working copy's width and height followed by " for inches or
		/// mm otherwise, so mTempDocSettings must be set. The right label goes through a
		/// translate-then-rotate-90° transform and is centred on the panel height using its
		/// unrotated width.
		/// </summary>
		private void DrawPaperSizeArrows()
		{
			int offsetH = 10;
			int offsetV = 10;
			Rectangle panelPreviewPageRectangle = this.panelPreviewPage.ClientRectangle;

			using (Graphics g = panelPreviewHost.CreateGraphics())
			{
                using (Pen p = new Pen(System.Drawing.Brushes.Blue, 1))
				{
					using (Font f1 = new Font("Arial", 8))
					{
						AdjustableArrowCap arrowCap =  new AdjustableArrowCap(6, 6, false);
						p.CustomStartCap = arrowCap;
						p.CustomEndCap = arrowCap;

						Point gore1 = new Point(panelPreviewPage.Location.X, panelPreviewPage.Location.Y-offsetV);
						Point gore2 = new Point(panelPreviewPage.Location.X+panelPreviewPageRectangle.Width, panelPreviewPage.Location.Y-offsetV);
						g.DrawLine(p, gore1, gore2);
						Point desno1 = new Point(panelPreviewPage.Location.X+panelPreviewPageRectangle.Width+offsetH, panelPreviewPage.Location.Y);
						Point desno2 = new Point(panelPreviewPage.Location.X+panelPreviewPageRectangle.Width+offsetH, panelPreviewPage.Location.Y+panelPreviewPageRectangle.Height);
						g.DrawLine(p, desno1, desno2);
						string velicinaGore = mTempDocSettings.PageWidth+(mTempDocSettings.MeasurementUnit==Enums.MeasurementUnit.Inch?"\"":"mm");
						System.Drawing.SizeF textSize = g.MeasureString(velicinaGore, f1);
						PointF prikazGore = new PointF(panelPreviewPage.Location.X+(panelPreviewPageRectangle.Width-textSize.Width)/2f, panelPreviewPage.Location.Y-offsetV-f1.GetHeight());
						g.DrawString(velicinaGore, f1, System.Drawing.Brushes.Blue, prikazGore);
						string velicinaDesno = mTempDocSettings.PageHeight+(mTempDocSettings.MeasurementUnit==Enums.MeasurementUnit.Inch?"\"":"mm");
						textSize = g.MeasureString(velicinaDesno, f1);
						PointF prikazDesno = new PointF(panelPreviewPage.Location.X+panelPreviewPage.Width+offsetH+0.8f*textSize.Height, panelPreviewPage.Location.Y+(panelPreviewPageRectangle.Height-textSize.Width)/2);
						Matrix matrix = new Matrix();
						matrix.Translate(prikazDesno.X, prikazDesno.Y);
						matrix.Rotate(90);
						g.Transform = matrix;
						g.DrawString(velicinaDesno, f1, System.Drawing.Brushes.Blue, new Point(0,0));
						matrix.Dispose();
						arrowCap.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// cisti mape sa pojedinim stranica po standardima 
		/// </summary>
		private void Clean()
		{
			// Empties every page list and the map, then sets mPagesMap to null, so no first-list
			// selection may follow. It is called only from the OK and Cancel clicks, whose buttons
			// carry a DialogResult.
			var allLists =  from a in mPagesMap select a.Value;
			var all2 = allLists.ToList();
			all2.ForEach(p=> p.Clear());
			mPagesMap.Clear();
			mPagesMap = null;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Hands back the working copy; the OK button's DialogResult then closes a modal
			// dialog.
			SelectedDocumentSettings = mTempDocSettings;
			Clean();
		}

		private void DocumentSettingsDialog_Load(object sender, EventArgs e)
		{
			CultureInfo originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			CultureInfo originalUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
			string separator = originalCulture.NumberFormat.NumberDecimalSeparator;
			// While PagesList.dat is read, the decimal separator is forced to "." so its numbers
			// parse. The original cultures are put back before the controls are filled, so the
			// fields use the separator with which the edit handlers parse them.
			if (separator!=".")
			{
				string name = originalCulture.Name;
				CultureInfo newCI = new CultureInfo(name);
				newCI.NumberFormat.NumberDecimalSeparator = ".";
				newCI.NumberFormat.NumberGroupSeparator = ",";
				 System.Threading.Thread.CurrentThread.CurrentCulture = newCI;
			}


			// The lists must exist before PopulateControls searches them for the saved ids.
			MyInitializeComponent();

			if (separator != ".")
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
				System.Threading.Thread.CurrentThread.CurrentUICulture = originalUICulture;
			}

			if (SelectedDocumentSettings!=null)
			{
				// A copy is edited, so Cancel leaves the caller's settings as they were; OK hands
				// the copy back.
				mTempDocSettings = ObjectCopier.Clone(SelectedDocumentSettings);
				// The first flag keeps the unit, orientation and grid writes from recomputing or
				// toggling; the second keeps the list selections from replacing the saved values
				// with row values or switching the unit.
				mStopTextChangedEvent = true;
				mDontPopulateControls = true;
				PopulateControls(SelectedDocumentSettings, true);
				mStopTextChangedEvent = false;
				mDontPopulateControls = false;
				// The arrows are drawn here because they read mTempDocSettings, which is set only
				// in this branch.
				DrawPaperSizeArrows();		
			}
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			// CausesValidation is false on this button, so it can be clicked while a field holds
			// invalid text; its error marks are cleared.
			errorProvider1.Clear();
			Clean();
		}
										
		private void TextBoxValidating(object sender, CancelEventArgs e)
		{
			TextBox tb = (TextBox)sender;
			string txt = tb.Text;
			bool modified = ((TextBox)sender).Modified;

			if (modified)
			{
				try
				{
					Convert.ToDouble(txt);
					errorProvider1.Clear();
				}
				catch (FormatException)
				{
					e.Cancel = true;
					errorProvider1.SetError((Control)sender, "Greska: unesite validan broj!");
				}
			}	
		}

		void TextBoxValidated(object sender, EventArgs e)
		{
			// Recalculates once per committed edit; Modified is then reset, so leaving the box
			// again without typing does nothing.
			if (((TextBox)sender).Modified)	
			{
				ProcessTextChanged(sender, e);
				((TextBox)sender).Modified = false; 
			}
		}
		
		private void buttonHelp_Click(object sender, EventArgs e)
		{
			Tools.PokreniLocalHelp("index.html");
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListBox standardsOrPagesListBox;
		private System.Windows.Forms.ListBox predefinedPagesListBox;
		private System.Windows.Forms.GroupBox measurementUnitGroupBox;
		private System.Windows.Forms.RadioButton inMeasurementUnitRadioButton;
		private System.Windows.Forms.RadioButton mmMeasurementUnitRadioButton;
		private System.Windows.Forms.TextBox pageWidthTextBox;
		private System.Windows.Forms.TextBox pageHeightTextBox;
		private System.Windows.Forms.TextBox topMarginTextBox;
		private System.Windows.Forms.TextBox bottomMarginTextBox;
		private System.Windows.Forms.TextBox leftMarginTextBox;
		private System.Windows.Forms.TextBox rightMarginTextBox;
		private System.Windows.Forms.Label pageWidthLabel;
		private System.Windows.Forms.Label pageHeightLabel;
		private System.Windows.Forms.Label topMarginLabel;
		private System.Windows.Forms.Label bottomMarginLabel;
		private System.Windows.Forms.Label leftMarginLabel;
		private System.Windows.Forms.Label rightMarginLabel;
		private System.Windows.Forms.Label standardsOrPagesLabel;
		private System.Windows.Forms.Label predefinedPagesListBoxLabel;
		private System.Windows.Forms.TextBox labelWidthTextBox;
		private System.Windows.Forms.TextBox labelHeightTextBox;
		private System.Windows.Forms.NumericUpDown labelRowsUpDown;
		private System.Windows.Forms.NumericUpDown labelColumnsUpDown;
		private System.Windows.Forms.Label labelWidthLabel;
		private System.Windows.Forms.Label labelHeightLabel;
		private System.Windows.Forms.Label labelRowsLabel;
		private System.Windows.Forms.Label labelColumnsLabel;
		private System.Windows.Forms.ComboBox paperOrientationComboBox;
		private System.Windows.Forms.Panel panelPreviewHost;
		private System.Windows.Forms.Panel panelPreviewPage;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.Label panelPreviewHostLabel;
		private System.Windows.Forms.Button buttonHelp;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout and wires the events. Text boxes go through Validating and Validated
		/// rather than TextChanged, so a field is recalculated only when focus leaves it. Both
		/// NumericUpDowns have minimum 1, which keeps the grid divisions away from zero. The mm
		/// radio button starts checked, and the form's AcceptButton and CancelButton are the OK and
		/// Cancel buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentSettingsDialog));
			this.standardsOrPagesListBox = new System.Windows.Forms.ListBox();
			this.predefinedPagesListBox = new System.Windows.Forms.ListBox();
			this.measurementUnitGroupBox = new System.Windows.Forms.GroupBox();
			this.inMeasurementUnitRadioButton = new System.Windows.Forms.RadioButton();
			this.mmMeasurementUnitRadioButton = new System.Windows.Forms.RadioButton();
			this.pageWidthTextBox = new System.Windows.Forms.TextBox();
			this.pageHeightTextBox = new System.Windows.Forms.TextBox();
			this.topMarginTextBox = new System.Windows.Forms.TextBox();
			this.bottomMarginTextBox = new System.Windows.Forms.TextBox();
			this.leftMarginTextBox = new System.Windows.Forms.TextBox();
			this.rightMarginTextBox = new System.Windows.Forms.TextBox();
			this.pageWidthLabel = new System.Windows.Forms.Label();
			this.pageHeightLabel = new System.Windows.Forms.Label();
			this.topMarginLabel = new System.Windows.Forms.Label();
			this.bottomMarginLabel = new System.Windows.Forms.Label();
			this.leftMarginLabel = new System.Windows.Forms.Label();
			this.rightMarginLabel = new System.Windows.Forms.Label();
			this.standardsOrPagesLabel = new System.Windows.Forms.Label();
			this.predefinedPagesListBoxLabel = new System.Windows.Forms.Label();
			this.labelWidthTextBox = new System.Windows.Forms.TextBox();
			this.labelHeightTextBox = new System.Windows.Forms.TextBox();
			this.labelRowsUpDown = new System.Windows.Forms.NumericUpDown();
			this.labelColumnsUpDown = new System.Windows.Forms.NumericUpDown();
			this.labelWidthLabel = new System.Windows.Forms.Label();
			this.labelHeightLabel = new System.Windows.Forms.Label();
			this.labelRowsLabel = new System.Windows.Forms.Label();
			this.labelColumnsLabel = new System.Windows.Forms.Label();
			this.paperOrientationComboBox = new System.Windows.Forms.ComboBox();
			this.panelPreviewHost = new System.Windows.Forms.Panel();
			this.panelPreviewPage = new System.Windows.Forms.Panel();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.panelPreviewHostLabel = new System.Windows.Forms.Label();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.measurementUnitGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelRowsUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelColumnsUpDown)).BeginInit();
			this.panelPreviewHost.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// standardsOrPagesListBox
			// 
			this.standardsOrPagesListBox.FormattingEnabled = true;
			resources.ApplyResources(this.standardsOrPagesListBox, "standardsOrPagesListBox");
			this.standardsOrPagesListBox.Name = "standardsOrPagesListBox";
			this.standardsOrPagesListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.standardsOrPagesListBox_DrawItem);
			this.standardsOrPagesListBox.SelectedIndexChanged += new System.EventHandler(this.pageSizesListBox_SelectedIndexChanged);
			// 
			// predefinedPagesListBox
			// 
			this.predefinedPagesListBox.FormattingEnabled = true;
			resources.ApplyResources(this.predefinedPagesListBox, "predefinedPagesListBox");
			this.predefinedPagesListBox.Name = "predefinedPagesListBox";
			this.predefinedPagesListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.predefinedPagesListBox_DrawItem);
			this.predefinedPagesListBox.SelectedIndexChanged += new System.EventHandler(this.predefinedPagesListBox_SelectedIndexChanged);
			// 
			// measurementUnitGroupBox
			// 
			this.measurementUnitGroupBox.Controls.Add(this.inMeasurementUnitRadioButton);
			this.measurementUnitGroupBox.Controls.Add(this.mmMeasurementUnitRadioButton);
			resources.ApplyResources(this.measurementUnitGroupBox, "measurementUnitGroupBox");
			this.measurementUnitGroupBox.Name = "measurementUnitGroupBox";
			this.measurementUnitGroupBox.TabStop = false;
			// 
			// inMeasurementUnitRadioButton
			// 
			resources.ApplyResources(this.inMeasurementUnitRadioButton, "inMeasurementUnitRadioButton");
			this.inMeasurementUnitRadioButton.Name = "inMeasurementUnitRadioButton";
			this.inMeasurementUnitRadioButton.UseVisualStyleBackColor = true;
			// 
			// mmMeasurementUnitRadioButton
			// 
			resources.ApplyResources(this.mmMeasurementUnitRadioButton, "mmMeasurementUnitRadioButton");
			this.mmMeasurementUnitRadioButton.Checked = true;
			this.mmMeasurementUnitRadioButton.Name = "mmMeasurementUnitRadioButton";
			this.mmMeasurementUnitRadioButton.TabStop = true;
			this.mmMeasurementUnitRadioButton.UseVisualStyleBackColor = true;
			this.mmMeasurementUnitRadioButton.CheckedChanged += new System.EventHandler(this.mmMeasurementUnitRadioButton_CheckedChanged);
			// 
			// pageWidthTextBox
			// 
			resources.ApplyResources(this.pageWidthTextBox, "pageWidthTextBox");
			this.pageWidthTextBox.Name = "pageWidthTextBox";
			this.pageWidthTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
			this.pageWidthTextBox.Validated += new System.EventHandler(this.TextBoxValidated);
			// 
			// pageHeightTextBox
			// 
			resources.ApplyResources(this.pageHeightTextBox, "pageHeightTextBox");
			this.pageHeightTextBox.Name = "pageHeightTextBox";
			this.pageHeightTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
			this.pageHeightTextBox.Validated += new System.EventHandler(this.TextBoxValidated);
			// 
			// topMarginTextBox
			// 
			resources.ApplyResources(this.topMarginTextBox, "topMarginTextBox");
			this.topMarginTextBox.Name = "topMarginTextBox";
			this.topMarginTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
			this.topMarginTextBox.Validated += new System.EventHandler(this.TextBoxValidated);
			// 
			// bottomMarginTextBox
			// 
			resources.ApplyResources(this.bottomMarginTextBox, "bottomMarginTextBox");
			this.bottomMarginTextBox.Name = "bottomMarginTextBox";
			this.bottomMarginTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
			this.bottomMarginTextBox.Validated += new System.EventHandler(this.TextBoxValidated);
			// 
			// leftMarginTextBox
			// 
			resources.ApplyResources(this.leftMarginTextBox, "leftMarginTextBox");
			this.leftMarginTextBox.Name = "leftMarginTextBox";
			this.leftMarginTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
			this.leftMarginTextBox.Validated += new System.EventHandler(this.TextBoxValidated);
			// 
			// rightMarginTextBox
			// 
			resources.ApplyResources(this.rightMarginTextBox, "rightMarginTextBox");
			this.rightMarginTextBox.Name = "rightMarginTextBox";
			this.rightMarginTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
			this.rightMarginTextBox.Validated += new System.EventHandler(this.TextBoxValidated);
			// 
			// pageWidthLabel
			// 
			resources.ApplyResources(this.pageWidthLabel, "pageWidthLabel");
			this.pageWidthLabel.Name = "pageWidthLabel";
			// 
			// pageHeightLabel
			// 
			resources.ApplyResources(this.pageHeightLabel, "pageHeightLabel");
			this.pageHeightLabel.Name = "pageHeightLabel";
			// 
			// topMarginLabel
			// 
			resources.ApplyResources(this.topMarginLabel, "topMarginLabel");
			this.topMarginLabel.Name = "topMarginLabel";
			// 
			// bottomMarginLabel
			// 
			resources.ApplyResources(this.bottomMarginLabel, "bottomMarginLabel");
			this.bottomMarginLabel.Name = "bottomMarginLabel";
			// 
			// leftMarginLabel
			// 
			resources.ApplyResources(this.leftMarginLabel, "leftMarginLabel");
			this.leftMarginLabel.Name = "leftMarginLabel";
			// 
			// rightMarginLabel
			// 
			resources.ApplyResources(this.rightMarginLabel, "rightMarginLabel");
			this.rightMarginLabel.Name = "rightMarginLabel";
			// 
			// standardsOrPagesLabel
			// 
			resources.ApplyResources(this.standardsOrPagesLabel, "standardsOrPagesLabel");
			this.standardsOrPagesLabel.Name = "standardsOrPagesLabel";
			// 
			// predefinedPagesListBoxLabel
			// 
			resources.ApplyResources(this.predefinedPagesListBoxLabel, "predefinedPagesListBoxLabel");
			this.predefinedPagesListBoxLabel.Name = "predefinedPagesListBoxLabel";
			// 
			// labelWidthTextBox
			// 
			resources.ApplyResources(this.labelWidthTextBox, "labelWidthTextBox");
			this.labelWidthTextBox.Name = "labelWidthTextBox";
			this.labelWidthTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
			this.labelWidthTextBox.Validated += new System.EventHandler(this.TextBoxValidated);
			// 
			// labelHeightTextBox
			// 
			resources.ApplyResources(this.labelHeightTextBox, "labelHeightTextBox");
			this.labelHeightTextBox.Name = "labelHeightTextBox";
			this.labelHeightTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
			this.labelHeightTextBox.Validated += new System.EventHandler(this.TextBoxValidated);
			// 
			// labelRowsUpDown
			// 
			resources.ApplyResources(this.labelRowsUpDown, "labelRowsUpDown");
			this.labelRowsUpDown.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.labelRowsUpDown.Name = "labelRowsUpDown";
			this.labelRowsUpDown.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.labelRowsUpDown.ValueChanged += new System.EventHandler(this.labelRowsUpDown_ValueChanged);
			// 
			// labelColumnsUpDown
			// 
			resources.ApplyResources(this.labelColumnsUpDown, "labelColumnsUpDown");
			this.labelColumnsUpDown.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.labelColumnsUpDown.Name = "labelColumnsUpDown";
			this.labelColumnsUpDown.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.labelColumnsUpDown.ValueChanged += new System.EventHandler(this.labelColumnsUpDown_ValueChanged);
			// 
			// labelWidthLabel
			// 
			resources.ApplyResources(this.labelWidthLabel, "labelWidthLabel");
			this.labelWidthLabel.Name = "labelWidthLabel";
			// 
			// labelHeightLabel
			// 
			resources.ApplyResources(this.labelHeightLabel, "labelHeightLabel");
			this.labelHeightLabel.Name = "labelHeightLabel";
			// 
			// labelRowsLabel
			// 
			resources.ApplyResources(this.labelRowsLabel, "labelRowsLabel");
			this.labelRowsLabel.Name = "labelRowsLabel";
			// 
			// labelColumnsLabel
			// 
			resources.ApplyResources(this.labelColumnsLabel, "labelColumnsLabel");
			this.labelColumnsLabel.Name = "labelColumnsLabel";
			// 
			// paperOrientationComboBox
			// 
			this.paperOrientationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.paperOrientationComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.paperOrientationComboBox, "paperOrientationComboBox");
			this.paperOrientationComboBox.Name = "paperOrientationComboBox";
			this.paperOrientationComboBox.SelectedIndexChanged += new System.EventHandler(this.paperOrientationComboBox_SelectedIndexChanged);
			// 
			// panelPreviewHost
			// 
			this.panelPreviewHost.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panelPreviewHost.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelPreviewHost.Controls.Add(this.panelPreviewPage);
			resources.ApplyResources(this.panelPreviewHost, "panelPreviewHost");
			this.panelPreviewHost.Name = "panelPreviewHost";
			// 
			// panelPreviewPage
			// 
			this.panelPreviewPage.BackColor = System.Drawing.Color.White;
			this.panelPreviewPage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.panelPreviewPage, "panelPreviewPage");
			this.panelPreviewPage.Name = "panelPreviewPage";
			this.panelPreviewPage.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPreviewPage_Paint_1);
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.CausesValidation = false;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// panelPreviewHostLabel
			// 
			resources.ApplyResources(this.panelPreviewHostLabel, "panelPreviewHostLabel");
			this.panelPreviewHostLabel.Name = "panelPreviewHostLabel";
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// DocumentSettingsDialog
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.panelPreviewHostLabel);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.panelPreviewHost);
			this.Controls.Add(this.paperOrientationComboBox);
			this.Controls.Add(this.labelColumnsLabel);
			this.Controls.Add(this.labelRowsLabel);
			this.Controls.Add(this.labelHeightLabel);
			this.Controls.Add(this.labelWidthLabel);
			this.Controls.Add(this.labelColumnsUpDown);
			this.Controls.Add(this.labelRowsUpDown);
			this.Controls.Add(this.labelHeightTextBox);
			this.Controls.Add(this.labelWidthTextBox);
			this.Controls.Add(this.predefinedPagesListBoxLabel);
			this.Controls.Add(this.standardsOrPagesLabel);
			this.Controls.Add(this.rightMarginLabel);
			this.Controls.Add(this.leftMarginLabel);
			this.Controls.Add(this.bottomMarginLabel);
			this.Controls.Add(this.topMarginLabel);
			this.Controls.Add(this.pageHeightLabel);
			this.Controls.Add(this.pageWidthLabel);
			this.Controls.Add(this.rightMarginTextBox);
			this.Controls.Add(this.leftMarginTextBox);
			this.Controls.Add(this.bottomMarginTextBox);
			this.Controls.Add(this.topMarginTextBox);
			this.Controls.Add(this.pageHeightTextBox);
			this.Controls.Add(this.pageWidthTextBox);
			this.Controls.Add(this.measurementUnitGroupBox);
			this.Controls.Add(this.predefinedPagesListBox);
			this.Controls.Add(this.standardsOrPagesListBox);
			this.Name = "DocumentSettingsDialog";
			this.Load += new System.EventHandler(this.DocumentSettingsDialog_Load);
			this.measurementUnitGroupBox.ResumeLayout(false);
			this.measurementUnitGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelRowsUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelColumnsUpDown)).EndInit();
			this.panelPreviewHost.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
