namespace ObteDex.Sticker.Barcode
{
    // SKELETON: stand-ins for compilation only, replaced by issue 5.
    public class UPCA : EAN13 { }
    public class UPCAAddOn5 : EAN13 { }
    public class EAN8 : EAN13 { }
    public class Code128ABC : Code39 { }
    public class Interleaved2of5 : Code39 { }
}
