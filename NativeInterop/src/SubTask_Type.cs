/// <summary>
/// Values count down from Unknown at 15 to OneClickCopy at 0.
/// </summary>
public enum SubTask_Type
{
	Unknown = 15,
	// An unmatched device is stored as COPY, so it shares Unknown's value.
	COPY = Unknown,
	DivX = 14,
	VCD = 13,
	AVCHD = 12,
	DVD = 11,
	AppleTV = 10,
	Music = 9,
	Video = 8,
	iPhone = 7,
	CellPhone = 6,
	Ipod = 5,
	GameBoy = 4,
	PSP = 3,
	Zune = 2,
	Erase = 1,
	OneClickCopy = 0
}
