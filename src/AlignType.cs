/*
 * Enumerates alignment modes; the members take implicit values, Top 0 through BottomStretch 5.
 */
namespace TouchAlarm
{
    /// <summary>
    /// Типы выравнивания 
    /// </summary>
    public enum AlignType
    {
        Top,
        Bottom,
        Fill,
        Stretch,
        TopStretch,
        BottomStretch
    }
}
