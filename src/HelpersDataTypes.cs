/*
 * Collects shared delegates and enumerations naming screens, alignments, skin parameters,
 * pictures, directions and forms, plus sound flags and alpha blending values laid out for native
 * calls. ControlsType values serve as control kinds and as keys for skin parameters, PictureType
 * values pick skin images, and FormType values name the screens.
 */
using System.Runtime.InteropServices;

#region Enumeratios and Functions

namespace TouchAlarm
{
    public delegate void PurchasedSmsReservedHandler(string smsBody);

    public delegate void UpdateDelegate();

    /// <summary>
    /// Used both as a kind for controls and as keys into SkinManager.Parametrs, where RollShadow,
    /// TextShadow and HeaderShadow carry boolean flags that are copied into the settings on a skin
    /// change.
    /// </summary>
    public enum ControlsType
    { 
        None,
        RollShadow,
        TextShadow,
        HeaderShadow,
        BackgroundShadow,
        ScrollBorderColor,
        ScrollColor,
        ScrollBackColor,
        MinuteLabel,
        HourLabel,
        TimeLabelColor,
        PictRollBack,
        BtnMoreSnooze,
        BtnSnooze,
        Number,
        Header,
        HeaderClock,
        HeaderName,
        HeaderClockDown,
        HeaderNameDown,
        Shadow,
        Clock,
        BtnClose,
        BtnPurchase,
        BtnBack,
        BtnSettings,
        BtnCloseDown,
        BtnBackDown,
        BtnSettingsDown,
        BtnDig1,
        BtnDig2,
        BtnDig3,
        BtnDig4,
        BtnDig5,
        BtnDig6,
        BtnDig7,
        BtnDig8,
        BtnDig9,
        BtnDig0,
        BtnDig_plus,
        BtnDig_c,
        HourRoll,
        MinuteRoll,
        Names,
        Values,
        MemoValues,
        AlarmList, 
        LangFormMenu,
        FormMenu,
        AlarmsFormMenu,
        RestoreFormMenu,
        MainFormMenu,
        WatingCursor,
        Slider, 
        ArrowPole

    }

    public enum Direction
    { 
        Up,
        Down,
        Left,
        Right        
    }

    /// <summary>
    /// Pushed variants pair with their normal image on buttons, as with CloseBtn and
    /// CloseBtnPushed; None comes last.
    /// </summary>
    public enum PictureType
    {
        MinuteLabel,
        HourLabel,
        RollBack,
        Arrow,
        Background,
        ShadowBackground,
        Head,
        DigBtn,
        DigBtnPushed,
        DigitsLeft,
        DigitsRight,
        DigitsNumber,
        DigitsNumberUnderGlass,
        CloseBtn,
        SettingsBtn,
        SettingsBtnPushed,
        CloseBtnPushed,
        BackBtn,
        BackBtnPushed, 
        ListButtonLeft, 
        ListButtonRight, 
        ListButtonCenter,
        CheckBoxOn,
        CheckBoxOff,
        ListBtn,
        ListBtnDown,
        ListSelectOn,
        Slider,
        Clock,
        ClockMini,
        Dir,
        ActiveAlarm, 
        PassiveAlarm,
        BtnPurchase,
        BtnPurchasePuched,
        BtnSnooze,
        BtnSnoozePuched,
        BtnMoreSnooze,
        BtnMoreSnoozePuched,
        None
    }

    /// <summary>
    /// Values combine bitwise; SND_ALIAS_ID already contains the SND_ALIAS bit (0x00110000 includes
    /// 0x00010000), and SND_RESOURCE contains the SND_MEMORY bit 0x0004.
    /// </summary>
    public enum PlaySoundFlags
    {
        SND_SYNC = 0x0000,/* play synchronously (default) */
        SND_ASYNC = 0x0001, /* play asynchronously */
        SND_NODEFAULT = 0x0002, /* silence (!default) if sound not found */
        SND_MEMORY = 0x0004, /* pszSound points to a memory file */
        SND_LOOP = 0x0008, /* loop the sound until next sndPlaySound */
        SND_NOSTOP = 0x0010, /* don't stop any currently playing sound */
        SND_NOWAIT = 0x00002000, /* don't wait if the driver is busy */
        SND_ALIAS = 0x00010000, /* name is a registry alias */
        SND_ALIAS_ID = 0x00110000, /* alias is a predefined ID */
        SND_FILENAME = 0x00020000, /* name is file name */
        SND_RESOURCE = 0x00040004, /* name is resource name or atom */

    }

    /// <summary>
    /// Byte-based so values fit directly into the BlendFunction field; any level between 0x00 and
    /// 0xFF can be obtained by casting.
    /// </summary>
    public enum SourceConstantAlpha : byte
    {
        Transparent = 0x00, // transparent
        Opaque = 0xFF, // opaque
    }


}

#if VERSION_1_8
    /// <summary>
    /// Sequential layout keeps the four byte fields in declared order so the struct can be passed
    /// to native alpha blending; each field takes the byte value of the matching enumeration.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]

    public struct BlendFunction
    {

        public byte BlendOp;

        public byte BlendFlags;

        public byte SourceConstantAlpha;

        public byte AlphaFormat;

    }

}

namespace TouchAlarm.Forms
{
    /// <summary>
    /// Names every screen of the program, including the waiting screen, so screens can be referred
    /// to by value.
    /// </summary>
    public enum FormType
    { 
        MainForm,
        AlarmSettingsForm,
        RepeatForm,
        SoundListForm,
        ExplorerForm,
        AlarmsForm,
        AboutForm,
        RegistrationForm,
        ProgrammSettingsForm,
        LanguageForm,
        SkinForm,
        CountryForm,
        RestoreForm,
        WaitForm,
        SendSMSForm,
        WakeUpForm,
        SnoozeForm,
        UpdateForm,
        NagScreenForm
    }
}
#endif
#endregion
