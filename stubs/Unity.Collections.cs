// Stand-in for Unity.Collections.
namespace Unity.Collections;

/// <summary>
/// Holds any string here; the real type fits its text in a fixed 128-byte buffer.
/// </summary>
public record struct FixedString128Bytes(string value)
{
    public static implicit operator FixedString128Bytes(string value) => new(value);
    public override string ToString() => value ?? "";
}
