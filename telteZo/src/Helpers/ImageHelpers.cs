using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace telteZo.Helpers
{
    /// <summary>
    /// Bitmap adjustments, the image description tag and text chunks inside PNG files.
    /// </summary>
    public static class ImageHelpers
    {
        private const int PropertyTagImageDescription = 0x010E;
        private const short PropertyTagTypeASCII = 2;
        private static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        /// <summary>
        /// A new bitmap of the given size with the image drawn into it in high quality.
        /// </summary>
        public static Bitmap Resize(Image image, int width, int height)
        {
            Bitmap result = new Bitmap(width, height);
            if (image.HorizontalResolution > 0 && image.VerticalResolution > 0) result.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            using (Graphics g = Graphics.FromImage(result))
            using (ImageAttributes attributes = new ImageAttributes())
            {
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.SmoothingMode = SmoothingMode.HighQuality;
                // Tile flipping keeps the edge pixels from blending with transparent black.
                attributes.SetWrapMode(WrapMode.TileFlipXY);
                g.DrawImage(image, new Rectangle(0, 0, width, height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
            return result;
        }

        /// <summary>
        /// A copy cut down to the smallest rectangle holding every pixel that is not fully
        /// transparent; null when there is none.
        /// </summary>
        public static Bitmap TrimBitmap(Bitmap source)
        {
            int left = source.Width, top = source.Height, right = -1, bottom = -1;
            for (int y = 0; y < source.Height; y++)
            {
                for (int x = 0; x < source.Width; x++)
                {
                    if (source.GetPixel(x, y).A == 0) continue;
                    if (x < left) left = x;
                    if (x > right) right = x;
                    if (y < top) top = y;
                    if (y > bottom) bottom = y;
                }
            }
            if (right < 0) return null;

            Rectangle area = new Rectangle(left, top, right - left + 1, bottom - top + 1);
            return source.Clone(area, PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// Inverts the colours in place; alpha is kept.
        /// </summary>
        public static void Invert(Bitmap bitmap)
        {
            ApplyColorMatrix(bitmap, new ColorMatrix(new[]
            {
                new float[] { -1, 0, 0, 0, 0 },
                new float[] { 0, -1, 0, 0, 0 },
                new float[] { 0, 0, -1, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { 1, 1, 1, 0, 1 }
            }));
        }

        /// <summary>
        /// Adds brightness in place: -1 makes black, 0 changes nothing, 1 makes white.
        /// </summary>
        public static void AdjustBrightness(Bitmap bitmap, float brightness)
        {
            ApplyColorMatrix(bitmap, new ColorMatrix(new[]
            {
                new float[] { 1, 0, 0, 0, 0 },
                new float[] { 0, 1, 0, 0, 0 },
                new float[] { 0, 0, 1, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { brightness, brightness, brightness, 0, 1 }
            }));
        }

        /// <summary>
        /// Changes contrast in place around middle grey: -1 gives flat grey, 0 changes nothing,
        /// positive values spread the colours apart.
        /// </summary>
        public static void AdjustContrast(Bitmap bitmap, float contrast)
        {
            float scale = 1f + contrast;
            float shift = 0.5f * (1f - scale);
            ApplyColorMatrix(bitmap, new ColorMatrix(new[]
            {
                new float[] { scale, 0, 0, 0, 0 },
                new float[] { 0, scale, 0, 0, 0 },
                new float[] { 0, 0, scale, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { shift, shift, shift, 0, 1 }
            }));
        }

        private static void ApplyColorMatrix(Bitmap bitmap, ColorMatrix matrix)
        {
            using (Bitmap copy = new Bitmap(bitmap))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(matrix);
                g.CompositingMode = CompositingMode.SourceCopy;
                g.DrawImage(copy, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, copy.Width, copy.Height, GraphicsUnit.Pixel, attributes);
            }
        }

        /// <summary>
        /// Writes the text into the image's description tag (saved with the image).
        /// </summary>
        public static void SetPropertyTagImageDescription(Image image, string description)
        {
            // PropertyItem has no public constructor; an empty one is filled in instead.
            PropertyItem item = (PropertyItem)FormatterServices.GetUninitializedObject(typeof(PropertyItem));
            byte[] value = Encoding.ASCII.GetBytes(description + "\0");
            item.Id = PropertyTagImageDescription;
            item.Type = PropertyTagTypeASCII;
            item.Len = value.Length;
            item.Value = value;
            try
            {
                image.SetPropertyItem(item);
            }
            catch (NotSupportedException)
            {
                // libgdiplus (Mono) sets no tags on an image in memory: the image goes without it.
            }
        }

        /// <summary>
        /// Whether the image file carries a description tag; false when it cannot be read.
        /// </summary>
        public static bool HasPropertyTagImageDescription(string path)
        {
            try
            {
                using (FileStream stream = File.OpenRead(path))
                using (Image image = Image.FromStream(stream, false, false))
                {
                    return image.PropertyIdList.Contains(PropertyTagImageDescription);
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Width and height from the PNG header, without decoding the image.
        /// </summary>
        public static Size GetPngSize(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            using (BinaryReader reader = new BinaryReader(stream))
            {
                byte[] header = reader.ReadBytes(24);
                if (header.Length < 24 || !header.Take(8).SequenceEqual(PngSignature) || Encoding.ASCII.GetString(header, 12, 4) != "IHDR")
                {
                    throw new InvalidDataException("Not a PNG file: " + path);
                }
                return new Size(ReadInt32(header, 16), ReadInt32(header, 20));
            }
        }

        /// <summary>
        /// Stores the text in an iTXt chunk under the keyword, replacing an earlier chunk with the
        /// same keyword.
        /// </summary>
        public static void WritePngUtf8Chunk(string path, string keyword, string text)
        {
            List<Tuple<string, byte[]>> chunks = ReadChunks(File.ReadAllBytes(path));
            chunks.RemoveAll(c => c.Item1 == "iTXt" && GetKeyword(c.Item2) == keyword);

            // keyword \0, compression flag 0, method 0, empty language \0, empty translated keyword \0, text
            List<byte> data = new List<byte>(Encoding.ASCII.GetBytes(keyword));
            data.AddRange(new byte[] { 0, 0, 0, 0, 0 });
            data.AddRange(Encoding.UTF8.GetBytes(text));
            chunks.Insert(chunks.FindIndex(c => c.Item1 == "IEND"), Tuple.Create("iTXt", data.ToArray()));

            using (MemoryStream output = new MemoryStream())
            {
                output.Write(PngSignature, 0, PngSignature.Length);
                foreach (Tuple<string, byte[]> chunk in chunks)
                {
                    byte[] typeAndData = Encoding.ASCII.GetBytes(chunk.Item1).Concat(chunk.Item2).ToArray();
                    WriteInt32(output, chunk.Item2.Length);
                    output.Write(typeAndData, 0, typeAndData.Length);
                    WriteInt32(output, (int)Crc32(typeAndData));
                }
                File.WriteAllBytes(path, output.ToArray());
            }
        }

        /// <summary>
        /// The text of the iTXt chunk stored under the keyword; null when there is none.
        /// </summary>
        public static string ReadPngUtf8Chunk(string path, string keyword)
        {
            foreach (Tuple<string, byte[]> chunk in ReadChunks(File.ReadAllBytes(path)))
            {
                if (chunk.Item1 != "iTXt" || GetKeyword(chunk.Item2) != keyword) continue;

                byte[] data = chunk.Item2;
                int pos = keyword.Length + 3;
                // language tag and translated keyword each end with a zero byte
                for (int zeros = 0; zeros < 2 && pos < data.Length; pos++)
                {
                    if (data[pos] == 0) zeros++;
                }
                return Encoding.UTF8.GetString(data, pos, data.Length - pos);
            }
            return null;
        }

        /// <summary>
        /// Draws a serialized freeform (see PowerPointHelpers.DeserializeFreeform) as an outline
        /// centred in a square image of the given size.
        /// </summary>
        public static Image CreateImage(string serialized, int size, int lineWidth, Color color)
        {
            Bitmap bitmap = new Bitmap(size, size);
            using (GraphicsPath path = CreatePath(serialized))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Pen pen = new Pen(color, lineWidth))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                RectangleF bounds = path.GetBounds();
                float inner = size - lineWidth;
                float scale = Math.Min(inner / Math.Max(bounds.Width, 1e-3f), inner / Math.Max(bounds.Height, 1e-3f));
                using (Matrix matrix = new Matrix())
                {
                    matrix.Translate(size / 2f, size / 2f);
                    matrix.Scale(scale, scale);
                    matrix.Translate(-(bounds.Left + bounds.Width / 2), -(bounds.Top + bounds.Height / 2));
                    path.Transform(matrix);
                }
                g.DrawPath(pen, path);
            }
            return bitmap;
        }

        /// <summary>
        /// Parses a serialized freeform: commands M (move), L (line), C (curve, three points) and
        /// Z (close), each followed by its points as "x,y" in points, separated by blanks.
        /// Example: "M 0,0 L 10,0 C 12,2 12,8 10,10 Z".
        /// </summary>
        internal static List<Tuple<char, PointF[]>> ParseFreeform(string serialized)
        {
            List<Tuple<char, PointF[]>> segments = new List<Tuple<char, PointF[]>>();
            string[] tokens = serialized.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < tokens.Length; i++)
            {
                char command = char.ToUpperInvariant(tokens[i][0]);
                int count = command == 'C' ? 3 : command == 'Z' ? 0 : 1;
                if ("MLCZ".IndexOf(command) < 0 || i + count >= tokens.Length)
                {
                    throw new FormatException("Invalid freeform at: " + tokens[i]);
                }

                PointF[] points = new PointF[count];
                for (int p = 0; p < count; p++)
                {
                    string[] xy = tokens[++i].Split(',');
                    points[p] = new PointF(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                }
                segments.Add(Tuple.Create(command, points));
            }
            if (segments.Count == 0 || segments[0].Item1 != 'M') throw new FormatException("A freeform starts with M");
            return segments;
        }

        private static GraphicsPath CreatePath(string serialized)
        {
            GraphicsPath path = new GraphicsPath();
            PointF current = PointF.Empty;
            foreach (Tuple<char, PointF[]> segment in ParseFreeform(serialized))
            {
                switch (segment.Item1)
                {
                    case 'M':
                        path.StartFigure();
                        current = segment.Item2[0];
                        break;
                    case 'L':
                        path.AddLine(current, segment.Item2[0]);
                        current = segment.Item2[0];
                        break;
                    case 'C':
                        path.AddBezier(current, segment.Item2[0], segment.Item2[1], segment.Item2[2]);
                        current = segment.Item2[2];
                        break;
                    case 'Z':
                        path.CloseFigure();
                        break;
                }
            }
            return path;
        }

        private static List<Tuple<string, byte[]>> ReadChunks(byte[] png)
        {
            if (png.Length < 8 || !png.Take(8).SequenceEqual(PngSignature)) throw new InvalidDataException("Not a PNG file");

            List<Tuple<string, byte[]>> chunks = new List<Tuple<string, byte[]>>();
            int pos = 8;
            while (pos + 12 <= png.Length)
            {
                int length = ReadInt32(png, pos);
                string type = Encoding.ASCII.GetString(png, pos + 4, 4);
                byte[] data = new byte[length];
                Array.Copy(png, pos + 8, data, 0, length);
                chunks.Add(Tuple.Create(type, data));
                pos += 12 + length;
                if (type == "IEND") break;
            }
            return chunks;
        }

        private static string GetKeyword(byte[] data)
        {
            int end = Array.IndexOf(data, (byte)0);
            return end < 0 ? null : Encoding.ASCII.GetString(data, 0, end);
        }

        private static int ReadInt32(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        private static void WriteInt32(Stream stream, int value)
        {
            stream.WriteByte((byte)(value >> 24));
            stream.WriteByte((byte)(value >> 16));
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }
}
