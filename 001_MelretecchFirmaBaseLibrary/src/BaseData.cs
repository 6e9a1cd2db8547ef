/*
 * Holds a static Testing switch and returns 64-bit identifiers built from eight bytes drawn from a
 * newly created Random.
 */
using System;

namespace Melretec.ch.Firma.BaseLibrary;

public class BaseData
{
    public static bool Testing { get; set; } = false;

    // Erstellt neue eindeitige ID
    public static ulong GenerateId()
    {
        Random random = new();
        byte[] randomBytes = new byte[8];
        random.NextBytes(randomBytes);
        return BitConverter.ToUInt64(randomBytes, 0);
    }
}
