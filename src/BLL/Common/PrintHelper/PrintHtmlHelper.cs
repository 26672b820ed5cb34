/*
 * Fills HTML print templates and turns them into PDF. A caller gets a holder from OpenWorkbook and
 * loads a template into it with GetDoc. It then fills {KEY} fields with SetTemplate,
 * SetTemplateAddStartNewLine and SetTableTR, each of which rewrites the holder's Html in place.
 * The result is taken as UTF-8 bytes with GetBytesDoc or written to a folder by ReleaseWord. Those
 * bytes can also go to PrintPDF, which strips the markup to plain lines, lays them out on A4 pages
 * and draws a signature stamp. The holder travels as object, so every method casts it back, and
 * any other object fails the cast.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace IS.DaldeNia.BLL.Common.PrintHelper
{
    /// <summary>
    /// Заполнение HTML-шаблонов печатных форм (папка Templates, поля {KEY}) и перевод их в PDF.
    /// </summary>
    public static class PrintHtmlHelper
    {
        /// <summary>
        /// Заполняемый документ: вид шаблона и его HTML.
        /// </summary>
        private class HtmlWorkbook
        {
            /// <summary>
            /// Template name; ReleaseWord also puts it at the start of the output file name.
            /// </summary>
            public string Type;
            /// <summary>
            /// Current HTML, rewritten by each field replacement; GetDoc overwrites it with a fresh
            /// template.
            /// </summary>
            public string Html;
        }

        /// <summary>
        /// Page and layout sizes are in points (1/72 inch), and 595 by 842 is A4.
        /// </summary>
        private const double A4Width = 595;
        private const double A4Height = 842;
        private const double Margin = 50;
        /// <summary>
        /// Minimum stamp width; DrawStamp widens it for long lines, while StampHeight stays fixed.
        /// </summary>
        private const double StampWidth = 230;
        private const double StampHeight = 62;

        static PrintHtmlHelper()
        {
            // A resolver already installed by the host is kept. The static constructor runs before
            // the class first creates a font, so PrintPDF can always resolve DejaVu Sans.
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new DejaVuFontResolver();
            }
        }

        /// <summary>
        /// Новый держатель документа.
        /// </summary>
        public static object OpenWorkbook()
        {
            return new HtmlWorkbook();
        }

        /// <summary>
        /// Загружает шаблон вида type (PrintTypeConsts) в держатель; возвращает документ для заполнения.
        /// </summary>
        public static object GetDoc(string type, ref object word)
        {
            // The cast fails unless word came from OpenWorkbook, and the same holder is returned
            // as the doc.
            var workbook = (HtmlWorkbook)word;
            workbook.Type = type;
            // The template is read as UTF-8 from the Templates folder beside the application. A
            // missing file throws, and a repeated call replaces any earlier content.
            workbook.Html = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Templates", type + ".html"), Encoding.UTF8);
            return workbook;
        }

        /// <summary>
        /// Ставит значение в поле {key}: формат ru-RU, сущности HTML раскодируются, затем значение HTML-кодируется,
        /// переводы строк становятся &lt;br/&gt;.
        /// </summary>
        public static void SetTemplate(object doc, object word, string key, object value)
        {
            // Every occurrence of {key} is replaced, and a key absent from the template changes
            // nothing.
            Replace(word, key, Encode(value));
        }

        /// <summary>
        /// Как SetTemplate, но непустое значение начинается с новой строки.
        /// </summary>
        public static void SetTemplateAddStartNewLine(object doc, object word, string key, string value)
        {
            // A null or empty value writes nothing at all, not even the leading line break.
            Replace(word, key, string.IsNullOrEmpty(value) ? string.Empty : "<br/>" + Encode(value));
        }

        /// <summary>
        /// Записывает в поле {key} строки таблицы: rowCount строк по columnCount ячеек.
        /// </summary>
        public static void SetTableTR(object doc, object word, string key, string[,] rows, int rowCount, int columnCount)
        {
            // rows must be at least rowCount by columnCount, or indexing throws. Zero rows writes
            // an empty string into the field.
            var html = new StringBuilder();
            for (int row = 0; row < rowCount; row++)
            {
                html.Append("<tr>");
                for (int column = 0; column < columnCount; column++)
                {
                    // Cells are encoded like single values, so a newline inside a cell becomes a
                    // br line break.
                    html.Append("<td>").Append(Encode(rows[row, column])).Append("</td>");
                }
                html.Append("</tr>");
            }
            Replace(word, key, html.ToString());
        }

        /// <summary>
        /// Заполненный документ в UTF-8.
        /// </summary>
        public static byte[] GetBytesDoc(object word)
        {
            return Encoding.UTF8.GetBytes(((HtmlWorkbook)word).Html);
        }

        /// <summary>
        /// Отдает заполненный документ пользователю: пишет его в папку DALDENIA_PRINT_DIR (по умолчанию папка
        /// daldenia-print во временной папке системы).
        /// </summary>
        public static void ReleaseWord(object word)
        {
            var workbook = (HtmlWorkbook)word;
            // If the variable is unset, the temp folder is used instead, and CreateDirectory does
            // nothing when the folder already exists.
            var folder = Environment.GetEnvironmentVariable("DALDENIA_PRINT_DIR") ?? Path.Combine(Path.GetTempPath(), "daldenia-print");
            Directory.CreateDirectory(folder);
            // The name has the form Type_yyyyMMddHHmmss_guid.html. The GUID keeps two prints of
            // the same type made in the same second from overwriting each other.
            File.WriteAllBytes(Path.Combine(folder, $"{workbook.Type}_{DateTime.Now:yyyyMMddHHmmss}_{Guid.NewGuid():N}.html"), GetBytesDoc(word));
        }

        /// <summary>
        /// PDF (A4, DejaVu Sans) с текстом документа и штампом подписи (подписант, должность, дата) в месте signField.
        /// </summary>
        public static byte[] PrintPDF(byte[] byteDocument, SignField signField, Inspector inspector)
        {
            // The measure context lets Wrap measure text before any page or page graphics exist.
            var font = new XFont(DejaVuFontResolver.FamilyName, 10);
            var lineHeight = font.GetHeight();
            using (var measure = XGraphics.CreateMeasureContext(new XSize(A4Width, A4Height), XGraphicsUnit.Point, XPageDirection.Downwards))
            using (var document = new PdfDocument())
            {
                PdfPage page = null;
                XGraphics graphics = null;
                double y = 0;
                foreach (var line in GetLines(Encoding.UTF8.GetString(byteDocument)))
                {
                    foreach (var part in Wrap(line, font, measure))
                    {
                        // A new page starts before the first line. It also starts whenever the
                        // next line would cross the bottom margin, that is, go below the page
                        // height minus 50 points.
                        if (graphics == null || y + lineHeight > page.Height.Point - Margin)
                        {
                            // The previous page's graphics are released before drawing moves to
                            // the new page.
                            graphics?.Dispose();
                            page = document.AddPage();
                            page.Size = PageSize.A4;
                            graphics = XGraphics.FromPdfPage(page);
                            y = Margin;
                        }
                        // Each part is drawn in a box as wide as the page minus both margins, 495
                        // points on A4.
                        graphics.DrawString(part, font, XBrushes.Black, new XRect(Margin, y, page.Width.Point - 2 * Margin, lineHeight), XStringFormats.TopLeft);
                        y += lineHeight;
                    }
                }
                // graphics is never null here: GetLines returns at least one line and Wrap at
                // least one part, so at least one page exists.
                graphics.Dispose();
                // signField.Page is a zero-based index into the pages just laid out, so it must be
                // less than the page count. The stamp is drawn over that page's text.
                DrawStamp(document.Pages[signField.Page], signField, inspector);
                using (var stream = new MemoryStream())
                {
                    // Passing false leaves the stream open so its bytes can be read after saving.
                    document.Save(stream, false);
                    return stream.ToArray();
                }
            }
        }

        private static void Replace(object word, string key, string value)
        {
            var workbook = (HtmlWorkbook)word;
            workbook.Html = workbook.Html.Replace("{" + key + "}", value);
        }

        private static string Encode(object value)
        {
            // Numbers and dates are formatted for ru-RU, so 1234.5 becomes 1234,5.
            var text = Convert.ToString(value, CultureInfo.GetCultureInfo("ru-RU")) ?? string.Empty;
            // Decoding first avoids double encoding: both "A &amp; B" and "A & B" become "A &amp;
            // B". Newlines are replaced after encoding, because HtmlEncode leaves them as they are
            // and the inserted br breaks must stay markup.
            return WebUtility.HtmlEncode(WebUtility.HtmlDecode(text)).Replace("\r\n", "<br/>").Replace("\n", "<br/>");
        }

        /// <summary>
        /// Текст документа по строкам: заголовок, абзацы, строки таблиц (ячейки через " | ").
        /// </summary>
        private static List<string> GetLines(string html)
        {
            // Order matters here. Whitespace is collapsed before block ends become newlines, so
            // only the inserted breaks survive. Entities are decoded last, so decoded angle
            // brackets are not stripped as tags.
            var text = Regex.Replace(html, @"<(head|style|script)\b.*?</\1>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\s+", " ");
            // Adjacent cells are joined: cells 1 and A in neighbouring td elements end up as "1 |
            // A" once the tags are removed.
            text = Regex.Replace(text, @"</t[dh]>\s*(?=<t[dh]\b)", " | ", RegexOptions.IgnoreCase);
            // Line breaks and the closing tags of paragraphs, divs, headings, rows, list items and
            // tables each end a line.
            text = Regex.Replace(text, @"<br\s*/?>|</(p|div|h\d|tr|li|table)>", "\n", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, @"<[^>]*>", string.Empty));
            var lines = new List<string>();
            foreach (var line in text.Split('\n'))
            {
                // Blank lines are kept, so they still take vertical space in PrintPDF.
                lines.Add(line.Trim());
            }
            return lines;
        }

        /// <summary>
        /// Разбивает строку по словам на части, умещающиеся в ширину страницы A4 между полями.
        /// </summary>
        private static List<string> Wrap(string line, XFont font, XGraphics measure)
        {
            var parts = new List<string>();
            var current = string.Empty;
            foreach (var word in line.Split(' '))
            {
                var candidate = current.Length == 0 ? word : current + " " + word;
                // A word moves to a new part only if the current part already holds text. So a
                // single word wider than 495 points stays whole on a part of its own.
                if (current.Length > 0 && measure.MeasureString(candidate, font).Width > A4Width - 2 * Margin)
                {
                    parts.Add(current);
                    current = word;
                }
                else
                {
                    current = candidate;
                }
            }
            // The last part is always added, so an empty line yields one empty part.
            parts.Add(current);
            return parts;
        }

        /// <summary>
        /// Штамп электронной подписи: рамка с подписантом, должностью и датой, по ширине самой длинной строки.
        /// </summary>
        private static void DrawStamp(PdfPage page, SignField signField, Inspector inspector)
        {
            var font = new XFont(DejaVuFontResolver.FamilyName, 8);
            var lineHeight = font.GetHeight();
            // Append draws over the content already laid out on the page instead of replacing it.
            using (var graphics = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append))
            {
                // The date is the day of printing, taken from the local clock.
                var lines = new[]
                {
                    "ДОКУМЕНТ ПОДПИСАН ЭЛЕКТРОННОЙ ПОДПИСЬЮ",
                    "Подписант: " + inspector.FullName,
                    "Должность: " + inspector.Post,
                    "Дата: " + DateTime.Now.ToString("dd.MM.yyyy")
                };
                // Width is the longest line plus 6 points of padding on each side, but never below
                // 230.
                var width = Math.Max(StampWidth, lines.Max(x => graphics.MeasureString(x, font).Width) + 12);
                // signField.X and Y are the stamp's top-left corner in points, measured from the
                // page's top-left because drawing runs downwards.
                graphics.DrawRectangle(new XPen(XColors.DarkBlue, 1), signField.X, signField.Y, width, StampHeight);
                for (int i = 0; i < lines.Length; i++)
                {
                    // Lines start 6 points inside the frame and are spaced lineHeight plus 2
                    // points apart. The fixed 62-point height is not adjusted to the text.
                    graphics.DrawString(lines[i], font, XBrushes.DarkBlue,
                        new XRect(signField.X + 6, signField.Y + 6 + i * (lineHeight + 2), width - 12, lineHeight), XStringFormats.TopLeft);
                }
            }
        }
    }
}
