/// <summary>
/// Four unsigned 32-bit values, A to D, kept together.
/// </summary>
internal struct ABCDStruct
{
    public uint A;
    public uint B;
    public uint C;
    public uint D;
}
