/*
 * Fixed-length history of values in which index 0 holds the newest entry and the last index the
 * oldest. Pushing shifts every entry one slot toward the end and drops the oldest. ToString and
 * the string constructor use the same semicolon-terminated form, so a pipeline can be saved and
 * rebuilt.
 */
using System;

namespace Melretec.ch.Firma.BaseLibrary;

public class Pipeline<T>
{
    public Pipeline(uint size, T defaultValue)
    {
        Size = size;
        Elements = new T[size];
        DefaultValue = defaultValue;
        for (var i = 0; i < Size; i++)
        {
            Elements[i] = DefaultValue;
        }
    }

    public Pipeline(string elementString, T defaultValue, Func<string, T> convertFromString)
    {
        DefaultValue = defaultValue;
        Elements = ReadElementString(elementString, convertFromString);
        Size = (uint)Elements.Length;
    }
    public T DefaultValue { get; }
    public uint Size { get; }
    protected T[] Elements { get; }

    public T NewestValue
    {
        get { return Elements[0]; }
        set { Elements[0] = value; }
    }

    /// <summary>
    /// For example, size 3 holding 5, 7, 9 returns 9 and becomes default, 5, 7.
    /// </summary>
    public T PushAndGetOldest()
    {
        var oldestElement = Elements[Size - 1];
        for (var i = Size - 1; i > 0; i--)
        {
            Elements[i] = Elements[i - 1];
        }
        Elements[0] = DefaultValue;
        return oldestElement;
    }

    public override string ToString()
    {
        var result = string.Empty;
        foreach (var val in Elements)
        {
            result += val.ToString() + ";";
        }
        return result;
    }

    public void Clear()
    {
        for (var i = 0; i < Size; i++)
        {
            Elements[i] = DefaultValue;
        }
    }

    /// <summary>
    /// The piece after the last separator is dropped: "5;7;9;" splits into four pieces and yields
    /// three elements, and an empty string yields none.
    /// </summary>
    private static T[] ReadElementString(string elementString, Func<string, T> convertFromString)
    {
        string[] arrStrElements = elementString.Split(";");
        T[] arrElements = new T[arrStrElements.Length - 1];
        for (var i = 0; i < arrStrElements.Length - 1; i++)
        {
            arrElements[i] = convertFromString(arrStrElements[i]);
        }
        return arrElements;
    }
}
