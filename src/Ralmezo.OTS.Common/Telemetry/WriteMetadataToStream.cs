namespace Ralmezo.OTS.Common.Telemetry
{
    /// <summary>
    /// Extension methods for exporting metadata (Dictionary<string,object>) to binary streams.
    /// </summary>
    /// <remarks>
    /// Purpose: convert/export metadata dictionaries into binary streams so they can be written
    /// as structured trace payloads.
    ///
    /// - Thread-safety: This extension is stateless. The caller must ensure the BinaryWriter usage is
    ///   thread-safe or coordinated if writing across threads.
    ///
    /// This class supports these datatypes: string, int, decimal, bool, long, Guid, double. Any
    /// other objects are serialized using their ToString() representation.
    /// </remarks>
    public static class WriteMetadataToStream
    {
        /// <summary>
        /// Writes a metadata dictionary to a <see cref="BinaryWriter"/> using the supported type codes.
        /// </summary>
        /// <remarks>
        /// Format:
        /// - Writes 'count' (Int32)
        /// - For each entry: writes key (string), then a 1-byte type code, followed by the value
        ///   encoded according to its runtime type.
        /// </remarks>
        public static void WriteToStream(this Dictionary<string, object> metadata, BinaryWriter writer)
        {
            // The writer is required even when there is nothing to write, because an empty map
            // still emits a count.
            ArgumentNullException.ThrowIfNull(writer, nameof(writer));

            // Null and empty metadata both encode as a single Int32 zero, so a reader cannot tell
            // them apart.
            if (metadata is null || metadata.Count is 0)
            {
                writer.Write(0);
                return;
            }

            writer.Write(metadata.Count);

            foreach (var kv in metadata)
            {
                writer.Write(kv.Key);

                // Type codes are part of the wire format: readers switch on this byte, so codes
                // must never be renumbered or reused.
                switch (kv.Value)
                {
                    case string v:
                        writer.Write((byte)1);
                        writer.Write(v);
                        break;

                    case int v:
                        writer.Write((byte)2);
                        writer.Write(v);
                        break;

                    // BinaryWriter writes a decimal as 16 bytes, so code 3 is followed by a fixed
                    // 16-byte value.
                    case decimal v:
                        writer.Write((byte)3);
                        writer.Write(v);
                        break;

                    case bool v:
                        writer.Write((byte)4);
                        writer.Write(v);
                        break;

                    case long v:
                        writer.Write((byte)5);
                        writer.Write(v);
                        break;

                    case Guid v:
                        writer.Write((byte)6);
                        // A Guid is written as its 16 raw bytes with no length prefix, so a reader
                        // must read exactly 16 bytes.
                        writer.Write(v.ToByteArray());
                        break;

                    case double v:
                        writer.Write((byte)7);
                        writer.Write(v);
                        break;

                    // Unsupported types and null values reuse code 1, so they read back as plain
                    // strings; a null value becomes an empty string and its original type is lost.
                    default:
                        writer.Write((byte)1);
                        writer.Write(kv.Value?.ToString() ?? string.Empty);
                        break;
                }
            }
        }
    }
}
