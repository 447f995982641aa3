// Stand-in for the paid barcode library's generator (Aspose.BarCode.Generation): draws a QR code
// of a short text with ZXing.Net; the library is never licensed here (see License), so the image
// carries an evaluation mark below the code's quiet zone.
namespace Aspose.BarCode.Generation
{
    using System.Drawing;
    using ZXing;
    using ZXing.Common;

    /// <summary>
    /// Generates a QR code image of a text.
    /// </summary>
    public class BarcodeGenerator
    {
        private const int CodeSize = 200;

        private const int MarkHeight = 20;

        private readonly string codeText;

        /// <summary>
        /// Initializes a new instance of the <see cref="BarcodeGenerator"/> class.
        /// </summary>
        /// <param name="codeText">The text to encode.</param>
        public BarcodeGenerator(string codeText)
        {
            this.codeText = codeText;
        }

        /// <summary>
        /// Draws the QR code with the evaluation mark under it.
        /// </summary>
        /// <returns>The barcode image.</returns>
        public Bitmap GenerateBarCodeImage()
        {
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new EncodingOptions { Width = CodeSize, Height = CodeSize, Margin = 4 },
            };

            Bitmap code = writer.Write(this.codeText);
            var image = new Bitmap(code.Width, code.Height + MarkHeight);
            using (code)
            using (Graphics graphics = Graphics.FromImage(image))
            using (var font = new Font(FontFamily.GenericSansSerif, 9f))
            {
                graphics.Clear(Color.White);
                graphics.DrawImage(code, 0, 0, code.Width, code.Height);
                var strip = new RectangleF(0, code.Height, code.Width, MarkHeight);
                graphics.DrawString("Evaluation", font, Brushes.Red, strip, new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
            }

            return image;
        }
    }
}
