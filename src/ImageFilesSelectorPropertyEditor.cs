using System.Windows.Forms.Design;
using System.Windows.Forms;
using System;

namespace ObteDex
{

	public class ImageFilesSelectorPropertyEditor : FileNameEditor
	{
		// Override defaults of FileNameEditor dlg.
		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
			// The base call runs first so the filter, title and folder set below replace its
			// defaults.
			base.InitializeDialog(openFileDialog);
   
			openFileDialog.Filter = "(*.JPG;*.JPEG;*.GIF;*.PNG)|*.JPG;*.JPEG;*.GIF;*.PNG|" + "All files (*.*)|*.*";
			openFileDialog.Title = "Select Image File";
			openFileDialog.CheckFileExists = true;
			openFileDialog.CheckPathExists = true;
			try
			{
				// If the pictures folder lookup throws, the dialog falls back to the process
				// working directory.
				openFileDialog.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			}
			catch (Exception)
			{
				openFileDialog.InitialDirectory = Environment.CurrentDirectory;
			}
		}      
	}
}
