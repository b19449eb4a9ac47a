// The media scenes: QRScanner (Home's QR button), the scanner page on the QR plug-in's decoder, which reads the
// camera's frames.
public static partial class Scenes
{
    static partial void DefineMedia()
    {
        Scene("QRScanner", StartPage(typeof(Panel_QRScanner), typeof(QRCodeDecodeController)));
    }
}
