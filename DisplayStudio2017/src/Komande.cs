/// <summary>
/// Holds byte codes for commands, each name with its own value from 1 to 24 and 20 left unused, so
/// a byte maps back to at most one name; being const, the values are inlined into the code that
/// uses them.
/// </summary>
internal static class Komande
{
	public const byte FREEZ = 3;

	public const byte BLOCK = 5;

	public const byte SHOW = 7;

	public const byte SETX = 8;

	public const byte SETY = 9;

	public const byte SETXNEP = 10;

	public const byte SETYNEP = 11;

	public const byte FONT = 12;

	public const byte CLBUF = 13;

	public const byte SET_FR_INT_ROLL = 15;

	public const byte SET_FR_INT_ANIM = 16;

	public const byte SETVAR = 22;

	public const byte INCVAR = 23;

	public const byte DECVAR = 24;

	public const byte ANIM2 = 1;

	public const byte WIPE2 = 2;

	public const byte EMBWIPE = 6;

	public const byte TEXT2 = 4;

	public const byte LGOTO2 = 14;

	public const byte LOOP2 = 17;

	public const byte BACKGRD2 = 18;

	public const byte GOTO_DINAMICKI_PANEL = 19;

	public const byte ROLLEFT_ALL = 21;
}
