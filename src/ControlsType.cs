namespace TouchAlarm
{
	public enum ControlsType
	{
		None,RollShadow,TextShadow,HeaderShadow, BackgroundShadow,ScrollBorderColor,
		ScrollColor,ScrollBackColor,MinuteLabel,HourLabel,TimeLabelColor,PictRollBack,
		BtnMoreSnooze,BtnSnooze,Number,Header,HeaderClock,HeaderName,HeaderClockDown,
		HeaderNameDown,Shadow,Clock,BtnClose,BtnPurchase,BtnBack,BtnSettings,
		BtnCloseDown,	BtnBackDown,BtnSettingsDown,
		BtnDig1, BtnDig2, BtnDig3, BtnDig4, BtnDig5, BtnDig6, BtnDig7, BtnDig8, BtnDig9, BtnDig0, BtnDig_plus, BtnDig_c,
		HourRoll, MinuteRoll,Names,Values,MemoValues,AlarmList,LangFormMenu,FormMenu,AlarmsFormMenu,RestoreFormMenu
		,MainFormMenu,WatingCursor,Slider,ArrowPole
	}
}
