/*
 * Turns a string into a readable in-memory stream of its encoded bytes, positioned at zero.
 */
using System.IO;
using System.Text;

public static class StringExtentions {
    public static MemoryStream toStream(this string self) {
        // The default is UTF-8 and writes no byte-order mark, since GetBytes never emits a
        // preamble.
        return self.toStream( new UTF8Encoding() );
    }

    public static MemoryStream toStream (this string self, Encoding encoding)
    {
        return new MemoryStream (encoding.GetBytes (self));
    }
}
