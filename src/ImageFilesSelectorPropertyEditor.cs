using System.Windows.Forms.Design;
using System.Windows.Forms;
using System;
using System.ComponentModel;

namespace ObteDex
{

	public class ImageFilesSelectorPropertyEditor : FileNameEditor
	{
		// Shows its own dialog: Mono's FileNameEditor implements neither EditValue nor
		// InitializeDialog. Cancel keeps the old value, as the base class does.
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using (OpenFileDialog openFileDialog = new OpenFileDialog())
			{
				InitializeDialog(openFileDialog);
				return openFileDialog.ShowDialog() == DialogResult.OK ? openFileDialog.FileName : value;
			}
		}

		// Override defaults of FileNameEditor dlg.
		protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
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
