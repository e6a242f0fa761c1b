namespace TouchAlarm
{
	public enum ScreenType { Standard, Wide, Square, None }
	
}
