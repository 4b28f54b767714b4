using System.Drawing;

using ZXing;
using ZXing.Common;
using ZXing.PDF417.Internal;
using ZXing.Aztec.Internal;
using ZXing.PDF417;
using ZXing.IMB;
using ZXing.Aztec;
using ZXing.OneD;
using ZXing.Datamatrix;
using ZXing.QrCode;


namespace ObteDex.Sticker.Barcode
{
	/// <summary>
	/// Implementers draw the caption text beneath or around an already drawn barcode; barcodeArea
	/// is where the bars were placed, and the indents offset the text from the sticker section.
	/// </summary>
	public interface BarCodeTextDrawer
	{
        /// <summary>
        /// draws the text of the barcode based on which the barcode was drawn.
        /// this text probably had to be modifed like the lode for ean or upc barcode
        /// </summary>
        void drawBarCodeText(
            Graphics g2d
            ,Rectangle barcodeArea
            , Rectangle stickerSectionPhysicalDimension
            , int pSingleLineWidth
            , int leftIndent
            , int topIndent
                );
 
	}
}
