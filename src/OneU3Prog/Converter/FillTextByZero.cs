/*
 * Converts between fixed-size byte buffers and editable text. ByteArrayToString treats the bytes
 * as zero-terminated text in the system default encoding, and FillTextByZero treats them as one
 * decimal digit per byte.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Data;

namespace OneU3Prog.Converter
{
    public class ByteArrayToString : IValueConverter
    {
        public ByteArrayToString() { }

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value is byte[] data)
                return Encoding.Default.GetString(data.TakeWhile(c => (c == 0) == false).ToArray());
            return "nv";
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // The result is always 32 bytes: longer text is cut off, and shorter text is followed
            // by the zero bytes that Convert stops at.
            byte[] buffer = new byte[32];
            byte[] array = Encoding.Default.GetBytes(value.ToString()).ToArray();
            Array.Copy(array, 0, buffer, 0, Math.Min(array.Length, buffer.Length));
            return buffer;
        }
    }

    public class FillTextByZero : IValueConverter
    {
        public FillTextByZero() { }

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value is byte[] data)
            {
                StringBuilder hex = new StringBuilder();
                // Each byte is appended as its decimal number, so bytes {1,2,3} give "123", but a
                // byte of 12 gives "12", which ConvertBack reads as two bytes.
                Array.ForEach(data, b => hex.Append(b));
                return hex.ToString();
            }
            return "nv";
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Each of the first 24 characters becomes one byte holding its digit value. Text is
            // padded with '0' to 24, later characters are ignored, non-digits leave a zero byte,
            // and a non-string value yields 24 zero bytes.
            byte[] buffer = new byte[24];
            string hex = value as string;
            if (hex != null)
            {
                hex = hex.PadRight(24, '0');
                for (int count = 0; count < 24; count++)
                {
                    char sc = hex[count];
                    if (byte.TryParse(sc.ToString(), out byte bytevalue))
                    {
                        buffer[count] = bytevalue;
                    }
                }
            }
            return buffer;
        }
    }
}
