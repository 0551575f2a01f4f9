/*
 * Turns text into gzip-compressed UTF-8 written as Base64 and back again, so UnZip(Zip(s)) returns
 * s.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

// Gzip, then Base64, so that a zipped body stays on one line.
public class ZipUtility {
    public static String Zip(String text) {
        MemoryStream output = new MemoryStream();
        using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress)) {
            Byte[] bytes = Encoding.UTF8.GetBytes(text);
            gzip.Write(bytes, 0, bytes.Length);
        }
        // ToArray comes after the using block because disposing the gzip stream writes its last
        // block and trailer; ToArray still works even though that dispose closes output.
        return Convert.ToBase64String(output.ToArray());
    }

    public static String UnZip(String text) {
        // Text that is not Base64 throws FormatException here.
        MemoryStream input = new MemoryStream(Convert.FromBase64String(text));
        using (StreamReader reader = new StreamReader(new GZipStream(input, CompressionMode.Decompress), Encoding.UTF8)) {
            return reader.ReadToEnd();
        }
    }
}
