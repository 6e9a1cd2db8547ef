/*
 * Pipeline of uint values with default 0, parsed with uint.Parse from the string form, plus a sum
 * over all slots.
 */
namespace Melretec.ch.Firma.BaseLibrary;

public class PipelineUint : Pipeline<uint>
{
    public PipelineUint(uint size) : base(size, 0)
    {
    }

    public PipelineUint(string elementString) : base(elementString, 0, (s) => uint.Parse(s))
    {
    }

    public uint GetSum()
    {
        uint result = 0;
        foreach (var item in Elements)
        {
            result += item;
        }
        return result;
    }
}
