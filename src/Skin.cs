/*
 * Loads control layout, font and colour values from skin.xml files into ControlsParam, keyed by
 * control type. Init waits for the main skin file and reads it with vertical alignment applied. A
 * file in the S or W subfolder, chosen by ScreenManager.DeviceResolution, then replaces entries
 * type by type with plain scaled rectangles. LoadFromFile streams the XML into ControlDescription
 * objects, and AddControlParam turns each one into a ControlParam through its GetLocation,
 * GetFont, GetBrush and GetColor. When SettingManager.DownHeader is on, RelcateControls finally
 * moves controls up by the header height and swaps in the Down variants of the header controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Xml;
using TouchAlarm.Helpers;

namespace TouchAlarm
{
    public class Skin
    {
        /// <summary>
        /// Filled by Init; a later load replaces an earlier entry for the same type, so the
        /// resolution files override the main skin.
        /// </summary>
        public Dictionary<ControlsType, ControlParam> ControlsParam;

        public Skin()
        {
            ControlsParam = new Dictionary<ControlsType, ControlParam>();
        }

        /// <summary>
        /// Must run before ControlsParam is read. The loop polls for skin.xml once a second for at
        /// most ten tries, about ten seconds, and then loads the path even if the file never
        /// appeared, in which case StreamReader throws FileNotFoundException.
        /// </summary>
        public void Init()
        {
            string fileName = SkinManager.GetSkinPath() + "\\skin.xml";
            for (int i = 0; i < 10; i++)
            {
                if (File.Exists(fileName))
                    break;
                Thread.Sleep(1000);
            }
            LoadFromFile(fileName, true);

            // Only the main file is loaded with stretching; the override files pass false, so
            // their rectangles ignore HeighAlign.
            if (ScreenManager.DeviceResolution == ScreenType.Square && File.Exists(SkinManager.GetSkinPath() + "\\S\\skin.xml"))
                LoadFromFile(SkinManager.GetSkinPath() + "\\S\\skin.xml", false);

            if (ScreenManager.DeviceResolution == ScreenType.Wide && File.Exists(SkinManager.GetSkinPath() + "\\W\\skin.xml"))
                LoadFromFile(SkinManager.GetSkinPath() + "\\W\\skin.xml", false);

            // Relocation runs last so it sees the final merged values of every file.
            if (SettingManager.DownHeader)
                RelcateControls();
        }

        /// <summary>
        /// Returns the value of the current node if it has one, otherwise advances to the first
        /// later node that carries a value, usually the text inside the element just read.
        /// </summary>
        private static string ReadValue(XmlReader reader)
        {
            // An empty last element leaves no value before the end of the file, so the end stops it.
            while (!reader.HasValue && reader.Read())
                ;
            return reader.Value;
        }

        /// <summary>
        /// Remove followed by Add stores the new entry whether or not the type was present, since
        /// Remove does nothing for an absent key. A new Font and Brush are created for each
        /// description.
        /// </summary>
        private void AddControlParam(ControlDescription description, bool streath)
        {
            ControlParam param = new ControlParam();
            param.Location = description.GetLocation(streath);
            param.Font = description.GetFont();
            param.Brush = description.GetBrush();
            param.Color = description.GetColor();
            param.BoolParam = description.Param;
            ControlsParam.Remove(description.Type);
            ControlsParam.Add(description.Type, param);
        }

        /// <summary>
        /// Reads the file as a flat stream of elements, matching each by name regardless of
        /// nesting. A ControlDescription element stores the previous description and starts a new
        /// one; the last one is stored after the loop, because no later element triggers it. Any
        /// field element must follow a ControlDescription, otherwise description is null and the
        /// assignment throws. Enum names are parsed ignoring case, and numbers and booleans go
        /// through Parse, which throws on malformed text.
        /// </summary>
        private void LoadFromFile(string fileName, bool streath)
        {
            ControlDescription description = null;
            StreamReader streamReader = new StreamReader(fileName);
            XmlReader reader = XmlReader.Create(streamReader);
            reader.MoveToElement();
            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                    continue;

                switch (reader.Name)
                {
                    case "ControlDescription":
                        if (description != null)
                            AddControlParam(description, streath);
                        description = new ControlDescription();
                        break;
                    case "Type":
                        description.Type = (ControlsType)Enum.Parse(typeof(ControlsType), ReadValue(reader), true);
                        break;
                    case "BoolParam":
                        description.Param = bool.Parse(ReadValue(reader));
                        break;
                    case "HeighAlign":
                        description.HeighAlign = (AlignType)Enum.Parse(typeof(AlignType), ReadValue(reader), true);
                        break;
                    case "X":
                        description.X = int.Parse(ReadValue(reader));
                        break;
                    case "Y":
                        description.Y = int.Parse(ReadValue(reader));
                        break;
                    case "Width":
                        description.Width = int.Parse(ReadValue(reader));
                        break;
                    case "Height":
                        description.Height = int.Parse(ReadValue(reader));
                        break;
                    // Font and colour parts may come in any order: the first of them creates
                    // MainFont or MainColor, and parts left out keep their defaults, so an R
                    // element of 255 alone gives the colour 255, 0, 0.
                    case "name":
                        {
                            string value = ReadValue(reader);
                            if (description.MainFont == null)
                                description.MainFont = new SkinFont();
                            description.MainFont.name = value;
                        }
                        break;
                    case "size":
                        {
                            string value = ReadValue(reader);
                            if (description.MainFont == null)
                                description.MainFont = new SkinFont();
                            description.MainFont.size = int.Parse(value);
                        }
                        break;
                    case "style":
                        {
                            string value = ReadValue(reader);
                            if (description.MainFont == null)
                                description.MainFont = new SkinFont();
                            description.MainFont.style = (FontStyle)Enum.Parse(typeof(FontStyle), value, true);
                        }
                        break;
                    case "R":
                        {
                            string value = ReadValue(reader);
                            if (description.MainColor == null)
                                description.MainColor = new SkinColor();
                            description.MainColor.R = int.Parse(value);
                        }
                        break;
                    case "G":
                        {
                            string value = ReadValue(reader);
                            if (description.MainColor == null)
                                description.MainColor = new SkinColor();
                            description.MainColor.G = int.Parse(value);
                        }
                        break;
                    case "B":
                        {
                            string value = ReadValue(reader);
                            if (description.MainColor == null)
                                description.MainColor = new SkinColor();
                            description.MainColor.B = int.Parse(value);
                        }
                        break;
                }
            }

            if (description != null)
                AddControlParam(description, streath);

            reader.Close();
            streamReader.Close();
        }

        /// <summary>
        /// Needs Header and all five Down entries in ControlsParam, or the indexer throws
        /// KeyNotFoundException. Every entry outside the listed types moves up by the header
        /// height; for example, Y 200 with a header 60 high becomes 140.
        /// </summary>
        private void RelcateControls()
        {
            int headerHeight = ControlsParam[ControlsType.Header].Location.Height;
            foreach (KeyValuePair<ControlsType, ControlParam> pair in ControlsParam)
            {
                if (pair.Key != ControlsType.BtnBackDown && pair.Key != ControlsType.BtnCloseDown && pair.Key != ControlsType.BtnSettingsDown
                    && pair.Key != ControlsType.HeaderClockDown && pair.Key != ControlsType.HeaderNameDown && pair.Key != ControlsType.ArrowPole
                    && pair.Key != ControlsType.Slider && pair.Key != ControlsType.BtnSnooze && pair.Key != ControlsType.BtnMoreSnooze
                    && pair.Key != ControlsType.Clock)
                {
                    // Location is a struct field inside the ControlParam object, so this changes
                    // the stored entry in place without altering the dictionary itself.
                    pair.Value.Location.Y = pair.Value.Location.Y - headerHeight;
                }
            }
            // The normal header controls, already shifted above, are replaced by the Down
            // variants, which were not shifted. Afterwards both keys refer to the same
            // ControlParam object, so a change to one shows in the other.
            ControlsParam[ControlsType.BtnBack] = ControlsParam[ControlsType.BtnBackDown];
            ControlsParam[ControlsType.BtnClose] = ControlsParam[ControlsType.BtnCloseDown];
            ControlsParam[ControlsType.BtnSettings] = ControlsParam[ControlsType.BtnSettingsDown];
            ControlsParam[ControlsType.HeaderClock] = ControlsParam[ControlsType.HeaderClockDown];
            ControlsParam[ControlsType.HeaderName] = ControlsParam[ControlsType.HeaderNameDown];
        }

        /// <summary>
        /// Raw values of one ControlDescription element, before ScreenManager.Size is applied.
        /// </summary>
        public class ControlDescription
        {
            public ControlsType Type;
            public int X;
            public int Y;
            public int Width;
            public int Height;
            public bool Param;
            public SkinFont MainFont;
            public SkinColor MainColor;
            /// <summary>
            /// Stretch is the default, so a control in the main skin without HeighAlign has its Y
            /// and Height scaled to the screen height.
            /// </summary>
            public AlignType HeighAlign = AlignType.Stretch;

            public ControlDescription()
            {
            }

            /// <summary>
            /// Without stretching, or for an alignment not listed, all four values just pass
            /// through ScreenManager.Size. With stretching, X and Width are scaled that way and
            /// HeighAlign picks the vertical rule. Top keeps the plain values. Bottom measures both
            /// edges back from ScreenHeight by the scaled distance to 640. Stretch multiplies Y and
            /// Height by ScreenHeight / Size(640), and TopStretch does so for Height only.
            /// BottomStretch keeps Bottom's lower edge with a stretched height. Fill keeps the top
            /// and puts the lower edge where Bottom does.
            /// </summary>
            public Rectangle GetLocation(bool Streach)
            {
                if (Streach)
                {
                    switch (HeighAlign)
                    {
                        case AlignType.Top:
                            return new Rectangle(ScreenManager.Size(X), ScreenManager.Size(Y), ScreenManager.Size(Width), ScreenManager.Size(Height));
                        case AlignType.Bottom:
                            {
                                int top = ScreenManager.ScreenHeight - ScreenManager.Size(640 - Y);
                                int bottom = ScreenManager.ScreenHeight - ScreenManager.Size(640 - (Y + Height));
                                return new Rectangle(ScreenManager.Size(X), top, ScreenManager.Size(Width), bottom - top);
                            }
                        case AlignType.BottomStretch:
                            {
                                int height = ScreenManager.Size(Height) * ScreenManager.ScreenHeight / ScreenManager.Size(640);
                                int top = ScreenManager.ScreenHeight - ScreenManager.Size(640 - (Y + Height)) - height;
                                return new Rectangle(ScreenManager.Size(X), top, ScreenManager.Size(Width), height);
                            }
                        case AlignType.Stretch:
                            // Multiplying before dividing leaves a single truncation at the end;
                            // when Size(640) equals ScreenHeight this case gives the same
                            // rectangle as Top.
                            return new Rectangle(ScreenManager.Size(X), ScreenManager.Size(Y) * ScreenManager.ScreenHeight / ScreenManager.Size(640),
                                ScreenManager.Size(Width), ScreenManager.Size(Height) * ScreenManager.ScreenHeight / ScreenManager.Size(640));
                        case AlignType.TopStretch:
                            return new Rectangle(ScreenManager.Size(X), ScreenManager.Size(Y), ScreenManager.Size(Width),
                                ScreenManager.Size(Height) * ScreenManager.ScreenHeight / ScreenManager.Size(640));
                        case AlignType.Fill:
                            {
                                int bottom = ScreenManager.ScreenHeight - ScreenManager.Size(640 - (Y + Height));
                                return new Rectangle(ScreenManager.Size(X), ScreenManager.Size(Y), ScreenManager.Size(Width), bottom - ScreenManager.Size(Y));
                            }
                    }
                }
                return new Rectangle(ScreenManager.Size(X), ScreenManager.Size(Y), ScreenManager.Size(Width), ScreenManager.Size(Height));
            }

            /// <summary>
            /// Returns null when the description had no font elements. With
            /// SettingManager.StandardFont the family name becomes Default while the size and style
            /// are kept.
            /// </summary>
            public Font GetFont()
            {
                if (MainFont == null)
                    return null;
                if (SettingManager.StandardFont)
                    return new Font("Default", MainFont.size, MainFont.style);
                return new Font(MainFont.name, MainFont.size, MainFont.style);
            }

            /// <summary>
            /// Null when no colour was given, so no brush is produced in place of a white one.
            /// </summary>
            public Brush GetBrush()
            {
                if (MainColor == null)
                    return null;
                return new SolidBrush(GetColor());
            }

            /// <summary>
            /// Falls back to white when no colour was given; Color.FromArgb throws
            /// ArgumentException for any component outside 0 to 255.
            /// </summary>
            public Color GetColor()
            {
                if (MainColor == null)
                    return Color.White;
                return Color.FromArgb(MainColor.R, MainColor.G, MainColor.B);
            }
        }

        public class SkinFont
        {
            public string name;
            public int size;
            public FontStyle style;

            public SkinFont()
            {
            }

            public SkinFont(string name, int size, FontStyle style)
            {
                this.name = name;
                this.size = size;
                this.style = style;
            }
        }

        public class SkinColor
        {
            public int R;
            public int G;
            public int B;

            public SkinColor()
            {
            }

            public SkinColor(int R, int G, int B)
            {
                this.R = R;
                this.G = G;
                this.B = B;
            }
        }

        /// <summary>
        /// Final per-type values stored in ControlsParam; BoolParam copies the BoolParam element
        /// and is false when it is absent.
        /// </summary>
        public class ControlParam
        {
            public Rectangle Location;
            public Font Font;
            public Color Color;
            public Brush Brush;
            public bool BoolParam;

            public ControlParam()
            {
            }
        }
    }
}
