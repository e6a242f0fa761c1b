namespace TouchAlarm
{
	public enum SourceConstantAlpha : byte
	{
		Transparent = 0x00,
		Opaque = 0xFF
		
	}
}
