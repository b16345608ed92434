/*
 * Encodes a string as a QR code with QRCoder at medium error correction and draws it as a bitmap
 * with 4 pixels per module.
 */
using System.Drawing;
using QRCoder;

namespace QuasaRen
{
    /// <summary>
    /// 生成二维码图片
    /// </summary>
    public class CreateQRCode
    {
        public Image OutQrInfo(string text)
        {
            QRCodeGenerator generator = new QRCodeGenerator();
            QRCodeData data = generator.CreateQrCode(text, QRCodeGenerator.ECCLevel.M);
            QRCode code = new QRCode(data);
            return code.GetGraphic(4);
        }
    }
}
