/*
 * Serves every PDFsharp font request with DejaVu Sans from a fixed system folder. ResolveTypeface
 * ignores the requested family and the italic flag and picks only a bold or regular face name, and
 * GetFont loads the matching .ttf file.
 */
using System.IO;
using PdfSharp.Fonts;

namespace IS.DaldeNia.BLL.Common.PrintHelper
{
    /// <summary>
    /// Шрифты PDF: DejaVu Sans из /usr/share/fonts/truetype/dejavu (кириллица) для любого запрошенного семейства.
    /// </summary>
    public class DejaVuFontResolver : IFontResolver
    {
        public const string FamilyName = "DejaVu Sans";

        private const string FontFolder = "/usr/share/fonts/truetype/dejavu";

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo(isBold ? "DejaVuSans-Bold" : "DejaVuSans");
        }

        public byte[] GetFont(string faceName)
        {
            // The face name from ResolveTypeface becomes the file name, for example
            // DejaVuSans-Bold.ttf.
            return File.ReadAllBytes(Path.Combine(FontFolder, faceName + ".ttf"));
        }
    }
}
