using System;

/// <summary>
/// Reads and sets single bits of an int, bit 0 being the lowest.
/// </summary>
public static class BitManager
{
	public static bool IsBitOn(int value, int bit)
	{
		return (value & (1 << bit)) != 0;
	}

	public static int ToggleBit(int value, int bit, bool on)
	{
		return on ? value | (1 << bit) : value & ~(1 << bit);
	}

	public static string GetIntBinaryString(int value)
	{
		return Convert.ToString(value, 2).PadLeft(32, '0');
	}
}
